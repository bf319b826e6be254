// Part of the engine stand-in (plain Unity 4.x UnityEngine): an audio source keeps what it was told to play; no sound
// is made. A clip counts as playing for its length of simulated time, or until stopped when it loops.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        bool m_Playing;
        float m_StartTime;
        float m_PausedAt = -1f;

        public float time
        {
            get
            {
                if (m_PausedAt >= 0f) return m_PausedAt;
                if (!m_Playing) return 0f;
                float t = (Time.time - m_StartTime) * pitch;
                float len = clip != null ? clip.length : 0f;
                return loop && len > 0f ? t % len : t;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                if (!loop && (Time.time - m_StartTime) * pitch >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            float from = m_PausedAt >= 0f ? m_PausedAt : 0f;
            m_Playing = true;
            m_PausedAt = -1f;
            m_StartTime = Time.time - (pitch != 0f ? from / pitch : 0f);
        }

        public void Stop() { m_Playing = false; m_PausedAt = -1f; }

        public void Pause()
        {
            if (!isPlaying) return;
            m_PausedAt = time;
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
