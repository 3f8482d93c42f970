// Stand-in for the Unity engine: screen rectangles (y grows downwards in GUI space).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float pX, float pY, float pWidth, float pHeight)
        {
            x = pX;
            y = pY;
            width = pWidth;
            height = pHeight;
        }

        public Rect(Rect pSource)
        {
            this = pSource;
        }

        public Rect(Vector2 pPosition, Vector2 pSize)
        {
            x = pPosition.x;
            y = pPosition.y;
            width = pSize.x;
            height = pSize.y;
        }

        // Setting a min edge keeps the opposite edge in place; setting a max edge keeps the min.
        public float xMin
        {
            get { return x; }
            set { float tMax = xMax; x = value; width = tMax - x; }
        }

        public float yMin
        {
            get { return y; }
            set { float tMax = yMax; y = value; height = tMax - y; }
        }

        public float xMax
        {
            get { return x + width; }
            set { width = value - x; }
        }

        public float yMax
        {
            get { return y + height; }
            set { height = value - y; }
        }

        public Vector2 center
        {
            get { return new Vector2(x + width / 2f, y + height / 2f); }
            set { x = value.x - width / 2f; y = value.y - height / 2f; }
        }

        public bool Contains(Vector2 pPoint)
        {
            return pPoint.x >= xMin && pPoint.x < xMax && pPoint.y >= yMin && pPoint.y < yMax;
        }

        public bool Contains(Vector3 pPoint)
        {
            return pPoint.x >= xMin && pPoint.x < xMax && pPoint.y >= yMin && pPoint.y < yMax;
        }

        public static bool operator ==(Rect pA, Rect pB) { return pA.x == pB.x && pA.y == pB.y && pA.width == pB.width && pA.height == pB.height; }
        public static bool operator !=(Rect pA, Rect pB) { return !(pA == pB); }

        public override bool Equals(object pOther) { return pOther is Rect && this == (Rect)pOther; }
        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
