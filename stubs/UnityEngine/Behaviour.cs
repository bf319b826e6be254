// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// Behaviour: a component that can be enabled or disabled (MonoBehaviour gets OnEnable/OnDisable).
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                MonoBehaviour mb = this as MonoBehaviour;
                bool wasRunning = mb != null && mb.IsRunning;
                m_Enabled = value;
                if (mb != null) mb.UpdateRunning(wasRunning);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }
}
