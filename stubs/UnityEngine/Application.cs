// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// Application: levels (no scene files: see EngineHost.LoadLevel), a fixed desktop platform, data paths under
// EngineHost.DataDir; Quit and OpenURL only log (the host sees EngineHost.QuitRequested).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static readonly List<string> s_Levels = new List<string> { "" };
        static string s_LoadedLevelName = "";
        internal static bool s_IsLoadingLevel;

        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath { get { return EngineHost.DataDir.Replace('\\', '/'); } }
        public static string dataPath { get { return Path.Combine(EngineHost.DataDir, "Data").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        /// <summary>
        /// Indices follow the order levels were first loaded (the unnamed start level is 0), not
        /// Unity's build list.
        /// </summary>
        public static int loadedLevel { get { return s_Levels.IndexOf(s_LoadedLevelName); } }
        public static bool isLoadingLevel { get { return s_IsLoadingLevel; } }

        public static void LoadLevel(string name) { SetLevel(name); EngineHost.LoadLevel(null); }
        /// <summary>
        /// An unknown index still loads a level named by its digits, where Unity reports the scene
        /// missing.
        /// </summary>
        public static void LoadLevel(int index) { LoadLevel(index < s_Levels.Count ? s_Levels[index] : index.ToString()); }
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            SetLevel(levelName);
            EngineHost.LoadLevel(op);
            return op;
        }

        static void SetLevel(string name)
        {
            Debug.Log("LoadLevel " + name);
            if (!s_Levels.Contains(name)) s_Levels.Add(name);
            s_LoadedLevelName = name;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
