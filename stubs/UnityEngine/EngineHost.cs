// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// EngineHost is not a Unity API: it is the host player's side of the stand-in. The host builds its start
// objects and calls Frame()/Run(); the engine keeps here the scene's objects, the behaviours, coroutines,
// Invoke timers and pending destroys, and runs each frame in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- what the host sets ----
        static string s_ResourcesRoot;
        static string s_DataDir;

        // The folder that holds the game's Resources (default: the Resources folder beside src, found by
        // walking up from the current directory and from the program's folder).
        public static string ResourcesRoot
        {
            get
            {
                if (s_ResourcesRoot == null)
                    s_ResourcesRoot = FindResources(Directory.GetCurrentDirectory()) ?? FindResources(AppContext.BaseDirectory)
                        ?? Path.Combine(Directory.GetCurrentDirectory(), "Resources");
                return s_ResourcesRoot;
            }
            set { s_ResourcesRoot = value; Resources.ResetIndex(); }
        }

        // Where PlayerPrefs are saved and Application.persistentDataPath points (default: a folder in the temp dir).
        public static string DataDir
        {
            get
            {
                if (s_DataDir == null) s_DataDir = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(s_DataDir);
                return s_DataDir;
            }
            set { s_DataDir = value; }
        }

        // Where Debug writes its lines.
        public static Action<string> Log = Console.WriteLine;

        // Set by Application.Quit.
        public static bool QuitRequested;

        static string FindResources(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "Resources");
                if (Directory.Exists(Path.Combine(p, "DB"))) return p;
            }
            return null;
        }

        // The objects at the top of the scene (prefabs handed out by Resources are not in the scene).
        public static IEnumerable<GameObject> RootObjects()
        {
            return Objects.FindAll(go => !go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null);
        }

        // A key press that Input reports during the next frame.
        public static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }
        static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();

        // Runs frames until that much simulated (unscaled) time has passed.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.FrameStep - 0.001));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        // One frame: time step, level-load notice, Start, FixedUpdate, Update, coroutines and Invoke timers,
        // LateUpdate, end-of-frame coroutines, end-of-frame Destroy.
        public static void Frame()
        {
            Input.keysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            Time.Advance();
            ProcessDestroys();
            if (s_LoadPending) DoLoadLevel();
            if (s_LevelLoaded)
            {
                s_LevelLoaded = false;
                Application.s_IsLoadingLevel = false;
                Time.s_LevelLoadTime = Time.time;
                object[] level = { Application.loadedLevel };
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
                        CallMessage(mb, "OnLevelWasLoaded", level);
                foreach (AsyncOperation op in s_LevelOps) op.m_IsDone = true;
                s_LevelOps.Clear();
            }
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                    if (!mb.m_Started && mb.IsRunning) { mb.m_Started = true; any = true; CallMessage(mb, "Start"); }
                if (!any) break;
            }
            CallAll("FixedUpdate");
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys();
            if (s_LoadPending) DoLoadLevel();
            Input.EndFrame();
        }

        // ---- the scene ----
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour.InvokeTimer> Invokes = new List<MonoBehaviour.InvokeTimer>();

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.m_Started && mb.IsRunning) CallMessage(mb, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToArray())
                if (co.Ready(endOfFrame)) co.Step();
            // A routine that waited for one that has just ended goes on in the same frame.
            for (int pass = 0; pass < 20; pass++)
            {
                bool any = false;
                foreach (Coroutine co in Coroutines.ToArray())
                    if (!co.m_Done && co.m_Wait is Coroutine && ((Coroutine)co.m_Wait).m_Done && co.Ready(false)) { co.Step(); any = true; }
                if (!any) break;
            }
            Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour.InvokeTimer inv in Invokes.ToArray())
            {
                if (!Invokes.Contains(inv)) continue;
                if (Object.IsNull(inv.owner)) { Invokes.Remove(inv); continue; }
                if (Time.time < inv.time) continue;
                if (inv.repeatRate > 0f) inv.time += inv.repeatRate; else Invokes.Remove(inv);
                CallMessage(inv.owner, inv.methodName);
            }
        }

        // ---- calling scripts by method name ----
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();

        // The method a message of that name (with that argument, or none) reaches, looked up through the base classes.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            (Type, string, Type) key = (type, name, value == null ? null : value.GetType());
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            MethodInfo noArgs = null, oneArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && noArgs == null) noArgs = m;
                    else if (ps.Length == 1 && oneArg == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) oneArg = m;
                }
                if (noArgs != null || oneArg != null) break;
            }
            found = value != null ? (oneArg ?? noArgs) : (noArgs ?? oneArg);
            s_Methods[key] = found;
            return found;
        }

        // Calls a script's message method if it has one; an exception is logged, as Unity does.
        internal static bool CallMessage(MonoBehaviour mb, string name, object[] args = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args != null && args.Length == 1 ? args[0] : null);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(m.IsStatic ? null : mb, m.GetParameters().Length == 0 ? null : (args ?? new object[1]));
                if (result is IEnumerator && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // SendMessage: every script of an active GameObject that has the method gets it.
        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                received |= CallMessage(mb, methodName, value == null ? null : new[] { value });
            }
            return received;
        }

        // ---- active state ----
        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, into);
        }

        internal static HashSet<MonoBehaviour> RunningBehaviours(GameObject go)
        {
            HashSet<MonoBehaviour> set = new HashSet<MonoBehaviour>();
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components)
                    if (c is MonoBehaviour && ((MonoBehaviour)c).IsRunning) set.Add((MonoBehaviour)c);
            return set;
        }

        // After a change of active state or parent: Awake for scripts that become active the first time,
        // OnEnable/OnDisable for those that start or stop running. Deactivation stops their coroutines.
        internal static void ActiveChanged(GameObject go, HashSet<MonoBehaviour> before)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
            {
                bool active = g.activeInHierarchy;
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (active && !mb.m_Awoken) mb.DoAwake();
                    else if (active && mb.IsRunning && !before.Contains(mb)) CallMessage(mb, "OnEnable");
                    else if (!active && before.Contains(mb))
                    {
                        CallMessage(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        // Awake (and OnEnable) for the scripts of a new copy that are active.
        internal static void Awaken(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject g in all)
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour) ((MonoBehaviour)c).DoAwake();
        }

        // ---- destroying ----
        struct PendingDestroy { public Object obj; public float time; }
        static readonly List<PendingDestroy> s_Pending = new List<PendingDestroy>();

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Pending.Add(new PendingDestroy { obj = obj, time = Time.time + t });
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10 && s_Pending.Count > 0; pass++)
            {
                List<PendingDestroy> due = s_Pending.FindAll(p => p.time <= Time.time);
                if (due.Count == 0) break;
                s_Pending.RemoveAll(p => p.time <= Time.time);
                foreach (PendingDestroy p in due) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (go == null && comp == null) { obj.m_Destroyed = true; return; }
            List<GameObject> all = new List<GameObject>();
            List<Component> comps = new List<Component>();
            HashSet<MonoBehaviour> running;
            if (go != null)
            {
                Collect(go, all);
                foreach (GameObject g in all) comps.AddRange(g.m_Components);
                running = RunningBehaviours(go);
            }
            else
            {
                comps.Add(comp);
                running = new HashSet<MonoBehaviour>();
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).IsRunning) running.Add((MonoBehaviour)comp);
            }
            foreach (Component c in comps)
                if (c is MonoBehaviour && running.Contains((MonoBehaviour)c)) CallMessage((MonoBehaviour)c, "OnDisable");
            foreach (Component c in comps)
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) CallMessage((MonoBehaviour)c, "OnDestroy");
            foreach (Component c in comps) c.m_Destroyed = true;
            if (go != null)
            {
                Transform parent = go.m_Transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.m_Transform);
                foreach (GameObject g in all) g.m_Destroyed = true;
                Objects.RemoveAll(g => g.m_Destroyed);
            }
            else comp.m_GameObject.m_Components.Remove(comp);
            Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (Coroutine co in Coroutines) if (co.m_Owner.m_Destroyed) co.m_Done = true;
            Invokes.RemoveAll(i => i.owner.m_Destroyed);
        }

        // ---- levels ----
        static bool s_LoadPending, s_LevelLoaded;
        static readonly List<AsyncOperation> s_LevelOps = new List<AsyncOperation>();

        // There are no scene files: at the end of the frame (or, outside a
        // frame, at the start of the next one) the objects of the old level (roots not kept by DontDestroyOnLoad)
        // are destroyed, and on the next frame every script gets OnLevelWasLoaded.
        internal static void LoadLevel(AsyncOperation op)
        {
            Application.s_IsLoadingLevel = true;
            s_LoadPending = true;
            if (op != null) s_LevelOps.Add(op);
        }

        static void DoLoadLevel()
        {
            s_LoadPending = false;
            foreach (GameObject root in RootObjects())
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            s_LevelLoaded = true;
        }

        // ---- types by name (AddComponent(string)) ----
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type FindType(string className)
        {
            Type found;
            if (s_Types.TryGetValue(className, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.FullName == className || t.Name == className) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                if (found != null) break;
            }
            if (found != null) s_Types[className] = found;
            return found;
        }

        // ---- placeholders (missing art) ----
        static readonly HashSet<Type> s_Filling = new HashSet<Type>();

        // A child of a placeholder object, made because code asked for it; it is a placeholder too.
        internal static GameObject MakePlaceholderChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name);
            child.m_Placeholder = true;
            child.m_Transform.SetParent(parent, false);
            return child;
        }

        // A script added to a placeholder object gets its editor-bound fields (public or [SerializeField]) of
        // type GameObject, Transform or a component (or arrays of them) filled with placeholder children named after the field.
        internal static void FillPlaceholderFields(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            if (!s_Filling.Add(type)) return;
            try
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type ft = f.FieldType;
                        if (!Object.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                        if (ft == typeof(Material) && Object.IsNull(f.GetValue(mb) as Object)) { f.SetValue(mb, new Material()); continue; }
                        // As Unity deserializes a prefab, a serialized array or list left without a value is empty, never null.
                        if (f.GetValue(mb) == null && ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (f.GetValue(mb) == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(ft));
                        if (ft.IsArray && f.GetValue(mb) is Array items)
                        {
                            // An array keeps the length its initializer gives; each empty element gets a child "NAME0", "NAME1", ...
                            Type et = ft.GetElementType();
                            if (et != typeof(GameObject) && !typeof(Component).IsAssignableFrom(et)) continue;
                            for (int i = 0; i < items.Length; i++)
                            {
                                if (!Object.IsNull(items.GetValue(i) as Object)) continue;
                                Transform element = mb.transform.Find(f.Name + i);
                                items.SetValue(et == typeof(GameObject) ? (object)element.gameObject : et == typeof(Transform) ? element : element.gameObject.GetComponent(et), i);
                            }
                            continue;
                        }
                        if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                        if (!Object.IsNull(f.GetValue(mb) as Object) || s_Filling.Contains(ft)) continue;
                        Transform child = mb.transform.Find(f.Name);
                        object value = ft == typeof(GameObject) ? (object)child.gameObject : ft == typeof(Transform) ? child : child.gameObject.GetComponent(ft);
                        f.SetValue(mb, value);
                    }
                }
            }
            finally { s_Filling.Remove(type); }
        }
    }
}
