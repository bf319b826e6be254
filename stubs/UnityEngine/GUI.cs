// Part of the engine stand-in (plain Unity 4.x UnityEngine): immediate-mode GUI draws nothing; a button is never pressed.
namespace UnityEngine
{
    public class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
    }
}
