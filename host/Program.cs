using System;
using UnityEngine;
using TimeManagerEngine.Host.Scenes;

namespace TimeManagerEngine.Host
{
    /// <summary>
    /// The start: registers a builder for each scene that the game loads, opens the main menu and
    /// runs the frame loop on the commands typed on standard input (see Commands).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            RegisterScenes();
            EngineHost.LoadScene("MainMenu");
            EngineHost.Step();
            Commands.Run(Console.In, Console.Out);
            return 0;
        }

        public static void RegisterScenes()
        {
            EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
            EngineHost.RegisterScene("Loader", LoaderScene.Build);
            EngineHost.RegisterScene("MetaMap", MetaMapScene.Build);
            EngineHost.RegisterScene(CollectionScene.Name, CollectionScene.Build);
            EngineHost.RegisterScene("Game_temp", GameScene.Build);
            for (int number = 1; number <= Player.MAX_COMICS; number++)
            {
                int comics = number;
                EngineHost.RegisterScene(ComicsScene.SceneName(comics), () => ComicsScene.Build(comics));
            }
        }
    }
}
