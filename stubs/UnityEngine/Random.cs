// Stand-in for the Unity engine: the global random generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_random = new System.Random(Environment.TickCount);

        public static float value { get { return (float)s_random.NextDouble(); } }

        public static float Range(float pMin, float pMax)
        {
            return pMin + (pMax - pMin) * value;
        }

        // The maximum is exclusive; equal bounds give pMin.
        public static int Range(int pMin, int pMax)
        {
            if (pMin < pMax)
            {
                return s_random.Next(pMin, pMax);
            }
            if (pMin > pMax)
            {
                return pMin - s_random.Next(0, pMin - pMax);
            }
            return pMin;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 tP = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (tP.sqrMagnitude <= 1f)
                    {
                        return tP;
                    }
                }
            }
        }
    }
}
