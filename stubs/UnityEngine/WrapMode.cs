// Part of the engine stand-in (plain Unity 4.x UnityEngine): how an animation or curve wraps at its end.
namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }
}
