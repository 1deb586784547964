// Stand-in for Unity's UnityEngine.Mathf: float helpers over System.Math.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's Mathf members exist here; for example Min(params float[]), Max(params
    /// int[]), PI and the trigonometric functions are absent.
    /// </summary>
    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static int Min(params int[] values)
        {
            if (values.Length == 0)
                return 0;
            int m = values[0];
            for (int i = 1; i < values.Length; i++)
                if (values[i] < m)
                    m = values[i];
            return m;
        }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(params float[] values)
        {
            if (values.Length == 0)
                return 0f;
            float m = values[0];
            for (int i = 1; i < values.Length; i++)
                if (values[i] > m)
                    m = values[i];
            return m;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

        // t is clamped to [0, 1].
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        // Round half to even, as Unity (System.Math.Round) does: 2.5 -> 2, 3.5 -> 4.
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }
}
