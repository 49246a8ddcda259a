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
