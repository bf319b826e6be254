// Part of the engine stand-in (plain Unity 4.x UnityEngine): a GUI style keeps its settings.
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
}
