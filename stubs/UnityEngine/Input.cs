// Part of the engine stand-in (plain Unity 4.x UnityEngine): input state. Key presses come from the host for one
// frame (EngineHost fills keysDown); there is no mouse or touch screen, so buttons stay up and touches are none.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        // Keys pressed during this frame; EngineHost fills it and EndFrame clears it.
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        internal static void EndFrame() { keysDown.Clear(); }

        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition = Vector3.zero;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyDown(string name) { return keysDown.Contains(KeyFromName(name)); }
        // A host key press is a tap: down and up in the same frame.
        public static bool GetKeyUp(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(string name) { return keysDown.Contains(KeyFromName(name)); }
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKey(string name) { return keysDown.Contains(KeyFromName(name)); }
        public static bool anyKeyDown { get { return keysDown.Count > 0; } }
        public static bool anyKey { get { return keysDown.Count > 0; } }

        // Unity's key names: "a", "space", "escape", "up", "left shift" ...
        static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "delete": return KeyCode.Delete;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (name != null && name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return (KeyCode)name[0];
            if (name != null && name.Length == 1 && name[0] >= '0' && name[0] <= '9') return (KeyCode)name[0];
            throw new System.ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }

        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new System.IndexOutOfRangeException("Index out of bounds."); }
    }
}
