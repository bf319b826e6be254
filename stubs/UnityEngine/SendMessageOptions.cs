// Part of the engine stand-in (plain Unity 4.x UnityEngine): whether SendMessage needs a receiver.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
