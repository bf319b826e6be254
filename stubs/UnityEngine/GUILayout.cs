// Part of the engine stand-in (plain Unity 4.x UnityEngine): automatic-layout GUI draws nothing; a button is never pressed.
namespace UnityEngine
{
    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
    }

    public sealed class GUILayoutOption
    {
    }
}
