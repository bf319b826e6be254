// Part of the engine stand-in (plain Unity 4.x UnityEngine): a capsule collider keeps its shape values.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
    }
}
