using UnityEngine;

namespace TimeManagerEngine.Host.Prefabs
{
    public static class GamePrefabs
    {
        public static void Fill(GameObject sceneRoot)
        {
        }
    }
}
