// Part of the engine stand-in (plain Unity 4.x UnityEngine): how Animation.Play/CrossFade treat other clips, and how queued clips start.
namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }
}
