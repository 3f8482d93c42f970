// Stand-in for the Unity engine: lights, render and quality settings. They keep what is set.
namespace UnityEngine
{
    /// <summary>
    /// The quality level starts at 3 here whatever the project's settings hold, where Unity starts
    /// from the level the project configures.
    /// </summary>
    public enum LightShadows
    {
        None = 0
    }

    public enum FogMode
    {
        Linear = 1,
        ExponentialSquared = 3
    }

    public class Light : Behaviour
    {
        public LightShadows shadows { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class QualitySettings
    {
        private static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int s_level = 3;

        public static string[] names { get { return (string[])s_names.Clone(); } }
        public static int antiAliasing { get; set; }

        public static int GetQualityLevel()
        {
            return s_level;
        }

        public static void SetQualityLevel(int pIndex)
        {
            s_level = pIndex < 0 ? 0 : (pIndex >= s_names.Length ? s_names.Length - 1 : pIndex);
        }
    }
}
