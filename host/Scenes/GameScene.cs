using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>The level scene; not built yet.</summary>
    public static class GameScene
    {
        public static void Build()
        {
            Debug.LogError("Game_temp not built yet");
        }
    }
}
