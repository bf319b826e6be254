// Part of the engine stand-in (plain Unity 4.x UnityEngine): a legacy particle emitter keeps whether it emits.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public bool enabled = true;

        public void ClearParticles() { }
    }
}
