// Stand-in for the Unity engine: axis-aligned boxes and rays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 pCenter, Vector3 pSize)
        {
            center = pCenter;
            extents = pSize * 0.5f;
        }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        // The smallest box that holds the points (at least one).
        internal static Bounds Enclosing(IEnumerable<Vector3> pPoints)
        {
            Vector3 tMin = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            Vector3 tMax = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            foreach (Vector3 tP in pPoints)
            {
                tMin = new Vector3(Math.Min(tMin.x, tP.x), Math.Min(tMin.y, tP.y), Math.Min(tMin.z, tP.z));
                tMax = new Vector3(Math.Max(tMax.x, tP.x), Math.Max(tMax.y, tP.y), Math.Max(tMax.z, tP.z));
            }
            return new Bounds((tMin + tMax) * 0.5f, tMax - tMin);
        }

        public bool Contains(Vector3 pPoint)
        {
            Vector3 tMin = min;
            Vector3 tMax = max;
            return pPoint.x >= tMin.x && pPoint.x <= tMax.x
                && pPoint.y >= tMin.y && pPoint.y <= tMax.y
                && pPoint.z >= tMin.z && pPoint.z <= tMax.z;
        }

        // Slab test: true when the ray starts inside the box or enters it ahead of its origin.
        public bool IntersectRay(Ray pRay)
        {
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            Vector3 tMin = min;
            Vector3 tMax = max;
            for (int tAxis = 0; tAxis < 3; tAxis++)
            {
                float tOrigin = pRay.origin[tAxis];
                float tDir = pRay.direction[tAxis];
                if (Math.Abs(tDir) < 1E-12f)
                {
                    if (tOrigin < tMin[tAxis] || tOrigin > tMax[tAxis])
                    {
                        return false;
                    }
                    continue;
                }
                float tT1 = (tMin[tAxis] - tOrigin) / tDir;
                float tT2 = (tMax[tAxis] - tOrigin) / tDir;
                tNear = Math.Max(tNear, Math.Min(tT1, tT2));
                tFar = Math.Min(tFar, Math.Max(tT1, tT2));
                if (tNear > tFar)
                {
                    return false;
                }
            }
            return tFar >= 0f;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 pOrigin, Vector3 pDirection)
        {
            origin = pOrigin;
            direction = pDirection.normalized;
        }
    }
}
