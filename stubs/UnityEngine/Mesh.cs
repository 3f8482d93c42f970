// Stand-in for the Unity engine: meshes. A mesh keeps its arrays; bounds, normals and combining are
// computed plainly from them, and nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector4[] m_tangents = new Vector4[0];
        private Vector2[] m_uv = new Vector2[0];
        private Color[] m_colors = new Color[0];
        private int[] m_triangles = new int[0];

        public Bounds bounds { get; set; }
        public int vertexCount { get { return m_vertices.Length; } }

        // Assigning vertices recalculates the bounds, as Unity does.
        public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); RecalculateBounds(); } }
        /// <summary>
        /// Unity rejects a normals, tangents, uv or colors array whose length differs from the
        /// vertex count, while this stub keeps an array of any length. CombineMeshes then drops
        /// that channel for the whole result.
        /// </summary>
        public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
        public Vector4[] tangents { get { return Copy(m_tangents); } set { m_tangents = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
        public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
        /// <summary>
        /// Unity checks that every index lies within the vertex array and recalculates the bounds
        /// when triangles are assigned, while this stub only copies the array and leaves bounds as
        /// they were.
        /// </summary>
        public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_normals = new Vector3[0];
            m_tangents = new Vector4[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            bounds = Bounds.Enclosing(m_vertices);
        }

        // Each vertex gets the normalized sum of the normals of the triangles that use it.
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
                Vector3 n = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; ++i)
            {
                normals[i] = normals[i].normalized;
            }
            m_normals = normals;
        }

        // Vertices and normals are moved by each instance's matrix; triangles are renumbered. An
        // optional array is kept only when every part has one.
        public void CombineMeshes(CombineInstance[] pCombine)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector3> normals = new List<Vector3>();
            List<Vector4> tangents = new List<Vector4>();
            List<Vector2> uv = new List<Vector2>();
            List<Color> colors = new List<Color>();
            List<int> triangles = new List<int>();
            bool hasNormals = true, hasTangents = true, hasUv = true, hasColors = true;
            foreach (CombineInstance part in pCombine)
            {
                Mesh mesh = part.mesh;
                if ((object)mesh == null)
                {
                    continue;
                }
                int offset = vertices.Count;
                int count = mesh.m_vertices.Length;
                foreach (Vector3 v in mesh.m_vertices)
                {
                    vertices.Add(part.transform * new Vector4(v.x, v.y, v.z, 1f));
                }
                foreach (int t in mesh.m_triangles)
                {
                    triangles.Add(t + offset);
                }
                hasNormals &= mesh.m_normals.Length == count;
                hasTangents &= mesh.m_tangents.Length == count;
                hasUv &= mesh.m_uv.Length == count;
                hasColors &= mesh.m_colors.Length == count;
                if (hasNormals)
                {
                    foreach (Vector3 n in mesh.m_normals)
                    {
                        normals.Add(((Vector3)(part.transform * new Vector4(n.x, n.y, n.z, 0f))).normalized);
                    }
                }
                if (hasTangents)
                {
                    tangents.AddRange(mesh.m_tangents);
                }
                if (hasUv)
                {
                    uv.AddRange(mesh.m_uv);
                }
                if (hasColors)
                {
                    colors.AddRange(mesh.m_colors);
                }
            }
            Clear();
            m_vertices = vertices.ToArray();
            m_triangles = triangles.ToArray();
            m_normals = hasNormals ? normals.ToArray() : new Vector3[0];
            m_tangents = hasTangents ? tangents.ToArray() : new Vector4[0];
            m_uv = hasUv ? uv.ToArray() : new Vector2[0];
            m_colors = hasColors ? colors.ToArray() : new Color[0];
            RecalculateBounds();
        }

        private static T[] Copy<T>(T[] pArray)
        {
            return pArray == null ? new T[0] : (T[])pArray.Clone();
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_mesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }

        // As in Unity, reading the mesh of an empty filter gives it a new one.
        public Mesh mesh
        {
            // On the first read, Unity duplicates a mesh that is already assigned and returns that
            // copy, while this stub returns the assigned mesh itself. Edits through it therefore
            // reach every filter and holder sharing that mesh.
            get
            {
                if ((object)m_mesh == null)
                {
                    m_mesh = new Mesh();
                }
                return m_mesh;
            }
            set { m_mesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }
}
