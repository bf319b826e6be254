// Part of the engine stand-in (plain Unity 4.x UnityEngine): the scene's render settings, kept only.
namespace UnityEngine
{
    public sealed class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
