// Part of the engine stand-in (plain Unity 4.x UnityEngine): an Animator remembers the state it was told to play.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal string m_StateName;
        internal int m_StateHash;
        internal float m_PlayTime = -1f;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        /// <summary>
        /// Layer and normalizedTime are ignored; the hash is string.GetHashCode, not Unity's
        /// Animator.StringToHash value.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_StateName = stateName;
            m_StateHash = stateName != null ? stateName.GetHashCode() : 0;
            m_PlayTime = Time.time;
        }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_StateName = null;
            m_StateHash = stateNameHash;
            m_PlayTime = Time.time;
        }
    }
}
