// Part of the engine stand-in (plain Unity 4.x UnityEngine): a fixed 960x640 landscape screen.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width = 960;
        public static int height = 640;
        public static float dpi = 160f;
        public static int sleepTimeout = -2;
    }
}
