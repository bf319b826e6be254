// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// GameObject: name, active state, layer, tag, components, lookups, messages by method name.
// A GameObject that comes from a placeholder prefab (missing art, see Resources) is marked m_Placeholder:
// it makes the child that Find asks for and the component that GetComponent asks for.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_Layer;
        internal string m_Tag = "Untagged";
        internal bool m_Placeholder;
        internal bool m_IsAsset;              // a prefab that Resources handed out: not in the scene
        internal bool m_DontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { EngineHost.Objects.Add(this); }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        // Used by Instantiate and Resources: the caller registers the object.
        internal GameObject(string name, bool unused)
        {
            m_Name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        /// <summary>
        /// Any string is stored as the tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        // ---- active state ----
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }
        // Active for lookups: like activeInHierarchy, but a prefab asset counts as active.
        internal bool activeForLookup
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeForLookup;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            HashSet<MonoBehaviour> before = EngineHost.RunningBehaviours(this);
            m_ActiveSelf = value;
            EngineHost.ActiveChanged(this, before);
        }

        // ---- quick component properties ----
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type type = EngineHost.FindType(className);
            if (type == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
            return AddComponent(type);
        }

        // Like Unity, a component whose class has no parameterless constructor (e.g. LoadRes) is still
        // made: its own constructors do not run, the engine's base classes are set up.
        internal static Component NewComponent(Type componentType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (componentType.GetConstructor(flags, null, Type.EmptyTypes, null) != null)
                return (Component)Activator.CreateInstance(componentType, true);
            Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(componentType);
            for (Type t = componentType.BaseType; t != null; t = t.BaseType)
            {
                ConstructorInfo baseCtor = t.GetConstructor(flags, null, Type.EmptyTypes, null);
                if (baseCtor != null) { baseCtor.Invoke(c, null); break; }
            }
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType.IsAbstract || componentType.IsInterface || !typeof(Component).IsAssignableFrom(componentType)) return null;
            if (componentType == typeof(Transform)) return m_Transform;
            Component c = NewComponent(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (m_Placeholder) EngineHost.FillPlaceholderFields(mb);
                if (activeInHierarchy) mb.DoAwake();
            }
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return m_Placeholder ? AddComponent(type) : null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type && !c.m_Destroyed) return c;
            if (!m_Placeholder) return null;
            Type t = EngineHost.FindType(type);
            return t != null ? AddComponent(t) : null;
        }

        public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type type)
        {
            Component found = FindInChildren(type);
            if (found == null && m_Placeholder) return AddComponent(type);
            return found;
        }
        Component FindInChildren(Type type)
        {
            if (!activeForLookup) return null;
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                Component found = child.m_GameObject.FindInChildren(type);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeForLookup) return;
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) result.Add(c);
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectInChildren(type, includeInactive, result);
        }

        /// <summary>
        /// This stub skips only destroyed components and returns components on inactive objects
        /// too, unlike Unity, which returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = (T)t.m_GameObject.m_Components.Find(x => x is T && !x.m_Destroyed);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                received |= EngineHost.Send(t.m_GameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object value)
        {
            bool received = EngineHost.Send(this, methodName, value);
            foreach (Transform child in m_Transform.m_Children.ToArray())
                received |= child.m_GameObject.Broadcast(methodName, value);
            return received;
        }

        // ---- finding objects in the scene ----
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            int first = rooted ? 1 : 0;
            foreach (GameObject go in EngineHost.Objects.ToArray())
            {
                if (IsNull(go) || !go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= first; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.m_Name != parts[i]) break;
                }
                if (i < first && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, so FindGameObjectWithTag gives
        /// null, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.Objects.FindAll(go => !IsNull(go) && go.m_Tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
