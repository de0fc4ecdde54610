// Stand-in for the Unity 5 engine (UnityEngine): GameObject (components, activation and lifecycle, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_Scene = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_IsAsset;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, false) { foreach (Type t in components) AddComponent(t); }
        // An asset (bundle) object is not part of the scene: no lifecycle, not found, not unloaded with the scene.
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

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_IsAsset && !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            // Here and in AddComponent a destroyed object silently ignores the call, where Unity
            // throws MissingReferenceException.
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Propagate(this);
        }
        internal static void Propagate(GameObject root)
        {
            if (root.m_IsAsset) return;
            foreach (GameObject go in Collect(root.transform, true))
                if (!go.m_Destroyed)
                    foreach (Component c in go.m_Components.ToArray()) (c as MonoBehaviour)?.ApplyState();
        }
        internal static List<GameObject> Collect(Transform t, bool includeInactive, List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            if (!includeInactive && !t.gameObject.activeInHierarchy) return list;
            list.Add(t.gameObject);
            foreach (Transform c in t.m_Children.ToArray()) Collect(c, includeInactive, list);
            return list;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (m_Destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in rc.m_Types)
                    if (req != type && req != typeof(Transform) && GetComponent(req) == null) AddComponent(req);
            if (type == typeof(Transform) || (type == typeof(RectTransform) && m_Transform is RectTransform)) return m_Transform;
            if (type == typeof(RectTransform)) return ReplaceTransform();
            var c = (Component)Serial.Create(type);
            AttachRaw(c);
            if (c is MonoBehaviour && activeInHierarchy) ((MonoBehaviour)c).ApplyState();
            return c;
        }
        // Adding a RectTransform replaces the Transform, as in Unity.
        RectTransform ReplaceTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform { m_GameObject = this, m_Parent = old.m_Parent };
            rt.CopyLocal(old);
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in rt.m_Children) ch.m_Parent = rt;
            m_Components[m_Components.IndexOf(old)] = rt;
            old.m_Destroyed = true;
            return (RectTransform)(m_Transform = rt);
        }

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect(transform, includeInactive).SelectMany(g => g.m_Components.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.m_Components) if (c is T r) return r;
            return default(T);
        }

        // Calls the method by name on every component that has it, even private, like Unity.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) received |= Messages.SendWithArg(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // An active object by name, or by path "a/b" ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in s_Scene.ToArray())
            {
                if (go.name != parts[0] || (name[0] == '/' && go.transform.m_Parent != null) || !go.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // OnDisable on the whole hierarchy, then OnDestroy, then gone.
        internal void DestroyHierarchy()
        {
            if (m_Destroyed) return;
            List<GameObject> list = Collect(transform, true);
            foreach (GameObject g in list) foreach (Component c in g.m_Components.ToArray()) (c as MonoBehaviour)?.SendDisable();
            foreach (GameObject g in list) foreach (Component c in g.m_Components.ToArray()) (c as MonoBehaviour)?.SendDestroy();
            foreach (GameObject g in list)
            {
                foreach (Component c in g.m_Components) c.MarkDestroyed();
                g.m_Destroyed = true;
                s_Scene.Remove(g);
            }
            transform.m_Parent?.m_Children.Remove(transform);
        }
    }
}
