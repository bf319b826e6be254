// Part of the engine stand-in (plain Unity 4.x UnityEngine): the phase of a touch.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
