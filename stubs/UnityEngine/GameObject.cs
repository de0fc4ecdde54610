// Stand-in for the Unity 5 engine (UnityEngine): GameObject (components, activation and lifecycle, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_Scene = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_IsAsset, m_DontDestroyOnLoad;
        public int layer;
        public bool isStatic;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            m_IsAsset = asset;
            AttachRaw(rect ? new RectTransform() : new Transform());
            if (!asset) s_Scene.Add(this);
        }

        internal void AttachRaw(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform) m_Transform = (Transform)c;
            m_Components.Add(c);
            if (c is MonoBehaviour) MonoBehaviour.s_All.Add((MonoBehaviour)c);
            if (c is Camera) Camera.s_All.Add((Camera)c);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string t) { return m_Tag == t; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Propagate(this);
        }

        internal static void Propagate(GameObject root)
        {
            if (root.m_IsAsset) return;
            var list = new List<GameObject>();
            Collect(root.transform, list, true);
            foreach (GameObject go in list)
                if (!go.m_Destroyed)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is MonoBehaviour) ((MonoBehaviour)c).ApplyState();
        }
        internal static void Collect(Transform t, List<GameObject> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.m_Children.ToArray()) Collect(c, list, includeInactive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (m_Destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (type == typeof(Transform)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && req != type && GetComponent(req) == null && !(req == typeof(Transform))) AddComponent(req);
            if (type == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return m_Transform;
                return ReplaceTransform();
            }
            var c = (Component)Serial.Create(type);
            AttachRaw(c);
            if (c is MonoBehaviour && activeInHierarchy) ((MonoBehaviour)c).ApplyState();
            return c;
        }
        RectTransform ReplaceTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in rt.m_Children) ch.m_Parent = rt;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type); }
        public Component[] GetComponents(Type type) { return m_Components.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(m_Components.OfType<T>()); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<GameObject>();
            Collect(transform, list, includeInactive);
            return list.SelectMany(g => g.m_Components.Where(type.IsInstanceOfType)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var r = new List<Component>();
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.m_Components.Where(type.IsInstanceOfType));
            return r.ToArray();
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInParent(Type type) { return GetComponentsInParent(type, false).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) received |= Messages.SendWithArg(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var list = new List<GameObject>(); Collect(transform, list, false);
            bool received = false;
            foreach (GameObject g in list)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) received |= Messages.SendWithArg(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in s_Scene.ToArray())
            {
                if (go.name != parts[0] || (rooted && go.transform.m_Parent != null) || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return s_Scene.Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray(); }

        internal void DestroyHierarchy()
        {
            if (m_Destroyed) return;
            var list = new List<GameObject>();
            Collect(transform, list, true);
            foreach (GameObject g in list)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour) ((MonoBehaviour)c).SendDisable();
            foreach (GameObject g in list)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour) ((MonoBehaviour)c).SendDestroy();
            foreach (GameObject g in list)
            {
                foreach (Component c in g.m_Components) c.MarkDestroyed();
                g.m_Destroyed = true;
                s_Scene.Remove(g);
            }
            Transform p = transform.m_Parent;
            if (p != null) p.m_Children.Remove(transform);
        }
    }
}
