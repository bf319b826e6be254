// Part of the engine stand-in (plain Unity 4.x UnityEngine): a mesh renderer (state only).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
