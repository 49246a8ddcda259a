// Stand-in for UnityEngine.Input (Unity engine): no device; the mouse position is whatever the host
// or a simulated tk2d click last set.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}
