// Stand-in for the Unity engine: 4x4 matrices (column vectors, mRowColumn fields).
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 tM = new Matrix4x4();
                tM.m00 = 1f;
                tM.m11 = 1f;
                tM.m22 = 1f;
                tM.m33 = 1f;
                return tM;
            }
        }

        /// <summary>
        /// The flat index is row * 4 + column here, so only the sum is bounds-checked: [0, 5] reads
        /// m11 and [1, -1] reads m03 in this stub, whereas Unity indexes row + column * 4 and
        /// throws IndexOutOfRangeException for both (20 and -3). Both the getter and the setter
        /// share this looser check.
        /// </summary>
        public float this[int pRow, int pColumn]
        {
            get
            {
                switch (pRow * 4 + pColumn)
                {
                    case 0: return m00;
                    case 1: return m01;
                    case 2: return m02;
                    case 3: return m03;
                    case 4: return m10;
                    case 5: return m11;
                    case 6: return m12;
                    case 7: return m13;
                    case 8: return m20;
                    case 9: return m21;
                    case 10: return m22;
                    case 11: return m23;
                    case 12: return m30;
                    case 13: return m31;
                    case 14: return m32;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (pRow * 4 + pColumn)
                {
                    case 0: m00 = value; break;
                    case 1: m01 = value; break;
                    case 2: m02 = value; break;
                    case 3: m03 = value; break;
                    case 4: m10 = value; break;
                    case 5: m11 = value; break;
                    case 6: m12 = value; break;
                    case 7: m13 = value; break;
                    case 8: m20 = value; break;
                    case 9: m21 = value; break;
                    case 10: m22 = value; break;
                    case 11: m23 = value; break;
                    case 12: m30 = value; break;
                    case 13: m31 = value; break;
                    case 14: m32 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        // Translation * rotation * scale.
        public static Matrix4x4 TRS(Vector3 pPos, Quaternion pRot, Vector3 pScale)
        {
            float tX = pRot.x, tY = pRot.y, tZ = pRot.z, tW = pRot.w;
            Matrix4x4 tM = new Matrix4x4();
            tM.m00 = (1f - 2f * (tY * tY + tZ * tZ)) * pScale.x;
            tM.m10 = 2f * (tX * tY + tZ * tW) * pScale.x;
            tM.m20 = 2f * (tX * tZ - tY * tW) * pScale.x;
            tM.m01 = 2f * (tX * tY - tZ * tW) * pScale.y;
            tM.m11 = (1f - 2f * (tX * tX + tZ * tZ)) * pScale.y;
            tM.m21 = 2f * (tY * tZ + tX * tW) * pScale.y;
            tM.m02 = 2f * (tX * tZ + tY * tW) * pScale.z;
            tM.m12 = 2f * (tY * tZ - tX * tW) * pScale.z;
            tM.m22 = (1f - 2f * (tX * tX + tY * tY)) * pScale.z;
            tM.m03 = pPos.x;
            tM.m13 = pPos.y;
            tM.m23 = pPos.z;
            tM.m33 = 1f;
            return tM;
        }

        // Gauss-Jordan with partial pivoting; a singular matrix gives zero, as in Unity.
        public Matrix4x4 inverse
        {
            get
            {
                double[,] tA = new double[4, 8];
                for (int tRow = 0; tRow < 4; tRow++)
                {
                    for (int tCol = 0; tCol < 4; tCol++)
                    {
                        tA[tRow, tCol] = this[tRow, tCol];
                    }
                    tA[tRow, tRow + 4] = 1.0;
                }
                for (int tCol = 0; tCol < 4; tCol++)
                {
                    int tPivot = tCol;
                    for (int tRow = tCol + 1; tRow < 4; tRow++)
                    {
                        if (Math.Abs(tA[tRow, tCol]) > Math.Abs(tA[tPivot, tCol]))
                        {
                            tPivot = tRow;
                        }
                    }
                    if (Math.Abs(tA[tPivot, tCol]) < 1E-12)
                    {
                        return zero;
                    }
                    for (int tK = 0; tK < 8; tK++)
                    {
                        double tSwap = tA[tCol, tK];
                        tA[tCol, tK] = tA[tPivot, tK];
                        tA[tPivot, tK] = tSwap;
                    }
                    double tDiv = tA[tCol, tCol];
                    for (int tK = 0; tK < 8; tK++)
                    {
                        tA[tCol, tK] /= tDiv;
                    }
                    for (int tRow = 0; tRow < 4; tRow++)
                    {
                        if (tRow != tCol && tA[tRow, tCol] != 0.0)
                        {
                            double tF = tA[tRow, tCol];
                            for (int tK = 0; tK < 8; tK++)
                            {
                                tA[tRow, tK] -= tF * tA[tCol, tK];
                            }
                        }
                    }
                }
                Matrix4x4 tResult = new Matrix4x4();
                for (int tRow = 0; tRow < 4; tRow++)
                {
                    for (int tCol = 0; tCol < 4; tCol++)
                    {
                        tResult[tRow, tCol] = (float)tA[tRow, tCol + 4];
                    }
                }
                return tResult;
            }
        }

        public Vector3 MultiplyPoint3x4(Vector3 pPoint)
        {
            return new Vector3(
                m00 * pPoint.x + m01 * pPoint.y + m02 * pPoint.z + m03,
                m10 * pPoint.x + m11 * pPoint.y + m12 * pPoint.z + m13,
                m20 * pPoint.x + m21 * pPoint.y + m22 * pPoint.z + m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 pA, Matrix4x4 pB)
        {
            Matrix4x4 tResult = new Matrix4x4();
            for (int tRow = 0; tRow < 4; tRow++)
            {
                for (int tCol = 0; tCol < 4; tCol++)
                {
                    tResult[tRow, tCol] = pA[tRow, 0] * pB[0, tCol] + pA[tRow, 1] * pB[1, tCol] + pA[tRow, 2] * pB[2, tCol] + pA[tRow, 3] * pB[3, tCol];
                }
            }
            return tResult;
        }

        public static Vector4 operator *(Matrix4x4 pM, Vector4 pV)
        {
            return new Vector4(
                pM.m00 * pV.x + pM.m01 * pV.y + pM.m02 * pV.z + pM.m03 * pV.w,
                pM.m10 * pV.x + pM.m11 * pV.y + pM.m12 * pV.z + pM.m13 * pV.w,
                pM.m20 * pV.x + pM.m21 * pV.y + pM.m22 * pV.z + pM.m23 * pV.w,
                pM.m30 * pV.x + pM.m31 * pV.y + pM.m32 * pV.z + pM.m33 * pV.w);
        }

        // Column by column, each within the same tolerance as Vector4 equality in Unity.
        public static bool operator ==(Matrix4x4 pA, Matrix4x4 pB)
        {
            for (int tCol = 0; tCol < 4; tCol++)
            {
                float tSqr = 0f;
                for (int tRow = 0; tRow < 4; tRow++)
                {
                    float tD = pA[tRow, tCol] - pB[tRow, tCol];
                    tSqr += tD * tD;
                }
                if (!(tSqr < 9.99999944E-11f))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator !=(Matrix4x4 pA, Matrix4x4 pB) { return !(pA == pB); }    }
}
