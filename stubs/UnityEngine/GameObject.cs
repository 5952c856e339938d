// Stand-in for Unity's GameObject (the engine is absent here): components, activation and its
// messages, Find, SendMessage. GetComponent adds a blank component where the scene would hold one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Resources.s_LoadingAsset > 0;
            // Every object gets a RectTransform here, so casts such as Graphic.rectTransform
            // always succeed, whereas Unity gives a plain Transform unless a RectTransform is
            // asked for.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!m_IsAsset) Scene.s_Roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                Transform p = m_Transform.m_Parent;
                return p == null ? !m_IsAsset : p.gameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Any string is kept as a tag here, whereas Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) PlayerLoop.Activate(this);
            else if (was && !now) PlayerLoop.Deactivate(this);
        }

        public Component AddComponent(Type type) { return AddComponentInternal(type, true); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponentInternal(Type type, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (fill) SerializedFields.FillNulls(c);
            if (activeInHierarchy) PlayerLoop.Awaken(c);
            return c;
        }

        // Unity finds the component the scene gave the object; where no scene says, a blank one is added.
        internal static bool CanAddBlank(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return CanAddBlank(type) && !m_Destroyed ? AddComponent(type) : null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (!includeInactive && !activeInHierarchy && !m_Transform.root.gameObject.m_IsAsset) return list.ToArray();
            Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.m_ActiveSelf) return;
            foreach (Component c in t.gameObject.m_Components) if (c is T x && !c.m_Destroyed) list.Add(x);
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, includeInactive, list);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Scene.s_Roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                GameObject hit = name.Contains("/") ? FindPath(root, parts) : FindName(root, name);
                if (hit != null) return hit;
            }
            return null;
        }
        static GameObject FindName(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform c in go.m_Transform.m_Children.ToArray())
            {
                GameObject hit = FindName(c.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }
        static GameObject FindPath(GameObject root, string[] parts)
        {
            if (root.name != parts[0]) return null;
            Transform t = root.m_Transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = t.FindExisting(parts[i]);
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                MethodInfo m = Messages.FindForArgument(c.GetType(), methodName, value);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { Messages.ConvertArgument(value, ps[0].ParameterType) };
                PlayerLoop.Invoke(mb, m, args);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
