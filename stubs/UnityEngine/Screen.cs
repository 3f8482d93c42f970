// Stand-in for the Unity engine: the screen. It is always 800x450 at 160 dpi; a wish for another
// resolution is only recorded.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        private static readonly Resolution[] s_resolutions =
        {
            new Resolution { width = 800, height = 450 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static int width { get { return 800; } }
        public static int height { get { return 450; } }
        public static float dpi { get { return 160f; } }
        public static Resolution[] resolutions { get { return (Resolution[])s_resolutions.Clone(); } }

        // The last resolution asked for through SetResolution (0x0 before any).
        public static Resolution RequestedResolution { get; private set; }
        public static bool RequestedFullScreen { get; private set; }

        public static void SetResolution(int pWidth, int pHeight, bool pFullscreen)
        {
            RequestedResolution = new Resolution { width = pWidth, height = pHeight };
            RequestedFullScreen = pFullscreen;
        }
    }
}
