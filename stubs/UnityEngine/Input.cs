// Stand-in for the Unity engine: input (mouse, keys, touches, tilt) fed by the typed commands,
// and the commands themselves (click, type, key, tap, wait, touch).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return, Escape, Space, R, V,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, RightControl
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static Vector2? s_click;
        internal static Vector2? s_nextClick;
        internal static string s_typed;
        internal static Rect? s_focus;
        private static readonly HashSet<KeyCode> s_keysNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
        private static Touch[] s_touches = new Touch[0];
        private static Touch[] s_nextTouches = new Touch[0];

        public static Vector3 mousePosition;

        /// <summary>The device's tilt, as the accelerometer gives it (x right, y up, z out of the screen).</summary>
        public static Vector3 acceleration = new Vector3(0.0f, -1.0f, 0.0f);

        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }

        // A click presses the button for its one frame.
        public static bool GetMouseButton(int button) { return button == 0 && s_click != null; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_click != null; }

        internal static void Reset()
        {
            s_click = s_nextClick = null;
            s_typed = null;
            s_focus = null;
            s_keysNext.Clear();
            s_keysHeld.Clear();
            s_keysUp.Clear();
            s_touches = s_nextTouches = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0.0f, -1.0f, 0.0f);
        }

        internal static void BeginFrame()
        {
            s_click = s_nextClick;
            s_nextClick = null;
            if (s_click != null)
            {
                mousePosition = new Vector3(s_click.Value.x, Screen.height - s_click.Value.y, 0.0f);
            }
            s_keysUp.Clear();
            foreach (KeyCode k in s_keysHeld)
            {
                if (!s_keysNext.Contains(k))
                {
                    s_keysUp.Add(k);
                }
            }
            s_keysHeld.Clear();
            s_keysHeld.UnionWith(s_keysNext);
            s_touches = s_nextTouches;
            s_nextTouches = new Touch[0];
        }

        internal static void Hold(KeyCode key, bool down)
        {
            if (down)
            {
                s_keysNext.Add(key);
            }
            else
            {
                s_keysNext.Remove(key);
            }
        }

        internal static void SetTouch(Vector2 layoutPoint)
        {
            Touch t = new Touch();
            t.position = new Vector2(layoutPoint.x, Screen.height - layoutPoint.y);
            s_nextTouches = new Touch[] { t };
        }
    }

    public static partial class Engine
    {
        /// <summary>Steps frames for that much game time (at least one frame).</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FRAME_TIME - 0.001f));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Clicks a point of the 800x450 layout: one frame with the click, one after it.</summary>
        public static void Click(float x, float y)
        {
            Input.s_nextClick = new Vector2(x, y);
            Step();
            Step();
        }

        /// <summary>Clicks the centre of the element that the last frame drew with that text; false when there is none.</summary>
        public static bool Click(string text)
        {
            GUIDrawn found = null;
            foreach (GUIDrawn d in GUI.Drawn)
            {
                if (d.Text == text && (found == null || Rank(d) >= Rank(found)))
                {
                    found = d;
                }
            }
            if (found == null)
            {
                return false;
            }
            Click(found.Rect.center.x, found.Rect.center.y);
            return true;
        }

        // An enabled control first, then an enabled element, and the front-most of equals.
        private static int Rank(GUIDrawn d)
        {
            return (d.Enabled ? 2 : 0) + (d.Interactive ? 1 : 0);
        }

        /// <summary>Types into the text field that the last click focused.</summary>
        public static void Type(string text)
        {
            Input.s_typed = text;
            Step();
            Input.s_typed = null;
            Step();
        }

        /// <summary>Presses and releases a key; false for an unknown key name.</summary>
        public static bool Key(string name)
        {
            KeyCode key;
            if (!TryKey(name, out key))
            {
                return false;
            }
            Input.Hold(key, true);
            Step();
            Input.Hold(key, false);
            Step();
            return true;
        }

        private static bool TryKey(string name, out KeyCode key)
        {
            string n = name.Trim();
            if (n.Equals("Up", StringComparison.OrdinalIgnoreCase) || n.Equals("Down", StringComparison.OrdinalIgnoreCase)
                || n.Equals("Left", StringComparison.OrdinalIgnoreCase) || n.Equals("Right", StringComparison.OrdinalIgnoreCase))
            {
                n += "Arrow";
            }
            if (n.Equals("Enter", StringComparison.OrdinalIgnoreCase))
            {
                n = "Return";
            }
            return Enum.TryParse(n, true, out key) && key.ToString().Equals(n, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A touch at a point of the layout for one frame.</summary>
        public static void Tap(float x, float y)
        {
            Input.SetTouch(new Vector2(x, y));
            Step();
            Step();
        }

        /// <summary>A physics contact between the objects named a and b; false when one is not in the scene.</summary>
        public static bool Touch(string a, string b)
        {
            GameObject ga = GameObject.Find(a);
            GameObject gb = GameObject.Find(b);
            if (ga == null || gb == null)
            {
                return false;
            }
            Contact(ga, gb);
            Contact(gb, ga);
            Step();
            return true;
        }

        // OnTriggerEnter where the object has a trigger collider, else OnCollisionEnter, sent to
        // the object and to the body (the nearest parent with a rigidbody) that it belongs to.
        private static void Contact(GameObject self, GameObject other)
        {
            Collider mine = self.collider;
            bool trigger = (mine != null && mine.isTrigger) || (other.collider != null && other.collider.isTrigger);
            object arg = trigger ? (object)other.collider
                : new Collision(other, new ContactPoint[] { new ContactPoint(other.transform.position, (self.transform.position - other.transform.position).normalized) });
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            self.Deliver(message, arg);
            for (Transform t = self.transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<Rigidbody>() != null)
                {
                    t.gameObject.Deliver(message, arg);
                    break;
                }
            }
        }
    }
}
