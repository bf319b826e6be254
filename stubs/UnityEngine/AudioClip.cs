// Part of the engine stand-in (plain Unity 4.x UnityEngine): a sound is only a name and a length (1 s when unknown).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }
}
