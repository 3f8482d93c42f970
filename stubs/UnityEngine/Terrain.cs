// Stand-in for the Unity engine: terrain. A terrain keeps its settings and its data keeps a real
// height map; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public float heightmapPixelError { get; set; } = 5f;
        public float basemapDistance { get; set; } = 1000f;
        public float treeDistance { get; set; } = 5000f;
        public float treeBillboardDistance { get; set; } = 50f;
        public int treeMaximumFullLODCount { get; set; } = 50;
        public float detailObjectDistance { get; set; } = 80f;
        public float detailObjectDensity { get; set; } = 1f;
    }

    // Heights are normalized to 0..1 and indexed [y, x], as in Unity.
    public class TerrainData : Object
    {
        /// <summary>
        /// The height map is always 33x33 in this stub and nothing here can change that, whereas
        /// Unity's TerrainData lets the height map resolution be set.
        /// </summary>
        private const int HEIGHTMAP_RESOLUTION = 33;

        private float[,] m_heights = new float[HEIGHTMAP_RESOLUTION, HEIGHTMAP_RESOLUTION];

        public Vector3 size { get; set; } = new Vector3(2000f, 600f, 2000f);
        public int heightmapWidth { get { return m_heights.GetLength(1); } }
        public int heightmapHeight { get { return m_heights.GetLength(0); } }

        internal override Object CloneObject()
        {
            TerrainData clone = (TerrainData)base.CloneObject();
            clone.m_heights = (float[,])m_heights.Clone();
            return clone;
        }

        public float[,] GetHeights(int pXBase, int pYBase, int pWidth, int pHeight)
        {
            float[,] result = new float[pHeight, pWidth];
            for (int y = 0; y < pHeight; ++y)
            {
                for (int x = 0; x < pWidth; ++x)
                {
                    result[y, x] = m_heights[pYBase + y, pXBase + x];
                }
            }
            return result;
        }

        public void SetHeights(int pXBase, int pYBase, float[,] pHeights)
        {
            for (int y = 0; y < pHeights.GetLength(0); ++y)
            {
                for (int x = 0; x < pHeights.GetLength(1); ++x)
                {
                    m_heights[pYBase + y, pXBase + x] = Math.Max(0f, Math.Min(1f, pHeights[y, x]));
                }
            }
        }
    }
}
