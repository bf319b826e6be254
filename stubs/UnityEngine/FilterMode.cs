// Part of the engine stand-in (plain Unity 4.x UnityEngine): texture filtering (kept, never used to draw).
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }
}
