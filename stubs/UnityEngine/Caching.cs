// Part of the engine stand-in (plain Unity 4.x UnityEngine): the asset bundle cache (nothing is cached here).
namespace UnityEngine
{
    public sealed class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }
}
