// Stand-in for the Unity engine: game objects, components, behaviours and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_dontDestroyOnLoad;
        internal bool m_isAsset;
        private bool m_activeSelf = true;
        private Transform m_transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        private GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_isAsset = isAsset;
            m_transform = new Transform();
            Attach(m_transform);
            if (!isAsset)
            {
                Engine.Register(this);
            }
        }

        internal static GameObject NewAsset(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Neither OnEnable nor OnDisable is sent here, though Unity sends them when an object's
        /// active state changes.
        /// </summary>
        public void SetActive(bool value)
        {
            m_activeSelf = value;
            if (value)
            {
                Engine.AwakeHierarchy(this);
            }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        private void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Only the first required type of each RequireComponent attribute is added, whereas
            // Unity also honours the second and third.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!m_isAsset && activeInHierarchy)
            {
                Engine.Awake(c);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result) where T : Component
        {
            if (!includeInactive && !go.m_activeSelf)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && c is T t)
                {
                    result.Add(t);
                }
            }
            for (int i = 0; i < go.m_transform.childCount; i++)
            {
                Collect(go.m_transform.GetChild(i).gameObject, includeInactive, result);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName)
        {
            SendMessageUpwards(methodName, null);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                received |= t.gameObject.Deliver(methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.m_destroyed)
                {
                    MethodInfo m = Engine.FindMessage(c.GetType(), methodName);
                    if (m != null)
                    {
                        Engine.Invoke(mb, m, value);
                        received = true;
                    }
                }
            }
            return received;
        }

        /// <summary>
        /// The name must match exactly, with no path search through '/' as Unity's Find allows.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        // Clones this object, its children and their components; references inside the copied
        // hierarchy are pointed at the copies, as Unity's Instantiate does. A pose given is set
        // before the copies awake.
        internal GameObject Clone(out Dictionary<Object, Object> map, Vector3? position = null, Quaternion? rotation = null)
        {
            map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(this, null, map);
            clone.name = name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (copy is Component c)
                {
                    Remap(c, map);
                }
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            Engine.AwakeHierarchy(clone);
            return clone;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_activeSelf = source.m_activeSelf;
            copy.m_components.Clear();
            map[source] = copy;
            foreach (Component c in source.m_components)
            {
                Component cc = (Component)c.CloneObject();
                cc.m_gameObject = copy;
                cc.m_awoken = false;
                cc.m_started = false;
                if (cc is Transform t)
                {
                    t.ResetHierarchy();
                    copy.m_transform = t;
                }
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            copy.m_transform.m_parent = null;
            if (parent != null)
            {
                copy.m_transform.SetParentLocal(parent);
            }
            for (int i = 0; i < source.m_transform.childCount; i++)
            {
                CopyTree(source.m_transform.GetChild(i).gameObject, copy.m_transform, map);
            }
            return copy;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields typed as an Object are repointed, so references held in arrays
                    // or lists still point at the originals, whereas Unity repoints serialized
                    // ones too.
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                    {
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { if (m_gameObject != null) { m_gameObject.name = value; } else { base.name = value; } }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
        }

        public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
        public Renderer renderer { get { return m_gameObject.renderer; } }
        public AudioSource audio { get { return m_gameObject.audio; } }
        public Camera camera { get { return m_gameObject.camera; } }

        public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so setting it sends no OnEnable or OnDisable as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        /// <summary>
        /// A coroutine starts and runs to its first yield even if the object is inactive, whereas
        /// Unity refuses with an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.StartCoroutine(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitFor;
        internal float m_resumeTime;
        internal int m_yieldFrame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
