// Part of the engine stand-in (plain Unity 4.x UnityEngine): the coordinate space of a move or rotation.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
