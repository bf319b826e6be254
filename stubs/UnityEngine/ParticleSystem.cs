// Part of the engine stand-in (plain Unity 4.x UnityEngine): a particle system keeps whether it plays; no particles.
namespace UnityEngine
{
    /// <summary>
    /// Keeps only a playing flag and emits no particles, unlike Unity; without loop, isPlaying
    /// turns false once duration has passed at playbackSpeed.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public float playbackSpeed = 1f;
        public float startSize = 1f;
        public float emissionRate = 10f;
        public bool playOnAwake = true;

        bool m_Playing;
        float m_StartTime;

        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && (Time.time - m_StartTime) * playbackSpeed >= duration) m_Playing = false;
                return m_Playing;
            }
        }
        public bool isStopped { get { return !isPlaying; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_StartTime = Time.time;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
        }
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }
}
