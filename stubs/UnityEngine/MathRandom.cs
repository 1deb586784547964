// Stand-in for Unity's UnityEngine.Random: System.Random underneath, seedable with InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        // In [0, 1], both ends included, as in Unity.
        public static float value { get { return (float)(_rng.Next() / (double)(int.MaxValue - 1)); } }

        // min inclusive, max inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min inclusive, max exclusive; min when they are equal; (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (max > min)
                return _rng.Next(min, max);
            if (max < min)
                return (int)(min - _rng.NextInt64(0, (long)min - max));
            return min;
        }
    }
}
