// Stand-in for the Unity engine: axis-aligned boxes and rays.
using System;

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

        public Vector3 size
        {
            get { return extents * 2f; }
            set { extents = value * 0.5f; }
        }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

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
