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
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return gameObject.GetComponentsInChildren(t, includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }

        internal virtual void MarkDestroyed()
        {
            m_Destroyed = true;
            if (this is MonoBehaviour) { MonoBehaviour.s_All.Remove((MonoBehaviour)this); ((MonoBehaviour)this).StopAllCoroutines(); }
            if (this is Camera) Camera.s_All.Remove((Camera)this);
        }
        internal void DestroyComponent()
        {
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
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
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour && !m_Destroyed) ((MonoBehaviour)this).ApplyState();
            }
        }
        public bool isActiveAndEnabled { get { return !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();
        internal bool m_Awoken, m_OnEnabled, m_Started, m_DestroySent;
        public bool useGUILayout = true;

        internal void ApplyState()
        {
            if (m_Destroyed || m_GameObject == null) return;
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
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineHost.s_Coroutines.Where(c => c.m_Owner == this && c.m_Routine == routine).ToArray()) EngineHost.StopCoroutine(c);
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.s_Coroutines.Where(c => c.m_Owner == this).ToArray()) EngineHost.StopCoroutine(c);
        }
        readonly List<Coroutine> m_Invokes = new List<Coroutine>();
        public void Invoke(string methodName, float time) { m_Invokes.Add(StartCoroutine(InvokeLater(methodName, time, -1f))); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { m_Invokes.Add(StartCoroutine(InvokeLater(methodName, time, repeatRate))); }
        public void CancelInvoke() { foreach (Coroutine c in m_Invokes) StopCoroutine(c); m_Invokes.Clear(); }
        IEnumerator InvokeLater(string methodName, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            do { Messages.SendWithArg(this, methodName, null); if (repeat >= 0f) yield return new WaitForSeconds(repeat); } while (repeat >= 0f);
        }
        public static void print(object message) { Debug.Log(message); }
    }

    // Lifecycle and SendMessage calls by name, found by reflection (private too), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> s_Cache = new Dictionary<(Type, string, int, Type), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount, Type argType = null)
        {
            var key = (type, name, argCount, argType);
            MethodInfo m;
            if (s_Cache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length != argCount) continue;
                    if (argCount == 1 && argType != null && !ps[0].ParameterType.IsAssignableFrom(argType)) continue;
                    m = mi; break;
                }
            s_Cache[key] = m;
            return m;
        }

        internal static bool Has(Object target, string name) { return Find(target.GetType(), name, 0) != null; }

        internal static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m != null) Call(target, m, null);
        }

        internal static bool SendWithArg(Object target, string name, object arg)
        {
            MethodInfo m = null;
            if (arg != null) m = Find(target.GetType(), name, 1, arg.GetType());
            else { m = Find(target.GetType(), name, 1); if (m != null && m.GetParameters()[0].ParameterType.IsValueType) m = null; }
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
                object r = m.Invoke(target, args);
                var e = r as IEnumerator;
                var mb = target as MonoBehaviour;
                if (e != null && mb != null) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }
    }
}
