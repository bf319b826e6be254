// Part of the engine stand-in (plain Unity 4.x UnityEngine): the look of a GUI style in one state.
namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }
}
