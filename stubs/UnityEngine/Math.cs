// Stand-in for Unity's Mathf and Random: real math; Random draws from one fixed-seed generator so
// every run repeats (Random.InitState reseeds it).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float InverseLerp(float a, float b, float value)
        {
            return a != b ? Clamp01((value - a) / (b - a)) : 0f;
        }

        // Like Unity: System.Math.Round, so halves go to the even number.
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Unity seeds its generator arbitrarily at startup and uses another algorithm; here each
        /// launch repeats the same draws, and a given seed yields other numbers than it would in
        /// Unity.
        /// </summary>
        static System.Random _generator = new System.Random(12345);

        public static void InitState(int seed) { _generator = new System.Random(seed); }

        // 0..1, both ends possible.
        public static float value { get { return (float)(_generator.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max) { return max > min ? _generator.Next(min, max) : min; }
    }
}
