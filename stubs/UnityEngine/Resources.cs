// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// Resources: a file under EngineHost.ResourcesRoot (Resources) with the path plus .xml/.txt/.bytes
// comes back as a TextAsset. Everything else (prefabs, atlases, fonts, textures, sounds) is missing art: a blank
// placeholder of the asked type; a GameObject placeholder is marked so that it makes the children and
// components that code asks of it (see GameObject). Like Unity, the same path gives the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes" };
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static Dictionary<string, string> s_Index;

        internal static void ResetIndex() { s_Index = null; s_Loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path);
            bool text = file != null && type.IsAssignableFrom(typeof(TextAsset));
            // DB/ holds the tables (all here) and no prefabs: an untyped load there that finds no file
            // asks for missing art of a type the stand-in cannot know (the map textures); it gives null,
            // as Unity does for an asset that is not there, not a GameObject placeholder.
            if (file == null && type == typeof(Object) && path.StartsWith("DB/")) return null;
            if (!text && type == typeof(Object)) type = typeof(GameObject);
            string key = path + "|" + (text ? "text" : type.FullName);
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && !Object.IsNull(asset)) return asset;
            asset = text ? new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)) : Placeholder(path, type);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }

        static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name, false);
                go.m_Placeholder = true;
                go.m_IsAsset = true;
                EngineHost.Objects.Add(go);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            if (type == typeof(TextAsset) || type.IsAbstract
                || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.m_Name = name;
            return o;
        }

        // The file for a Resources path; Unity's paths are not case-sensitive.
        static string FindFile(string path)
        {
            string root = EngineHost.ResourcesRoot;
            foreach (string ext in s_TextExtensions)
            {
                string f = Path.Combine(root, path + ext);
                if (File.Exists(f)) return f;
            }
            if (s_Index == null)
            {
                s_Index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(root))
                    foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                        if (Array.IndexOf(s_TextExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                        {
                            string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                            s_Index[rel.Substring(0, rel.Length - Path.GetExtension(f).Length)] = f;
                        }
            }
            string found;
            return s_Index.TryGetValue(path.Replace('\\', '/'), out found) ? found : null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineHost.Objects.ToArray())
            {
                if (go.m_Destroyed) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            foreach (Object o in s_Loaded.Values)
                if (!Object.IsNull(o) && !(o is GameObject) && !(o is Component) && type.IsInstanceOfType(o)) result.Add(o);
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
