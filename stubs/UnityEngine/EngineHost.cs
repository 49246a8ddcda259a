// Stand-in for the Unity engine's player loop and scene manager: the host drives the game frame by frame in
// virtual time. Keeps every live GameObject and component, calls the scripts'
// messages, runs coroutines, Invoke, deferred destroys and scene loads.
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>One frame of virtual time (Time.deltaTime).</summary>
        public const float FrameTime = 0.02f;

        /// <summary>The scene roots, in order (the prefab root among them).</summary>
        internal static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>Every component, in creation order; destroyed ones are dropped at the end of each frame.</summary>
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        private static readonly List<(MonoBehaviour target, string methodName, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        private static List<Component> deferred = new List<Component>();
        private static int deferDepth;
        private static GameObject prefabRoot;

        /// <summary>The scene that Application.LoadLevel asked for, loaded at the end of the frame.</summary>
        internal static string pendingScene;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The builder that LoadScene runs for that scene name.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Destroys every root object except DontDestroyOnLoad ones and the prefab root, sets
        /// Application.loadedLevelName and runs the scene's builder (AddComponent on an active object runs Awake at once,
        /// as in Unity: the builder keeps objects inactive until their values are set). An unknown scene logs an error and
        /// changes nothing.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.m_DontDestroyOnLoad && !root.m_Destroyed)
                {
                    DestroyNow(root);
                }
            }
            Application.loadedLevelName = name;
            build();
        }

        /// <summary>Runs one frame: Start for components come alive, FixedUpdate, trigger contacts, WaitForFixedUpdate
        /// coroutines, Update, coroutines (null, WaitForSeconds, nested) and Invoke, LateUpdate, WaitForEndOfFrame
        /// coroutines, then the destroys that are due, then a scene that Application.LoadLevel asked for.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.now += FrameTime;
            RunStarts();
            CallAll(b => b.m_FixedUpdate);
            Physics.StepTriggers();
            Coroutine.ResumeFixedUpdate();
            RunStarts();
            CallAll(b => b.m_Update);
            Coroutine.ResumeAfterUpdate();
            RunInvokes();
            CallAll(b => b.m_LateUpdate);
            Coroutine.ResumeEndOfFrame();
            RunDestroys();
            components.RemoveAll(c => c.m_Destroyed);
            behaviours.RemoveAll(c => c.m_Destroyed);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                try
                {
                    LoadScene(scene);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        /// <summary>Steps enough frames to cover that many seconds of virtual time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones and the prefabs too), drops coroutines, Invoke calls,
        /// pending destroys and a pending scene, and sets time, frame count, Random and QuitRequested back. Keeps the
        /// registered scenes.</summary>
        public static void Reset()
        {
            // The scene's objects go first, then the kept ones that they may still call in OnDisable and OnDestroy.
            foreach (GameObject root in roots.OrderBy(r => r.m_DontDestroyOnLoad).ToArray())
            {
                if (!root.m_Destroyed)
                {
                    DestroyNow(root);
                }
            }
            roots.Clear();
            components.Clear();
            behaviours.Clear();
            Coroutine.all.Clear();
            destroys.Clear();
            invokes.Clear();
            deferred.Clear();
            deferDepth = 0;
            prefabRoot = null;
            pendingScene = null;
            QuitRequested = false;
            Application.loadedLevelName = null;
            Time.now = 0.0;
            Time.frameCount = 0;
            Random.Reseed();
        }

        /// <summary>An inactive root object under which the host keeps prefabs: its objects never come alive, survive scene
        /// loads, and Instantiate of one of them gives an active clone at the scene root.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (prefabRoot == null)
                {
                    prefabRoot = new GameObject("PrefabRoot");
                    prefabRoot.m_ActiveSelf = false;
                    prefabRoot.m_DontDestroyOnLoad = true;
                }
                return prefabRoot.transform;
            }
        }

        /// <summary>The live root objects in scene order, the prefab root left out.</summary>
        public static IEnumerable<GameObject> RootObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.m_Destroyed && (object)root != prefabRoot)
                {
                    yield return root;
                }
            }
        }

        internal static void LogException(Exception e)
        {
            TargetInvocationException invocation = e as TargetInvocationException;
            Debug.LogException(invocation != null && invocation.InnerException != null ? invocation.InnerException : e);
        }

        /// <summary>Calls the method, logging what it throws; returns its result.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        internal static void Register(Component component)
        {
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Messages messages = Messages.Of(behaviour.GetType());
                behaviour.m_FixedUpdate = Messages.Bind(messages.FixedUpdate, behaviour);
                behaviour.m_Update = Messages.Bind(messages.Update, behaviour);
                behaviour.m_LateUpdate = Messages.Bind(messages.LateUpdate, behaviour);
                behaviours.Add(behaviour);
            }
        }

        // ---- Lifecycle ----

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        /// <summary>When the outermost deferral (an Instantiate) ends, the components added meanwhile come alive in the order
        /// they were added (those on active objects; the others when their object is activated).</summary>
        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            List<Component> list = deferred;
            deferred = new List<Component>();
            foreach (Component component in list)
            {
                component.m_Deferred = false;
            }
            foreach (Component component in list)
            {
                if (!component.m_Destroyed && component.m_GameObject.activeInHierarchy)
                {
                    Activate(component);
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (deferDepth > 0)
            {
                component.m_Deferred = true;
                deferred.Add(component);
            }
            else if (component.m_GameObject.activeInHierarchy)
            {
                Activate(component);
            }
        }

        /// <summary>Awake (once), then OnEnable if the component is enabled, for a component whose object is active.</summary>
        private static void Activate(Component component)
        {
            if (component.m_Destroyed || component.m_Deferred)
            {
                return;
            }
            if (!component.m_Awoken)
            {
                component.m_Awoken = true;
                Call(component, m => m.Awake);
            }
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour.m_Enabled && !behaviour.m_Live && !behaviour.m_Destroyed && behaviour.m_GameObject.activeInHierarchy)
            {
                Enable(behaviour);
            }
        }

        internal static void Enable(Behaviour behaviour)
        {
            behaviour.m_Live = true;
            Call(behaviour, m => m.OnEnable);
        }

        internal static void Disable(Behaviour behaviour)
        {
            behaviour.m_Live = false;
            Call(behaviour, m => m.OnDisable);
        }

        /// <summary>Sends a message (Awake, OnEnable, ...) to a MonoBehaviour that has it.</summary>
        private static void Call(Component component, Func<Messages, MethodInfo> message)
        {
            if (component is MonoBehaviour)
            {
                MethodInfo method = message(Messages.Of(component.GetType()));
                if (method != null)
                {
                    Invoke(component, method, null);
                }
            }
        }

        /// <summary>The object (now active in the hierarchy) and its active descendants come alive.</summary>
        internal static void ActivateTree(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Activate(component);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && (object)child.m_Parent == go.transform)
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        /// <summary>The object (now inactive in the hierarchy) and its descendants that were active: OnDisable, and their
        /// coroutines stop.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                DisableAndStop(component);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    DeactivateTree(child.m_GameObject);
                }
            }
        }

        /// <summary>Start (then a parameterless Main) for each live component that has not started yet.</summary>
        private static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                if (behaviour.m_Started || !behaviour.m_Live || behaviour.m_Destroyed)
                {
                    continue;
                }
                behaviour.m_Started = true;
                Messages messages = Messages.Of(behaviour.GetType());
                foreach (MethodInfo method in new[] { messages.Start, messages.Main })
                {
                    if (method != null)
                    {
                        IEnumerator routine = Invoke(behaviour, method, null) as IEnumerator;
                        if (routine != null)
                        {
                            behaviour.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        /// <summary>Calls a per-frame message on each started, live component (not on those added meanwhile).</summary>
        private static void CallAll(Func<MonoBehaviour, Action> message)
        {
            for (int i = 0, count = behaviours.Count; i < count; i++)
            {
                MonoBehaviour behaviour = behaviours[i];
                Action call = message(behaviour);
                if (call != null && behaviour.m_Started && behaviour.m_Live && !behaviour.m_Destroyed)
                {
                    try
                    {
                        call();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }
        }

        // ---- Invoke ----

        internal static void ScheduleInvoke(MonoBehaviour behaviour, string methodName, float delay)
        {
            invokes.Add((behaviour, methodName, Time.now + delay));
        }

        private static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                if (invokes[i].time > Time.now + 1e-4)
                {
                    continue;
                }
                MonoBehaviour behaviour = invokes[i].target;
                string methodName = invokes[i].methodName;
                invokes.RemoveAt(i);
                i--;
                if (behaviour.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = Messages.FindReceiver(behaviour.GetType(), methodName, null);
                if (method == null || method.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + behaviour.GetType().Name + "." + methodName + " couldn't be called.");
                    continue;
                }
                Invoke(behaviour, method, null);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add((obj, Time.now + delay));
        }

        /// <summary>Destroys what is due, including what those destructions ask to destroy now.</summary>
        private static void RunDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < destroys.Count; i++)
                {
                    if (destroys[i].time <= Time.now + 1e-4)
                    {
                        due.Add(destroys[i].target);
                        destroys.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object obj in due)
                {
                    if (!obj.m_Destroyed)
                    {
                        DestroyNow(obj);
                    }
                }
            }
        }

        /// <summary>A GameObject goes with its whole hierarchy (OnDisable where live, OnDestroy where awake); a component
        /// is removed from its object.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                CallOnDestroy(go);
                Transform transform = go.transform;
                if ((object)transform.m_Parent != null)
                {
                    RemoveReference(transform.m_Parent.m_Children, transform);
                }
                else
                {
                    RemoveReference(roots, go);
                }
                MarkDestroyed(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (component != null)
            {
                DisableAndStop(component);
                MonoBehaviour mono = component as MonoBehaviour;
                if (mono != null && mono.m_Awoken)
                {
                    Call(mono, m => m.OnDestroy);
                }
                component.m_Destroyed = true;
                RemoveReference(component.m_GameObject.m_Components, component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>OnDisable for a live behaviour, and the coroutines of a MonoBehaviour stop.</summary>
        private static void DisableAndStop(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour.m_Live)
            {
                Disable(behaviour);
            }
            MonoBehaviour mono = component as MonoBehaviour;
            if (mono != null)
            {
                mono.StopAllCoroutines();
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour mono = component as MonoBehaviour;
                if (mono != null)
                {
                    mono.StopAllCoroutines();
                    if (mono.m_Awoken && !mono.m_Destroyed)
                    {
                        Call(mono, m => m.OnDestroy);
                    }
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                CallOnDestroy(child.m_GameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    behaviour.m_Live = false;
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        /// <summary>Removes that very item (List.Remove would take any destroyed object, as they all equal null).</summary>
        internal static void RemoveReference<T>(List<T> list, T item) where T : class
        {
            int index = list.FindIndex(x => (object)x == item);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }

        // ---- Queries ----

        /// <summary>Live components of the type (or GameObjects) on objects active in the hierarchy, in creation order.</summary>
        internal static IEnumerable<Object> FindActive(Type type)
        {
            if (type == typeof(GameObject))
            {
                List<GameObject> found = new List<GameObject>();
                foreach (GameObject root in roots)
                {
                    CollectActive(root, found);
                }
                foreach (GameObject go in found)
                {
                    yield return go;
                }
                yield break;
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component component = components[i];
                if (!component.m_Destroyed && type.IsInstanceOfType(component) && component.m_GameObject.activeInHierarchy)
                {
                    yield return component;
                }
            }
        }

        private static void CollectActive(GameObject go, List<GameObject> found)
        {
            if (!go.m_ActiveSelf || go.m_Destroyed)
            {
                return;
            }
            found.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectActive(child.m_GameObject, found);
            }
        }

        /// <summary>Gives the object a RectTransform in place of its Transform (same place in the hierarchy and values).</summary>
        internal static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rect = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rect.m_GameObject = go;
            rect.m_Parent = old.m_Parent;
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rect.m_Children)
            {
                child.m_Parent = rect;
            }
            if ((object)old.m_Parent != null)
            {
                old.m_Parent.m_Children[old.m_Parent.m_Children.FindIndex(t => (object)t == old)] = rect;
            }
            go.m_Components[0] = rect;
            old.m_Destroyed = true;
            Register(rect);
            return rect;
        }
    }
}
