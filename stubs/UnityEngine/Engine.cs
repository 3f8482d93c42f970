// Stand-in for the Unity engine: the player loop, the scene registry and scene swap, coroutines,
// Application and Time. The start program fills the scene table and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FRAME_TIME = 0.02f;

        private static readonly List<string> s_sceneNames = new List<string>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        private static List<Component> s_pendingAwake;
        private static string s_levelToLoad;

        /// <summary>Each scene's builder creates the objects that the scene holds.</summary>
        public static void AddScene(string name, Action builder)
        {
            if (!s_scenes.ContainsKey(name))
            {
                s_sceneNames.Add(name);
            }
            s_scenes[name] = builder;
        }

        public static bool HasScene(string name)
        {
            return s_scenes.ContainsKey(name);
        }

        /// <summary>Drops every object and coroutine and sets the clocks back, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                Kill(go);
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            s_levelToLoad = null;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Application.s_loadedLevelName = string.Empty;
            Application.s_loadedLevel = -1;
            Application.s_logCallback = null;
            Application.OpenedUrls.Clear();
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void Start(string sceneName)
        {
            s_levelToLoad = sceneName;
            SwapScene(false);
        }

        internal static void RequestLoad(string name)
        {
            s_levelToLoad = name;
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            return s_objects;
        }

        // Runs one frame of the player loop.
        public static void Step()
        {
            // Time advances by a fixed 0.02 seconds of game and real time each step, whatever the
            // wall clock does, unlike Unity, which measures real frame time.
            Time.Advance();
            Input.BeginFrame();

            foreach (Behaviour b in Behaviours())
            {
                if (!b.m_started && b.enabled && !b.m_destroyed)
                {
                    b.m_started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // A behaviour added during this frame gets its Start, and its updates, from the next one.
            List<Behaviour> started = Behaviours().FindAll(b => b.m_started);
            // FixedUpdate runs exactly once per frame here, where Unity runs it as many times as
            // fixed timesteps fit into the frame's elapsed time.
            Broadcast(started, "FixedUpdate");
            Broadcast(started, "Update");
            RunCoroutines(false);
            Broadcast(started, "LateUpdate");
            GUI.RunFrame(started.FindAll(b => b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy && FindMessage(b.GetType(), "OnGUI") != null));
            RunCoroutines(true);

            for (int i = s_toDestroy.Count - 1; i >= 0; i--)
            {
                if (s_toDestroy[i].Value <= Time.time)
                {
                    Object o = s_toDestroy[i].Key;
                    s_toDestroy.RemoveAt(i);
                    DestroyNow(o);
                }
            }
            if (s_levelToLoad != null)
            {
                SwapScene(true);
            }
        }

        // The first scene gets no OnLevelWasLoaded, as in Unity; every later one does.
        private static void SwapScene(bool isLevelLoad)
        {
            string name = s_levelToLoad;
            s_levelToLoad = null;
            if (!s_scenes.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && !go.transform.root.gameObject.m_dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            s_toDestroy.RemoveAll(p => Object.IsNull(p.Key));
            Application.s_loadedLevelName = name;
            Application.s_loadedLevel = s_sceneNames.IndexOf(name);
            Time.s_levelLoadTime = Time.time;

            s_pendingAwake = new List<Component>();
            builder();
            List<Component> pending = s_pendingAwake;
            s_pendingAwake = null;
            foreach (Component c in pending)
            {
                Awake(c);
            }
            if (isLevelLoad)
            {
                foreach (Behaviour b in Behaviours())
                {
                    if (!b.m_destroyed && b.gameObject.activeInHierarchy)
                    {
                        Call(b, "OnLevelWasLoaded", Application.s_loadedLevel);
                    }
                }
            }
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Awake(c);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                AwakeHierarchy(go.transform.GetChild(i).gameObject);
            }
        }

        internal static void Awake(Component c)
        {
            if (c.m_awoken || !(c is MonoBehaviour))
            {
                return;
            }
            if (s_pendingAwake != null)
            {
                if (!s_pendingAwake.Contains(c))
                {
                    s_pendingAwake.Add(c);
                }
                return;
            }
            c.m_awoken = true;
            Call(c, "Awake");
        }

        private static List<Behaviour> Behaviours()
        {
            List<Behaviour> result = new List<Behaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour b && c.m_awoken && !c.m_destroyed)
                    {
                        result.Add(b);
                    }
                }
            }
            return result;
        }

        private static void Broadcast(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour b in behaviours)
            {
                if (b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
                {
                    Call(b, message);
                }
            }
        }

        internal static object Call(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMessage(c.GetType(), message);
            if (m == null)
            {
                return null;
            }
            // Only the first extra argument reaches the message method.
            return Invoke(c, m, args.Length > 0 ? args[0] : null);
        }

        internal static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        // Unity finds its messages by name, whatever their access, on the class and its bases.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            (Type, string) key = (type, name);
            if (!s_messages.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                s_messages[key] = found;
            }
            return found;
        }

        #region Coroutines
        internal static void StartCoroutine(Coroutine c)
        {
            s_coroutines.Add(c);
            Resume(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == owner)
                {
                    c.m_done = true;
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done || (c.m_waitFor is WaitForEndOfFrame) != endOfFrame || (c.m_waitFor == null && c.m_yieldFrame == Time.frameCount))
                {
                    continue;
                }
                // Destroying or deactivating the owner stops its coroutines, as in Unity.
                if (Object.IsNull(c.m_owner) || !c.m_owner.gameObject.activeInHierarchy)
                {
                    c.m_done = true;
                    continue;
                }
                if (c.m_waitFor is WaitForSeconds && Time.time < c.m_resumeTime)
                {
                    continue;
                }
                if (c.m_waitFor is Coroutine inner && !inner.m_done)
                {
                    continue;
                }
                Resume(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        private static void Resume(Coroutine c)
        {
            while (c.m_stack.Count > 0)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    c.m_done = true;
                    return;
                }
                if (!more)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.m_waitFor = current;
                c.m_yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w)
                {
                    c.m_resumeTime = Time.time + w.m_seconds;
                }
                return;
            }
            c.m_done = true;
        }
        #endregion

        #region Destruction
        internal static void ScheduleDestroy(Object o, float time)
        {
            s_toDestroy.Add(new KeyValuePair<Object, float>(o, time));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.Detach();
                Kill(go);
            }
            else if (o is Component c)
            {
                c.m_destroyed = true;
                c.gameObject?.m_components.Remove(c);
            }
            else if (o != null)
            {
                o.m_destroyed = true;
            }
        }

        /// <summary>
        /// Destroying here marks objects and components as dead and sends neither OnDisable nor
        /// OnDestroy, which Unity sends to the destroyed behaviours.
        /// </summary>
        private static void Kill(GameObject go)
        {
            go.m_destroyed = true;
            s_objects.Remove(go);
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Kill(go.transform.GetChild(i).gameObject);
            }
        }
        #endregion
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_loadedLevelName = string.Empty;
        internal static int s_loadedLevel = -1;
        internal static LogCallback s_logCallback;

        /// <summary>The addresses that OpenURL was asked for, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool isEditor { get { return false; } }
        public static int loadedLevel { get { return s_loadedLevel; } }
        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static string absoluteURL { get { return string.Empty; } }
        public static string srcValue { get { return string.Empty; } }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Engine.HasScene(levelName);
        }

        public static float GetStreamProgressForLevel(string levelName)
        {
            return Engine.HasScene(levelName) ? 1.0f : 0.0f;
        }

        /// <summary>
        /// The address is only recorded and printed, and no browser opens as it would in Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("OpenURL " + url);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_logCallback = handler;
        }
    }

    public static class Time
    {
        private static float s_timeScale = 1.0f;
        internal static float s_levelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Nothing in this stub reads maximumDeltaTime, so it does not cap deltaTime as it does in
        /// Unity.
        /// </summary>
        public static float maximumDeltaTime = 0.3333333f;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - s_levelLoadTime; }
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Engine.FRAME_TIME * s_timeScale;
            time += deltaTime;
            realtimeSinceStartup += Engine.FRAME_TIME;
        }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            realtimeSinceStartup = 0;
            frameCount = 0;
            s_timeScale = 1.0f;
            s_levelLoadTime = 0;
        }
    }
}
