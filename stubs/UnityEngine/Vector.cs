// Stand-in for the Unity engine: vector types.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float pX, float pY)
        {
            x = pX;
            y = pY;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public float sqrMagnitude { get { return x * x + y * y; } }

        public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
        public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
        public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }
        public static Vector2 operator /(Vector2 pA, float pD) { return new Vector2(pA.x / pD, pA.y / pD); }
        public static bool operator ==(Vector2 pA, Vector2 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector2 pA, Vector2 pB) { return !(pA == pB); }

        public static implicit operator Vector3(Vector2 pV) { return new Vector3(pV.x, pV.y, 0f); }

        public override bool Equals(object pOther) { return pOther is Vector2 && this == (Vector2)pOther; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float pX, float pY, float pZ)
        {
            x = pX;
            y = pY;
            z = pZ;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        /// <summary>
        /// Read-only in this stub, whereas Unity's Vector3 indexer can also set x, y or z.
        /// </summary>
        public float this[int pIndex]
        {
            get
            {
                switch (pIndex)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }

        public Vector3 normalized
        {
            get
            {
                float tMag = magnitude;
                return tMag > 1E-05f ? this / tMag : zero;
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public void Scale(Vector3 pScale)
        {
            x *= pScale.x;
            y *= pScale.y;
            z *= pScale.z;
        }

        public static float Dot(Vector3 pA, Vector3 pB)
        {
            return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z;
        }

        public static Vector3 Cross(Vector3 pA, Vector3 pB)
        {
            return new Vector3(pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
        }

        public static Vector3 Lerp(Vector3 pFrom, Vector3 pTo, float pT)
        {
            pT = Mathf.Clamp01(pT);
            return new Vector3(pFrom.x + (pTo.x - pFrom.x) * pT, pFrom.y + (pTo.y - pFrom.y) * pT, pFrom.z + (pTo.z - pFrom.z) * pT);
        }

        // Unity's critically damped spring, stepped by Time.deltaTime, with no speed limit.
        public static Vector3 SmoothDamp(Vector3 pCurrent, Vector3 pTarget, ref Vector3 pCurrentVelocity, float pSmoothTime)
        {
            float tDeltaTime = Time.deltaTime;
            pSmoothTime = Math.Max(0.0001f, pSmoothTime);
            float tOmega = 2f / pSmoothTime;
            float tX = tOmega * tDeltaTime;
            float tExp = 1f / (1f + tX + 0.48f * tX * tX + 0.235f * tX * tX * tX);
            Vector3 tChange = pCurrent - pTarget;
            Vector3 tTemp = (pCurrentVelocity + tOmega * tChange) * tDeltaTime;
            pCurrentVelocity = (pCurrentVelocity - tOmega * tTemp) * tExp;
            Vector3 tResult = pTarget + (tChange + tTemp) * tExp;
            if (Dot(pTarget - pCurrent, tResult - pTarget) > 0f)
            {
                tResult = pTarget;
                pCurrentVelocity = zero;
            }
            return tResult;
        }

        public static Vector3 operator +(Vector3 pA, Vector3 pB) { return new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }
        public static Vector3 operator -(Vector3 pA, Vector3 pB) { return new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }
        public static Vector3 operator *(Vector3 pA, float pD) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
        public static Vector3 operator *(float pD, Vector3 pA) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
        public static Vector3 operator /(Vector3 pA, float pD) { return new Vector3(pA.x / pD, pA.y / pD, pA.z / pD); }
        public static bool operator ==(Vector3 pA, Vector3 pB) { return (pA - pB).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector3 pA, Vector3 pB) { return !(pA == pB); }

        public override bool Equals(object pOther) { return pOther is Vector3 && this == (Vector3)pOther; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float pX, float pY, float pZ, float pW)
        {
            x = pX;
            y = pY;
            z = pZ;
            w = pW;
        }

        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

        public static implicit operator Vector4(Vector3 pV) { return new Vector4(pV.x, pV.y, pV.z, 0f); }
        public static implicit operator Vector3(Vector4 pV) { return new Vector3(pV.x, pV.y, pV.z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
