// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// UnityEngine.Object: names, ids, Destroy (end of frame), Instantiate (deep copy), and the "destroyed is null" comparison.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextId;
        /// <summary>
        /// In this stub ids are positive and count up from 1 in creation order, with clones taking
        /// the next number. Unity assigns its own ids, and objects made at run time get negative
        /// ones.
        /// </summary>
        internal int m_InstanceID = ++s_NextId;
        internal bool m_Destroyed;
        internal string m_Name = "";

        public Object() { }

        public string name
        {
            get { Component c = this as Component; return c != null ? (c.m_GameObject != null ? c.m_GameObject.m_Name : "") : m_Name; }
            set { Component c = this as Component; if (c != null) { if (c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }
        public override int GetHashCode() { return m_InstanceID; }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// This stub ignores allowDestroyingAssets and destroys any object at once. Unity refuses
        /// to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).m_GameObject;
            if (go != null) go.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineHost.Objects.ToArray())
            {
                if (IsNull(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // MemberwiseClone copies fields shallowly, so reference fields are shared with the
                // original. For example, a cloned Material shares its property table, and SetColor
                // on the copy also changes the source. Unity's Instantiate gives such an object an
                // independent copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = ++s_NextId;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            if (go == null) go = comp.m_GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(go, null, map);
            root.m_Name = go.m_Name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            EngineHost.Awaken(root);
            return comp != null ? map[comp] : root;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.m_Name, false);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Layer = src.m_Layer;
            dst.m_Tag = src.m_Tag;
            dst.m_Placeholder = src.m_Placeholder;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            EngineHost.Objects.Add(dst);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = GameObject.NewComponent(c.GetType());
                n.m_GameObject = dst;
                dst.m_Components.Add(n);
                map[c] = n;
            }
            Transform st = src.transform, dt = dst.transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
            foreach (Transform child in st.m_Children.ToArray())
                CopyHierarchy(child.gameObject, dt, map);
            return dst;
        }

        // Unity copies the serialized fields (public or [SerializeField]) of scripts; the engine's own
        // components (declared in this assembly) keep all their state (private fields as they are).
        // Object references in copied fields that point into the copied hierarchy are pointed at the copy.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !IsSerialized(f)) continue;
                    object value = f.GetValue(src);
                    if (engine) f.SetValue(dst, f.IsPublic ? RemapShallow(value, map) : value);
                    else if (IsSerializableType(f.FieldType)) f.SetValue(dst, CopyValue(value, map, 0));
                }
            }
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsSerializable;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object RemapShallow(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped)) return mapped;
            return value;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Here a null field stays null in the clone. Unity's serializer cannot keep null in a
            // field of a plain serializable class and gives the clone a fresh default instance
            // instead.
            if (value == null) return null;
            if (value is Object) return RemapShallow(value, map);
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (depth > 7) return null;
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (value is IList && t.IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value) l.Add(CopyValue(e, map, depth + 1));
                return l;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            object copy = t.IsValueType ? value : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && IsSerializableType(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            return copy;
        }
    }
}
