// Stand-in for UnityEngine.Random (Unity engine): a seeded generator, so that runs repeat;
// EngineHost.Reset reseeds it.
namespace UnityEngine
{
    public static class Random
    {
        internal const int Seed = 12345;

        private static System.Random generator = new System.Random(Seed);

        internal static void Reseed()
        {
            generator = new System.Random(Seed);
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /// <summary>An int in [min, max), max excluded; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }
    }
}
