// Stand-in for the Unity 5 engine (UnityEngine): Component, Behaviour, MonoBehaviour (lifecycle messages, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            var mb = this as MonoBehaviour;
            if (mb != null) { MonoBehaviour.s_All.Remove(mb); mb.StopAllCoroutines(); }
            if (this is Camera) Camera.s_All.Remove((Camera)this);
        }
        internal void DestroyComponent()
        {
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
            var mb = this as MonoBehaviour;
            if (mb != null) { mb.SendDisable(); mb.SendDestroy(); }
            if (m_Destroyed) return;
            m_GameObject.m_Components.Remove(this);
            MarkDestroyed();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour && !m_Destroyed) ((MonoBehaviour)this).ApplyState();
            }
        }
        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();
        internal bool m_Awoken, m_OnEnabled, m_Started, m_DestroySent;

        // Awake the first time the object is active; OnEnable/OnDisable on every change of (active && enabled);
        // an inactive object stops the coroutines (disabling the behaviour alone does not).
        internal void ApplyState()
        {
            if (m_Destroyed) return;
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Messages.Send(this, "Awake");
                if (m_Destroyed) return;
                active = m_GameObject.activeInHierarchy;
            }
            bool should = active && m_Enabled;
            if (should && !m_OnEnabled) { m_OnEnabled = true; Messages.Send(this, "OnEnable"); }
            else if (!should && m_OnEnabled) { m_OnEnabled = false; Messages.Send(this, "OnDisable"); }
            if (!m_GameObject.activeInHierarchy) StopAllCoroutines();
        }
        internal void SendDisable() { if (m_OnEnabled) { m_OnEnabled = false; Messages.Send(this, "OnDisable"); } }
        internal void SendDestroy()
        {
            StopAllCoroutines();
            if (m_Awoken && !m_DestroySent) { m_DestroySent = true; Messages.Send(this, "OnDestroy"); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopCoroutine(routine); }
        public void StopAllCoroutines() { foreach (Coroutine c in EngineHost.s_Coroutines.Where(c => c.m_Owner == this).ToArray()) EngineHost.StopCoroutine(c); }
    }

    // Messages are found by name (private too) and cached per type, as Unity does; exceptions are logged, not thrown.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> s_Cache = new Dictionary<(Type, string, int, Type), MethodInfo>();

        static MethodInfo Find(Type type, string name, int argCount, Type argType = null)
        {
            var key = (type, name, argCount, argType);
            if (s_Cache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi =>
                    mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argCount
                    && (argType == null || mi.GetParameters()[0].ParameterType.IsAssignableFrom(argType)));
            return s_Cache[key] = m;
        }

        internal static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m != null) Call(target, m, null);
        }

        // SendMessage: a method taking the value, or one taking nothing.
        internal static bool SendWithArg(Object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, 1, arg?.GetType());
            if (m != null && arg == null && m.GetParameters()[0].ParameterType.IsValueType) m = null;
            object[] args = m != null ? new[] { arg } : null;
            if (m == null) m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            Call(target, m, args);
            return true;
        }

        static void Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and OnEnable included; Unity runs Start this way but does not accept Awake or
                // OnEnable as coroutines.
                if (m.Invoke(target, args) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
    }
}
