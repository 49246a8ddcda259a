using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The global singletons (wqGlobalSingletonBehaviour, kept through scene loads), made once with
    /// their inspector values before the first scene's objects wake.
    /// </summary>
    public static class Globals
    {
        /// <summary>Length of every placeholder sound, in seconds.</summary>
        public const float SoundLength = 1f;

        /// <summary>Length of every placeholder music track, in seconds.</summary>
        public const float MusicLength = 60f;

        private static AppTimer appTimer;

        /// <summary>Makes the globals unless they are alive (EngineHost.Reset destroys them).</summary>
        public static void Ensure()
        {
            if (appTimer != null)
            {
                return;
            }
            appTimer = Make<AppTimer>(null);
            Make<AudioManager>(Audio);
            Make<ProjectSettings>(settings => settings.cursorTexture = new Texture2D(32, 32) { name = "cursor" });
            Make<AnimationsLibsManager>(libs => SceneKit.Set(libs, "waterlilySpriteAnimation", Waterlily()));
            Make<BackgroundRenderTexture>(background => background.backMaterial = new Material());
        }

        private static T Make<T>(Action<T> configure) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T component = go.AddComponent<T>();
            if (configure != null)
            {
                configure(component);
            }
            go.SetActive(true);
            return component;
        }

        /// <summary>A clip per AudioClipId: the music_ ids in the music list, the rest as sounds.</summary>
        private static void Audio(AudioManager audio)
        {
            List<AudioClipEntity> sounds = new List<AudioClipEntity>();
            List<AudioClipEntity> music = new List<AudioClipEntity>();
            List<AudioClipId> gameMusic = new List<AudioClipId>();
            foreach (AudioClipId id in Enum.GetValues(typeof(AudioClipId)))
            {
                bool isMusic = id.ToString().StartsWith("music_");
                AudioClipEntity entity = new AudioClipEntity();
                SceneKit.Set(entity, "id", id);
                SceneKit.Set(entity, "targetAudioClip", new AudioClip(id.ToString(), isMusic ? MusicLength : SoundLength));
                (isMusic ? music : sounds).Add(entity);
                if (isMusic && id != AudioClipId.music_comics && id != AudioClipId.music_main_menu)
                {
                    gameMusic.Add(id);
                }
            }
            SceneKit.Set(audio, "soundAudioClipEntities", sounds);
            SceneKit.Set(audio, "musicAudioClipEntities", music);
            SceneKit.Set(audio, "gameMusicIds", gameMusic);
        }

        /// <summary>The waterlily library: the clips plant1 to plant3 that a cleared lily plays once.</summary>
        private static tk2dSpriteAnimation Waterlily()
        {
            GameObject go = new GameObject("WaterlilyAnimation");
            go.transform.SetParent(EngineHost.PrefabRoot, false);
            tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
            library.clips = new tk2dSpriteAnimationClip[3];
            for (int i = 0; i < library.clips.Length; i++)
            {
                tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = "plant" + (i + 1), fps = 8, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once };
                clip.frames = new tk2dSpriteAnimationFrame[4];
                for (int frame = 0; frame < clip.frames.Length; frame++)
                {
                    clip.frames[frame] = new tk2dSpriteAnimationFrame { spriteCollection = SceneKit.Atlas, spriteId = SceneKit.SpriteId("waterlily_" + clip.name + "_" + (frame + 1)) };
                }
                library.clips[i] = clip;
            }
            return library;
        }
    }
}
