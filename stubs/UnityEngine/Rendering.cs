// Stand-in for the Unity engine: renderers, materials, shaders and textures. They keep what is set
// and draw nothing; a renderer's bounds come from its mesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];
        private bool m_isInstanced;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        // A copy made by Instantiate makes its own material instances when asked for them.
        internal override Object CloneObject()
        {
            Renderer clone = (Renderer)base.CloneObject();
            clone.m_isInstanced = false;
            return clone;
        }

        // The mesh the bounds are taken from, if any.
        internal virtual Mesh BoundsMesh { get { return null; } }

        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                if ((object)mesh == null || mesh.vertexCount == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 min = mesh.bounds.min;
                Vector3 max = mesh.bounds.max;
                Vector3[] corners = new Vector3[8];
                for (int i = 0; i < 8; ++i)
                {
                    corners[i] = transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
                }
                return Bounds.Enclosing(corners);
            }
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { SetFirst(value); m_isInstanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); m_isInstanced = false; }
        }

        // As in Unity, the first access gives this renderer its own copies of the shared materials.
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])m_materials.Clone(); }
            set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); m_isInstanced = true; }
        }

        private void SetFirst(Material pMaterial)
        {
            Material[] mats = m_materials.Length > 0 ? (Material[])m_materials.Clone() : new Material[1];
            mats[0] = pMaterial;
            m_materials = mats;
        }

        private void Instance()
        {
            if (m_isInstanced)
            {
                return;
            }
            Material[] mats = new Material[m_materials.Length];
            for (int i = 0; i < mats.Length; ++i)
            {
                mats[i] = (object)m_materials[i] == null ? null : new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
            }
            m_materials = mats;
            m_isInstanced = true;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh BoundsMesh
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return (object)filter == null ? null : filter.sharedMesh;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        internal override Mesh BoundsMesh { get { return sharedMesh; } }
    }

    // Properties are kept by name; a material has a property once it is set. The table is copied on
    // write, so a shallow clone of a material never shares changes with the original.
    public class Material : Object
    {
        private Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material(Shader pShader)
        {
            shader = pShader;
        }

        public Material(Material pSource)
        {
            name = pSource.name;
            shader = pSource.shader;
            mainTextureScale = pSource.mainTextureScale;
            m_properties = pSource.m_properties;
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        public Color color
        {
            get { object value; return m_properties.TryGetValue("_Color", out value) ? (Color)value : Color.white; }
            set { SetProperty("_Color", value); }
        }

        public Texture mainTexture
        {
            get { object value; return m_properties.TryGetValue("_MainTex", out value) ? (Texture)value : null; }
            set { SetProperty("_MainTex", value); }
        }

        /// <summary>
        /// Unlike Unity, where HasProperty asks the shader, this is false for a property the shader
        /// declares until some code sets it on this material.
        /// </summary>
        public bool HasProperty(string pName)
        {
            return m_properties.ContainsKey(pName);
        }

        public void SetColor(string pName, Color pColor)
        {
            SetProperty(pName, pColor);
        }

        private void SetProperty(string pName, object pValue)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>(m_properties);
            properties[pName] = pValue;
            m_properties = properties;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, float> s_globalFloats = new Dictionary<string, float>();

        private Shader()
        {
        }

        /// <summary>
        /// Always true in this stub, whereas Unity reports whether the shader can run on the
        /// current graphics hardware.
        /// </summary>
        public bool isSupported { get { return true; } }

        /// <summary>
        /// Any name gives a shader, made on first use and the same object on later calls, unlike
        /// Unity, which returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string pName)
        {
            Shader shader;
            if (!s_shaders.TryGetValue(pName, out shader))
            {
                shader = new Shader { name = pName };
                s_shaders[pName] = shader;
            }
            return shader;
        }

        public static void SetGlobalFloat(string pName, float pValue)
        {
            s_globalFloats[pName] = pValue;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    // A blank placeholder: only the size of the image is known.
    public class Texture2D : Texture
    {
        public Texture2D(int pWidth, int pHeight)
        {
            width = pWidth;
            height = pHeight;
        }

        // A placeholder the size of the PNG or JPEG in the bytes, else 64x64.
        internal static Texture2D FromImage(string pName, byte[] pBytes)
        {
            int w, h;
            if (!ReadSize(pBytes, out w, out h))
            {
                w = 64;
                h = 64;
            }
            return new Texture2D(w, h) { name = pName };
        }

        private static bool ReadSize(byte[] b, out int pWidth, out int pHeight)
        {
            pWidth = 0;
            pHeight = 0;
            if (b == null)
            {
                return false;
            }
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R')
            {
                pWidth = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                pHeight = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return pWidth > 0 && pHeight > 0;
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF)
                    {
                        return false;
                    }
                    byte marker = b[i + 1];
                    if (marker == 0xFF)
                    {
                        ++i;
                        continue;
                    }
                    int length = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        pHeight = (b[i + 5] << 8) | b[i + 6];
                        pWidth = (b[i + 7] << 8) | b[i + 8];
                        return pWidth > 0 && pHeight > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }

    public class ParticleEmitter : Component
    {
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
    }
}
