// Stand-in for the Unity engine: rotations.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float pX, float pY, float pZ, float pW)
        {
            x = pX;
            y = pY;
            z = pZ;
            w = pW;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Degrees in [0, 360), Unity order: Z first, then X, then Y.
        public Vector3 eulerAngles
        {
            get
            {
                float tM12 = 2f * (y * z - x * w);
                float tSinX = Math.Clamp(-tM12, -1f, 1f);
                float tX = (float)Math.Asin(tSinX);
                float tY;
                float tZ;
                if (Math.Abs(tSinX) < 0.999999f)
                {
                    tY = (float)Math.Atan2(2f * (x * z + y * w), 1f - 2f * (x * x + y * y));
                    tZ = (float)Math.Atan2(2f * (x * y + z * w), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    tY = (float)Math.Atan2(-2f * (x * z - y * w), 1f - 2f * (y * y + z * z));
                    tZ = 0f;
                }
                return new Vector3(NormalizeAngle(tX * Mathf.Rad2Deg), NormalizeAngle(tY * Mathf.Rad2Deg), NormalizeAngle(tZ * Mathf.Rad2Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        public static Quaternion Euler(float pX, float pY, float pZ)
        {
            return AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 pEuler)
        {
            return Euler(pEuler.x, pEuler.y, pEuler.z);
        }

        public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
        {
            Vector3 tAxis = pAxis.normalized;
            if (tAxis.sqrMagnitude == 0f)
            {
                return identity;
            }
            double tHalf = pAngle * Mathf.Deg2Rad * 0.5;
            float tSin = (float)Math.Sin(tHalf);
            return new Quaternion(tAxis.x * tSin, tAxis.y * tSin, tAxis.z * tSin, (float)Math.Cos(tHalf));
        }

        public static Quaternion LookRotation(Vector3 pForward)
        {
            return LookRotation(pForward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 pForward, Vector3 pUp)
        {
            // A zero forward gives identity here without any message, unlike Unity, which also
            // logs that the look rotation viewing vector is zero.
            Vector3 tZ = pForward.normalized;
            if (tZ.sqrMagnitude == 0f)
            {
                return identity;
            }
            Vector3 tX = Vector3.Cross(pUp, tZ).normalized;
            if (tX.sqrMagnitude == 0f)
            {
                // Forward parallel to up: any right axis will do.
                tX = Vector3.Cross(Math.Abs(tZ.z) < 0.9f ? Vector3.forward : Vector3.right, tZ).normalized;
            }
            Vector3 tY = Vector3.Cross(tZ, tX);
            return FromBasis(tX, tY, tZ);
        }

        public static Quaternion FromToRotation(Vector3 pFrom, Vector3 pTo)
        {
            Vector3 tFrom = pFrom.normalized;
            Vector3 tTo = pTo.normalized;
            float tDot = Vector3.Dot(tFrom, tTo);
            if (tDot >= 1f - 1E-06f)
            {
                return identity;
            }
            if (tDot <= -1f + 1E-06f)
            {
                Vector3 tAxis = Vector3.Cross(Vector3.right, tFrom);
                if (tAxis.sqrMagnitude < 1E-06f)
                {
                    tAxis = Vector3.Cross(Vector3.up, tFrom);
                }
                return AngleAxis(180f, tAxis);
            }
            Vector3 tCross = Vector3.Cross(tFrom, tTo);
            return Normalize(new Quaternion(tCross.x, tCross.y, tCross.z, 1f + tDot));
        }

        public static Quaternion Inverse(Quaternion pRotation)
        {
            float tSqr = pRotation.x * pRotation.x + pRotation.y * pRotation.y + pRotation.z * pRotation.z + pRotation.w * pRotation.w;
            if (tSqr == 0f)
            {
                return pRotation;
            }
            return new Quaternion(-pRotation.x / tSqr, -pRotation.y / tSqr, -pRotation.z / tSqr, pRotation.w / tSqr);
        }

        public static Quaternion Slerp(Quaternion pFrom, Quaternion pTo, float pT)
        {
            pT = Mathf.Clamp01(pT);
            float tDot = Dot(pFrom, pTo);
            if (tDot < 0f)
            {
                pTo = new Quaternion(-pTo.x, -pTo.y, -pTo.z, -pTo.w);
                tDot = -tDot;
            }
            float tA;
            float tB;
            if (tDot > 0.9995f)
            {
                tA = 1f - pT;
                tB = pT;
            }
            else
            {
                double tTheta = Math.Acos(tDot);
                double tSin = Math.Sin(tTheta);
                tA = (float)(Math.Sin((1f - pT) * tTheta) / tSin);
                tB = (float)(Math.Sin(pT * tTheta) / tSin);
            }
            return Normalize(new Quaternion(tA * pFrom.x + tB * pTo.x, tA * pFrom.y + tB * pTo.y, tA * pFrom.z + tB * pTo.z, tA * pFrom.w + tB * pTo.w));
        }

        public static Quaternion operator *(Quaternion pA, Quaternion pB)
        {
            return new Quaternion(
                pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
                pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
                pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
                pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
        }

        public static Vector3 operator *(Quaternion pRotation, Vector3 pPoint)
        {
            // v' = v + 2w(q x v) + 2q x (q x v), with q the vector part.
            Vector3 tQ = new Vector3(pRotation.x, pRotation.y, pRotation.z);
            Vector3 tT = 2f * Vector3.Cross(tQ, pPoint);
            return pPoint + pRotation.w * tT + Vector3.Cross(tQ, tT);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }

        private static float Dot(Quaternion pA, Quaternion pB)
        {
            return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w;
        }

        private static Quaternion Normalize(Quaternion pQ)
        {
            float tMag = (float)Math.Sqrt(Dot(pQ, pQ));
            return tMag < 1E-06f ? identity : new Quaternion(pQ.x / tMag, pQ.y / tMag, pQ.z / tMag, pQ.w / tMag);
        }

        private static float NormalizeAngle(float pDegrees)
        {
            float tResult = pDegrees % 360f;
            if (tResult < 0f)
            {
                tResult += 360f;
            }
            return tResult >= 360f ? 0f : tResult;
        }

        // The rotation whose matrix has the columns pX, pY, pZ (an orthonormal basis).
        private static Quaternion FromBasis(Vector3 pX, Vector3 pY, Vector3 pZ)
        {
            float tTrace = pX.x + pY.y + pZ.z;
            if (tTrace > 0f)
            {
                float tS = (float)Math.Sqrt(tTrace + 1f) * 2f;
                return Normalize(new Quaternion((pY.z - pZ.y) / tS, (pZ.x - pX.z) / tS, (pX.y - pY.x) / tS, 0.25f * tS));
            }
            if (pX.x > pY.y && pX.x > pZ.z)
            {
                float tS = (float)Math.Sqrt(1f + pX.x - pY.y - pZ.z) * 2f;
                return Normalize(new Quaternion(0.25f * tS, (pY.x + pX.y) / tS, (pZ.x + pX.z) / tS, (pY.z - pZ.y) / tS));
            }
            if (pY.y > pZ.z)
            {
                float tS = (float)Math.Sqrt(1f + pY.y - pX.x - pZ.z) * 2f;
                return Normalize(new Quaternion((pY.x + pX.y) / tS, 0.25f * tS, (pZ.y + pY.z) / tS, (pZ.x - pX.z) / tS));
            }
            float tS2 = (float)Math.Sqrt(1f + pZ.z - pX.x - pY.y) * 2f;
            return Normalize(new Quaternion((pZ.x + pX.z) / tS2, (pZ.y + pY.z) / tS2, 0.25f * tS2, (pX.y - pY.x) / tS2));
        }
    }
}
