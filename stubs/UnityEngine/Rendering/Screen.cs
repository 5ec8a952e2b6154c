// Stand-in for Unity's scripting API: Screen, a 1280x720 window on a display with a few resolutions.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        /// <summary>The display's resolutions, smallest first as Unity lists them; the largest, the game's default, is the window's.</summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[] { new Resolution { width = 854, height = 480, refreshRate = 60 }, new Resolution { width = 1024, height = 576, refreshRate = 60 },
                    new Resolution { width = 1280, height = 720, refreshRate = 60 } };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

    }
}
