// Stand-in for the Unity engine: the screen. It is always 800x450 at 160 dpi; a wish for another
// resolution is ignored.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 450; } }
        public static float dpi { get { return 160f; } }
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = 800, height = 450 } }; } }

        public static void SetResolution(int pWidth, int pHeight, bool pFullscreen)
        {
        }
    }
}
