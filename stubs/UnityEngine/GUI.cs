// Stand-in for the Unity engine: immediate-mode GUI. It records what each frame draws (kind, text
// or texture name, rect in the 800x450 layout) and answers the typed input of that frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    /// <summary>One element that a frame drew.</summary>
    public sealed class GUIDrawn
    {
        public string Kind;
        public string Text;
        public Rect Rect;
        public bool Enabled;
        public bool Interactive;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" [{2:0.#} {3:0.#} {4:0.#} {5:0.#}]{6}",
                Kind, (Text ?? string.Empty).Replace("\n", "\\n"), Rect.x, Rect.y, Rect.width, Rect.height, Enabled ? string.Empty : " disabled");
        }
    }

    public static class GUI
    {
        private static List<GUIDrawn> s_frame = new List<GUIDrawn>();
        private static List<GUIDrawn> s_current = new List<GUIDrawn>();
        private static readonly Dictionary<Behaviour, int> s_depths = new Dictionary<Behaviour, int>();
        private static readonly Stack<Vector2> s_offsets = new Stack<Vector2>();
        private static Vector2 s_offset;
        private static bool s_clickTaken;

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        /// <summary>
        /// The matrix is never applied to the recorded rects or to click tests, whereas Unity
        /// transforms both drawing and input by GUI.matrix.
        /// </summary>
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static bool changed;
        public static bool enabled = true;
        public static int depth;

        /// <summary>The tooltip of the control under the mouse, in the OnGUI that drew it.</summary>
        public static string tooltip { get; private set; } = string.Empty;

        /// <summary>What the last frame drew, back to front.</summary>
        public static IReadOnlyList<GUIDrawn> Drawn
        {
            get { return s_frame; }
        }

        /// <summary>The last frame's drawing, one element a line.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GUIDrawn d in s_frame)
            {
                sb.AppendLine(d.ToString());
            }
            return sb.ToString();
        }

        internal static void Reset()
        {
            s_frame = new List<GUIDrawn>();
            s_depths.Clear();
        }

        // Event order is front to back (lower depth first), as Unity hands input; the record is
        // kept back to front, as it is painted.
        internal static void RunFrame(List<Behaviour> behaviours)
        {
            List<List<GUIDrawn>> layers = new List<List<GUIDrawn>>();
            behaviours.Sort((a, b) => Depth(a).CompareTo(Depth(b)));
            s_clickTaken = false;
            foreach (Behaviour b in behaviours)
            {
                s_current = new List<GUIDrawn>();
                color = Color.white;
                enabled = true;
                changed = false;
                depth = 0;
                tooltip = string.Empty;
                matrix = Matrix4x4.identity;
                s_offset = Vector2.zero;
                s_offsets.Clear();
                Event.current = new Event();
                // OnGUI runs once a frame here, always with a Repaint event, while Unity calls it
                // once for each event, including Layout and Repaint.
                Engine.Call(b, "OnGUI");
                s_depths[b] = depth;
                layers.Add(s_current);
            }
            List<GUIDrawn> frame = new List<GUIDrawn>();
            for (int i = layers.Count - 1; i >= 0; i--)
            {
                frame.AddRange(layers[i]);
            }
            s_frame = frame;
        }

        private static int Depth(Behaviour b)
        {
            return s_depths.TryGetValue(b, out int d) ? d : 0;
        }

        private static GUIDrawn Record(string kind, string text, Rect rect, bool interactive)
        {
            GUIDrawn d = new GUIDrawn();
            d.Kind = kind;
            d.Text = text;
            d.Rect = new Rect(rect.x + s_offset.x, rect.y + s_offset.y, rect.width, rect.height);
            d.Enabled = enabled;
            d.Interactive = interactive;
            s_current.Add(d);
            return d;
        }

        // True when this frame's click falls inside the control and nothing took it before.
        private static bool TakeClick(GUIDrawn d)
        {
            Vector2? click = Input.s_click;
            if (click == null || s_clickTaken || !enabled || !d.Rect.Contains(click.Value))
            {
                return false;
            }
            s_clickTaken = true;
            return true;
        }

        private static void Hover(Rect rect, GUIContent content)
        {
            if (content != null && !string.IsNullOrEmpty(content.tooltip))
            {
                Vector3 mouse = Input.mousePosition;
                Vector2 p = new Vector2(mouse.x - s_offset.x, Screen.height - mouse.y - s_offset.y);
                if (rect.Contains(p))
                {
                    tooltip = content.tooltip;
                }
            }
        }

        public static void Box(Rect position, string text)
        {
            Record("Box", text, position, false);
        }

        /// <summary>
        /// The style argument is ignored here and in the other style overloads.
        /// </summary>
        public static void Box(Rect position, string text, GUIStyle style)
        {
            Record("Box", text, position, false);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("Label", text, position, false);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Label", content.text, position, false);
            Hover(position, content);
        }

        public static bool Button(Rect position, string text)
        {
            return TakeClick(Record("Button", text, position, true));
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return TakeClick(Record("Button", text, position, true));
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            GUIDrawn d = Record("Toggle", (value ? "[x] " : "[ ] ") + text, position, true);
            if (TakeClick(d))
            {
                changed = true;
                return !value;
            }
            return value;
        }

        /// <summary>
        /// A focused field takes the whole typed string of the frame at once, replacing its text,
        /// rather than being edited key by key as in Unity.
        /// </summary>
        public static string TextField(Rect position, string text)
        {
            GUIDrawn d = Record("TextField", text, position, true);
            if (TakeClick(d))
            {
                Input.s_focus = d.Rect;
            }
            if (Input.s_typed != null && Input.s_focus == d.Rect && enabled)
            {
                string typed = Input.s_typed;
                Input.s_typed = null;
                d.Text = typed;
                changed = true;
                return typed;
            }
            return text;
        }

        /// <summary>
        /// Only a click sets the value, from its position along the rect; there is no dragging.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            GUIDrawn d = Record("Slider", value.ToString("0.00", CultureInfo.InvariantCulture), position, true);
            if (TakeClick(d))
            {
                float t = Mathf.Clamp01((Input.s_click.Value.x - d.Rect.x) / d.Rect.width);
                value = leftValue + t * (rightValue - leftValue);
                d.Text = value.ToString("0.00", CultureInfo.InvariantCulture);
                changed = true;
            }
            return value;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("Texture", image == null ? "(none)" : image.name, position, false);
        }

        /// <summary>
        /// The scale mode here, and the texture coordinates below, are ignored, so the record
        /// always names the whole texture.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            DrawTexture(position, image);
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
            DrawTexture(position, image);
        }

        /// <summary>
        /// The scroll position returned is always the one passed in, and contents are offset but
        /// not clipped, unlike Unity, where user scrolling changes the position.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            Record("ScrollView", string.Empty, position, false);
            s_offsets.Push(s_offset);
            s_offset = new Vector2(s_offset.x + position.x - viewRect.x - scrollPosition.x, s_offset.y + position.y - viewRect.y - scrollPosition.y);
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            return BeginScrollView(position, scrollPosition, viewRect);
        }

        public static void EndScrollView()
        {
            s_offset = s_offsets.Count > 0 ? s_offsets.Pop() : Vector2.zero;
        }
    }

    public enum EventType
    {
        MouseDown = 0,
        Repaint = 7
    }

    public sealed class Event
    {
        public static Event current = new Event();
        public EventType type = EventType.Repaint;
    }

    public enum ScaleMode
    {
        ScaleAndCrop = 1,
        ScaleToFit = 2
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text)
        {
            this.text = text;
            tooltip = string.Empty;
        }

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public float fixedWidth;

        public static GUIStyle none
        {
            get { return new GUIStyle(); }
        }

        public static implicit operator GUIStyle(string name)
        {
            return GUI.skin.GetStyle(name);
        }

        // Plain text metrics: 8 units a character, 18 a line.
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? string.Empty).Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest * 8.0f + 8.0f, lines.Length * 18.0f);
        }

        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            minWidth = maxWidth = CalcSize(content).x;
        }
    }

    public class GUISkin : Object
    {
        private readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();

        public GUIStyle verticalScrollbar
        {
            get
            {
                GUIStyle style = GetStyle("verticalscrollbar");
                style.fixedWidth = 15.0f;
                return style;
            }
        }

        /// <summary>
        /// An unknown name makes and keeps a new blank style here, where Unity logs a warning and
        /// returns its error style.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!m_styles.TryGetValue(styleName, out GUIStyle style))
            {
                style = new GUIStyle();
                style.name = styleName;
                m_styles[styleName] = style;
            }
            return style;
        }
    }
}
