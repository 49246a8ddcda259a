using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>The scene between scenes: the game's logo while LoaderManager waits to load the next one.</summary>
    public static class LoaderScene
    {
        public static void Build()
        {
            SceneKit.Begin();
            GameObject ui = SceneKit.Obj("Loader");
            GameObject logo = SceneKit.Obj("Logo", ui, 0, 100);
            MeshRenderer logoRender = logo.AddComponent<MeshRenderer>();
            logo.AddComponent<LogoLoader>().logoRender = logoRender;
            SceneKit.Text("LoadingText", ui, "Loading...", 0, -250);
            ui.AddComponent<LoaderManager>();
            SceneKit.End();
        }
    }
}
