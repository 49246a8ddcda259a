using System.IO;
using TimeManagerEngine.Host;
using UnityEngine;

namespace TimeManagerEngine.Tests
{
    /// <summary>Runs the start as the program does: a fresh engine, the scenes registered, typed commands.</summary>
    internal static class Game
    {
        /// <summary>A new run on the menu; with newProfile the saved profiles are dropped first.</summary>
        public static void Start(bool newProfile = true)
        {
            EngineHost.Reset();
            if (newProfile)
            {
                File.Delete(Path.Combine(Application.persistentDataPath, "player.dat"));
            }
            Player.I.Load();
            Program.RegisterScenes();
            EngineHost.LoadScene("MainMenu");
            EngineHost.Step();
        }

        /// <summary>
        /// A new profile in a fresh folder (Player keeps one profile for the process and reloads it
        /// from the folder in Load), at that level, and the level scene loaded as the Loader does.
        /// </summary>
        public static void LoadLevel(int level)
        {
            EngineHost.Reset();
            string path = Path.Combine(Path.GetTempPath(), "tme-level-" + System.Guid.NewGuid().ToString("N"));
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
            Player.I.Load();
            Player.I.AddPlayer("Tester");
            Player.I.CurrentLevel = level;
            Program.RegisterScenes();
            EngineHost.LoadScene("Game_temp");
            EngineHost.Run(0.1f);
        }

        /// <summary>The level loaded and started as a player does: goals OK, the dialog skipped, the start message OK.</summary>
        public static void Level(int level)
        {
            LoadLevel(level);
            Do("wait 1", "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
        }

        /// <summary>Runs the commands; returns what they printed.</summary>
        public static string Do(params string[] commands)
        {
            StringWriter output = new StringWriter();
            Commands.Run(new StringReader(string.Join("\n", commands)), output);
            return output.ToString();
        }

        public static string Scene
        {
            get { return Application.loadedLevelName; }
        }
    }
}
