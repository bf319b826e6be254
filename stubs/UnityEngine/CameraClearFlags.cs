// Part of the engine stand-in (plain Unity 4.x UnityEngine): what a camera clears before drawing (kept only).
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}
