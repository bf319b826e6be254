// Part of the engine stand-in (plain Unity 4.x UnityEngine): the play state of one clip in an Animation, on simulated time.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal Animation m_Animation;
        internal float m_StartTime;     // Time.time at which the time below was set (or the queued start)
        internal float m_TimeAtStart;
        internal float m_Speed = 1f;

        public AnimationClip clip;
        public string name;
        public bool enabled;
        public float weight;
        public int layer;
        public WrapMode wrapMode;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            m_Animation = animation;
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : animation.wrapMode;
        }

        public float length { get { return clip.length; } }

        // Raw play time: how far the clip has run since it was started (negative while queued).
        internal float RawTime { get { return enabled ? m_TimeAtStart + (Time.time - m_StartTime) * m_Speed : m_TimeAtStart; } }

        internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

        // A clip that does not loop stops (and rewinds) once it has run its length.
        internal bool Finished { get { return !Loops && (m_Speed >= 0f ? RawTime >= length : RawTime <= 0f); } }

        internal void Restart(float delay)
        {
            enabled = true;
            weight = 1f;
            m_TimeAtStart = m_Speed >= 0f ? 0f : length;
            m_StartTime = Time.time + delay;
        }

        internal void Halt()
        {
            enabled = false;
            m_TimeAtStart = 0f;
        }

        public float time
        {
            get { float t = RawTime; return t < 0f ? 0f : t; }
            set { m_TimeAtStart = value; m_StartTime = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_TimeAtStart = RawTime; m_StartTime = Time.time; m_Speed = value; }
        }
    }
}
