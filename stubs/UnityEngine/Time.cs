// Stand-in for UnityEngine.Time (Unity engine): virtual time that EngineHost.Step advances by
// EngineHost.FrameTime each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        /// <summary>One frame of virtual time; never 0.</summary>
        public static float deltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        /// <summary>Virtual seconds since the start (or the last EngineHost.Reset).</summary>
        public static float time
        {
            get { return (float)now; }
        }

        public static int frameCount { get; internal set; }
    }
}
