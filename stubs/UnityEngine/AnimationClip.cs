// Part of the engine stand-in (plain Unity 4.x UnityEngine): an animation clip is a name, a length and a wrap mode
// (no curves are sampled; a clip of unknown length lasts 1 s).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode = WrapMode.Default;
    }
}
