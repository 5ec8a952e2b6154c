// Stand-in for Unity's scripting API: Time. One frame is 1/60 s of game time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 1f / 60f;
        static float s_deltaTime;
        static float s_levelLoadTime;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3f;

        public static float deltaTime { get { return PlayerLoop.InFixedUpdate ? fixedDeltaTime : s_deltaTime; } }
        /// <summary>
        /// Unlike Unity, this is not smoothed: it is the last frame's scaled deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
        public static float fixedTime { get { return time; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameLength;
            s_deltaTime = FrameLength * timeScale;
            time += s_deltaTime;
            unscaledTime += FrameLength;
            // Advances by 1/60 s a frame, not by wall-clock time as in Unity.
            realtimeSinceStartup += FrameLength;
        }

        internal static void LevelLoaded() { s_levelLoadTime = time; }

        internal static void Reset()
        {
            frameCount = 0; time = 0f; unscaledTime = 0f; s_deltaTime = 0f; unscaledDeltaTime = 0f;
            s_levelLoadTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
