// Stand-in for UnityEngine.Application and UnityEngine.RuntimePlatform (Unity engine): a desktop player
// whose scene loads go through EngineHost.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the current frame (see EngineHost.Step).</summary>
        public static void LoadLevel(string name)
        {
            EngineHost.pendingScene = name;
        }

        public static string loadedLevelName { get; internal set; }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.WindowsPlayer; }
        }

        public static bool runInBackground { get; set; }

        public static string productName
        {
            get { return "TimeManagerEngine"; }
        }

        /// <summary>The folder of the running program (no trailing separator).</summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>The environment variable PERSISTENT_DATA_PATH if set, else a per-user folder; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.Create), productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
