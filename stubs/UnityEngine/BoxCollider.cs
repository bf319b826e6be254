// Part of the engine stand-in (plain Unity 4.x UnityEngine): a box collider keeps its center and size.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }
}
