// Stand-in for the Unity engine (UnityEngine.Time): virtual time advanced by the headless frame loop.
// Each frame lasts 1/30 s of unscaled time; timeScale scales only the scaled clocks.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 30f;
        internal static double s_time, s_unscaledTime, s_levelLoadTime;
        internal static float s_deltaTime;
        static float s_timeScale = 1f;

        public static float timeScale { get => s_timeScale; set => s_timeScale = value < 0f ? 0f : value; }
        public static float deltaTime => s_deltaTime;
        public static float unscaledDeltaTime => FrameLength;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)s_time;
        public static float unscaledTime => (float)s_unscaledTime;
        /// <summary>
        /// Unlike Unity's wall-clock value, this follows the virtual unscaled clock and moves only
        /// when a frame advances.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaledTime;
        public static float timeSinceLevelLoad => (float)(s_time - s_levelLoadTime);
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_levelLoadTime = 0;
            s_deltaTime = 0f;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        internal static void Advance()
        {
            s_deltaTime = FrameLength * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += FrameLength;
            frameCount++;
        }
    }
}
