// Part of the engine stand-in (plain Unity 4.x UnityEngine): a skinned mesh renderer (state only).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
