// Stand-in for the Unity engine: colours.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float pR, float pG, float pB, float pA)
        {
            r = pR;
            g = pG;
            b = pB;
            a = pA;
        }

        public Color(float pR, float pG, float pB)
        {
            r = pR;
            g = pG;
            b = pB;
            a = 1f;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color Lerp(Color pFrom, Color pTo, float pT)
        {
            pT = Mathf.Clamp01(pT);
            return new Color(pFrom.r + (pTo.r - pFrom.r) * pT, pFrom.g + (pTo.g - pFrom.g) * pT, pFrom.b + (pTo.b - pFrom.b) * pT, pFrom.a + (pTo.a - pFrom.a) * pT);
        }

        public static Color operator *(Color pA, Color pB) { return new Color(pA.r * pB.r, pA.g * pB.g, pA.b * pB.b, pA.a * pB.a); }
        public static Color operator *(Color pA, float pD) { return new Color(pA.r * pD, pA.g * pD, pA.b * pD, pA.a * pD); }

        public static bool operator ==(Color pA, Color pB)
        {
            float tR = pA.r - pB.r, tG = pA.g - pB.g, tB = pA.b - pB.b, tA = pA.a - pB.a;
            return tR * tR + tG * tG + tB * tB + tA * tA < 9.99999944E-11f;
        }

        public static bool operator !=(Color pA, Color pB) { return !(pA == pB); }

        /// <summary>
        /// Equals here uses the same approximate test as ==, unlike Unity, where Color.Equals
        /// compares the four components exactly.
        /// </summary>
        public override bool Equals(object pOther) { return pOther is Color && this == (Color)pOther; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
