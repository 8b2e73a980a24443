// Stand-in for the Unity engine: Time (fixed step a frame) and Screen (fixed 1366 x 768).
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)EngineLoop.s_Time; } }
        public static float deltaTime { get { return EngineLoop.s_InStep ? EngineLoop.s_FrameDeltaTime : EngineLoop.FrameTime * EngineLoop.s_TimeScale; } }
        public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
        public static float unscaledTime { get { return (float)EngineLoop.s_UnscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)EngineLoop.s_UnscaledTime; } }

        public static float timeScale
        {
            get { return EngineLoop.s_TimeScale; }
            set { EngineLoop.s_TimeScale = Mathf.Clamp(value, 0f, 100f); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub; Unity reports the current screen or window size in pixels.
        /// </summary>
        public static int width { get { return 1366; } }
        public static int height { get { return 768; } }
    }
}
