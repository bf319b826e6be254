// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// Debug: writes to EngineHost.Log (the console by default), each line prefixed with its kind.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Log("Log: " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Log("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { EngineHost.Log("Exception: " + exception); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
