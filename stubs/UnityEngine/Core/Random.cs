// Stand-in for the Unity engine: Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static float value
        {
            get { return s_Rng.Next(0, 0x1000001) / (float)0x1000000; }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
                return minInclusive;
            if (maxExclusive < minInclusive)
                return maxExclusive + 1 + s_Rng.Next(minInclusive - maxExclusive);
            return s_Rng.Next(minInclusive, maxExclusive);
        }
    }
}
