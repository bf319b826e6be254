// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// Time: simulated; each frame (EngineHost.Frame) advances it by a fixed step of 1/30 s, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 30f;

        static float s_Time, s_Realtime, s_DeltaTime = FrameStep;
        static int s_FrameCount;
        internal static float s_LevelLoadTime;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static int frameCount { get { return s_FrameCount; } }

        internal static void Advance()
        {
            s_FrameCount++;
            s_Realtime += FrameStep;
            s_DeltaTime = FrameStep * timeScale;
            s_Time += s_DeltaTime;
        }
    }
}
