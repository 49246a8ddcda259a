using System;
using System.Collections.Generic;
using TimeManagerEngine.Host.Scenes;
using UnityEngine;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The prefabs of the level scene, kept under EngineHost.PrefabRoot and built once per process
    /// (again after EngineHost.Reset destroyed them), and the small helpers their builders share.
    /// Fill hands them to the managers of a scene that is still being built.
    /// </summary>
    public static class GamePrefabs
    {
        private static GameObject container;
        private static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        /// <summary>
        /// Sets the prefab fields of the managers found under sceneRoot (inactive ones included), and
        /// the lists that Unity would have deserialised as empty.
        /// </summary>
        public static void Fill(GameObject sceneRoot)
        {
            foreach (ObjectsManager objects in sceneRoot.GetComponentsInChildren<ObjectsManager>(true))
            {
                MapPrefabs.Fill(objects);
                UnitPrefabs.Fill(objects);
                EnemyPrefabs.Fill(objects);
            }
            foreach (EffectManager effects in sceneRoot.GetComponentsInChildren<EffectManager>(true))
            {
                EffectPrefabs.Fill(effects);
            }
            foreach (DialogsManager dialogs in sceneRoot.GetComponentsInChildren<DialogsManager>(true))
            {
                DialogPrefabs.Fill(dialogs);
            }
            foreach (TutorialsManager tutorials in sceneRoot.GetComponentsInChildren<TutorialsManager>(true))
            {
                TutorialPrefabs.Fill(tutorials);
            }
            foreach (ActionsQueueManager queue in sceneRoot.GetComponentsInChildren<ActionsQueueManager>(true))
            {
                queue.prefab_checkmark = Get("Checkmark", () => Marker("Checkmark", "checkmark"));
                queue.prefab_circle = Get("Circle", () => Marker("Circle", "work_circle"));
            }
            foreach (PathesUtility pathes in sceneRoot.GetComponentsInChildren<PathesUtility>(true))
            {
                pathes.prefab_marker = Get("PathMarker", () => Marker("PathMarker", "path_marker"));
            }
            foreach (EnvironmentManager environment in sceneRoot.GetComponentsInChildren<EnvironmentManager>(true))
            {
                environment.baseEnvObjectPrefab = Get("EnvObject", EnvObject);
                if (environment.AnimatedEnvironmentObjects == null)
                {
                    environment.AnimatedEnvironmentObjects = new List<GameObject>();
                }
                // The crystals' ray target: QuestObject moves its animated child and that child's child.
                if (!environment.AnimatedEnvironmentObjects.Exists(go => go != null && go.name == "crystalgoal_Animated"))
                {
                    environment.AnimatedEnvironmentObjects.Add(Get("crystalgoal_Animated", CrystalGoal));
                }
            }
        }

        /// <summary>The cached prefab of that key, built (again after a Reset) when missing.</summary>
        internal static GameObject Get(string key, Func<GameObject> build)
        {
            if (container == null)
            {
                container = new GameObject("GamePrefabs");
                container.transform.SetParent(EngineHost.PrefabRoot, false);
                cache.Clear();
            }
            GameObject prefab;
            if (!cache.TryGetValue(key, out prefab) || prefab == null)
            {
                prefab = build();
                cache[key] = prefab;
            }
            return prefab;
        }

        /// <summary>A new prefab root (kept inactive under the prefab root, so nothing wakes).</summary>
        internal static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(container.transform, false);
            return go;
        }

        /// <summary>A child object at a local position.</summary>
        internal static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0, bool active = true)
        {
            GameObject go = SceneKit.Obj(name, parent, x, y, active);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>A tk2dSprite of the placeholder atlas on go.</summary>
        internal static tk2dSprite Sprite(GameObject go, string spriteName)
        {
            tk2dSprite sprite = go.AddComponent<tk2dSprite>();
            sprite.SetSprite(SceneKit.Atlas, spriteName);
            return sprite;
        }

        /// <summary>A child with a sprite.</summary>
        internal static tk2dSprite SpriteChild(GameObject parent, string name, string spriteName, float x = 0, float y = 0, float z = 0, bool active = true)
        {
            return Sprite(Child(parent, name, x, y, z, active), spriteName);
        }

        /// <summary>A box collider of that size (z spans the depth the object needs).</summary>
        internal static BoxCollider Box(GameObject go, float width, float height, float depth = 10f, bool trigger = false)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, depth);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>A particle system child that plays for duration seconds (or until Stop when loop).</summary>
        internal static ParticleSystem Particles(GameObject parent, string name, float duration, bool loop = false, bool active = true)
        {
            ParticleSystem particles = Child(parent, name, 0, 0, 0, active).AddComponent<ParticleSystem>();
            particles.duration = duration;
            particles.loop = loop;
            return particles;
        }

        internal static AnimationEvent Event(float time, string functionName)
        {
            return new AnimationEvent { time = time, functionName = functionName };
        }

        /// <summary>An animator controller whose first state is the default; names are kept for the screen.</summary>
        internal static RuntimeAnimatorController Controller()
        {
            return new RuntimeAnimatorController();
        }

        /// <summary>Adds a looping state.</summary>
        internal static RuntimeAnimatorController Loop(this RuntimeAnimatorController controller, string name, float length = 1f, params AnimationEvent[] events)
        {
            controller.AddState(name, length, true, events);
            SceneKit.AnimatorStates.Add(name);
            return controller;
        }

        /// <summary>Adds a state that plays once and then moves on to next (stays when next is null).</summary>
        internal static RuntimeAnimatorController Once(this RuntimeAnimatorController controller, string name, float length, string next, params AnimationEvent[] events)
        {
            controller.AddState(name, length, false, events);
            SceneKit.AnimatorStates.Add(name);
            if (next != null)
            {
                controller.AddTransition(name, next);
            }
            return controller;
        }

        /// <summary>An Animator with that controller on go.</summary>
        internal static Animator Animator(GameObject go, RuntimeAnimatorController controller)
        {
            Animator animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        /// <summary>
        /// A tk2d animation library of that kind kept with the prefabs: one clip per name, each of
        /// `frames` atlas sprites named "&lt;clip&gt;_N" in lower case (the troll clips that other
        /// creatures share take the kind's name: "fish_stand_left_1") at fps, with the wrap mode.
        /// </summary>
        internal static tk2dSpriteAnimation Library(string kind, tk2dSpriteAnimationClip.WrapMode wrapMode, int frames, float fps, params string[] clipNames)
        {
            tk2dSpriteAnimation library = Prefab(kind + "Animation").AddComponent<tk2dSpriteAnimation>();
            library.clips = new tk2dSpriteAnimationClip[clipNames.Length];
            for (int i = 0; i < clipNames.Length; i++)
            {
                tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = clipNames[i], fps = fps, wrapMode = wrapMode };
                clip.frames = new tk2dSpriteAnimationFrame[frames];
                for (int frame = 0; frame < frames; frame++)
                {
                    clip.frames[frame] = new tk2dSpriteAnimationFrame
                    {
                        spriteCollection = SceneKit.Atlas,
                        spriteId = SceneKit.SpriteId(clipNames[i].ToLower().Replace("troll", kind.ToLower()) + "_" + (frame + 1)),
                    };
                }
                library.clips[i] = clip;
            }
            return library;
        }

        /// <summary>A tk2dSpriteAnimator on go (which has the sprite it shows) playing the library.</summary>
        internal static tk2dSpriteAnimator SpriteAnimator(GameObject go, tk2dSpriteAnimation library)
        {
            tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
            animator.Library = library;
            return animator;
        }

        /// <summary>A plain sprite prefab (queue marks, path markers).</summary>
        private static GameObject Marker(string name, string spriteName)
        {
            GameObject prefab = Prefab(name);
            Sprite(prefab, spriteName);
            return prefab;
        }

        /// <summary>The environment decoration: an AnimatedEnvObject whose sprite Init names.</summary>
        private static GameObject EnvObject()
        {
            GameObject prefab = Prefab("EnvObject");
            AnimatedEnvObject env = prefab.AddComponent<AnimatedEnvObject>();
            env.objectsEnvAtlas = SceneKit.Atlas;
            env.spriteEnvObject = Sprite(prefab, "env");
            return prefab;
        }

        /// <summary>The octopus over the crystal goal, with the model the crystals' rays follow.</summary>
        private static GameObject CrystalGoal()
        {
            GameObject prefab = Prefab("crystalgoal_Animated");
            SpriteChild(Child(prefab, "Octopus"), "Model", "crystalgoal_octopus");
            return prefab;
        }
    }
}
