// Part of the stand-in for Unity's scripting API: the screen, a fixed 1920x1080 display; nothing is drawn.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
