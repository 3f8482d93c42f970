// Stand-in for the Unity engine: float maths.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = 0.0174532924f;
        public const float Rad2Deg = 57.29578f;

        public static float Abs(float pF) { return Math.Abs(pF); }
        public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
        public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
        public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
        public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }
        public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }
        public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }
        public static float Cos(float pF) { return (float)Math.Cos(pF); }
        public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
        public static float Floor(float pF) { return (float)Math.Floor(pF); }

        public static float Clamp(float pValue, float pMin, float pMax)
        {
            return pValue < pMin ? pMin : (pValue > pMax ? pMax : pValue);
        }

        public static float Clamp01(float pValue)
        {
            return pValue < 0f ? 0f : (pValue > 1f ? 1f : pValue);
        }

        public static float Lerp(float pFrom, float pTo, float pT)
        {
            return pFrom + (pTo - pFrom) * Clamp01(pT);
        }

        /// <summary>
        /// Unity clamps the result to 0..length, while this stub returns the raw remainder, so
        /// float rounding can leave it slightly outside that range.
        /// </summary>
        public static float Repeat(float pT, float pLength)
        {
            return pT - Floor(pT / pLength) * pLength;
        }
    }
}
