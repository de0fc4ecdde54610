// Stand-in for the Unity 5 engine (UnityEngine): Object (null on destroy, Destroy, Instantiate), ScriptableObject, the serializer's field rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextID = -2;
        internal readonly int m_InstanceID;
        internal bool m_Destroyed;
        string m_Name = "";

        public Object() { m_InstanceID = s_NextID; s_NextID -= 2; }
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) { m_Name = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_InstanceID;

        // A destroyed object equals null, as in Unity.
        static bool Same(Object a, Object b) => (object)a == null ? (object)b == null || b.m_Destroyed : (object)b == null ? a.m_Destroyed : ReferenceEquals(a, b);
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !Same(o, null);
        public override bool Equals(object other) => (other == null || other is Object) && Same(this, other as Object);
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        // Destroy happens at the end of the frame (after t seconds); DestroyImmediate at once.
        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj != null && !obj.m_Destroyed) EngineHost.s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is ignored, and any object is destroyed; Unity refuses to
            // destroy an asset unless that argument is true.
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Component c) c.DestroyComponent();
            else { obj.m_Destroyed = true; ScriptableObject.s_All.Remove(obj as ScriptableObject); }
        }

        // Cloning a component clones its whole GameObject, as Unity does.
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = (Object)Serial.Create(original.GetType());
                Serial.CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.s_All.Add(so);
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = Serial.CloneHierarchy(go, map);
            return original is Component ? (Object)map[original] : clone;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // Objects on active GameObjects (and live ScriptableObjects).
        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<Object> all = ScriptableObject.s_All.Cast<Object>().Concat(GameObject.s_Scene.Where(g => g.activeInHierarchy).SelectMany(g => new Object[] { g }.Concat(g.m_Components)));
            return all.Where(type.IsInstanceOfType).ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_All = new List<ScriptableObject>();
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serial.Create(type);
            so.name = "";
            s_All.Add(so);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }

    // Unity's serializer rule, used by Instantiate and by bundle assets.
    internal static class Serial
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] s_Stop = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform) };

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(t); }
        }

        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] r)) return r;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && Array.IndexOf(s_Stop, t) < 0; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral
                            && !f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !f.Name.Contains("k__BackingField") && IsSerializable(f.FieldType))
                            list.Add(f);
                return s_Fields[type] = list.ToArray();
            }
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && IsSerializable(t.GetElementType());
            if (IsList(t)) { Type e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && IsSerializable(e); }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object) || t.IsPointer) return false;
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            string an = t.Assembly.GetName().Name;
            if (an == "mscorlib" || an == "netstandard" || an.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, depth));
        }

        internal static object CloneValue(object v, Type declared, Dictionary<object, object> map, int depth)
        {
            // A UnityEvent field comes back as a new, empty event of the same type, so persistent
            // listeners set on the original are not carried over; Unity's serializer copies them
            // on Instantiate.
            if (typeof(UnityEventBase).IsAssignableFrom(declared))
            {
                Type et = v != null ? v.GetType() : declared;
                return et.IsAbstract ? null : Create(et);
            }
            if (v == null)
            {
                if (depth > 7 || declared == typeof(string) || typeof(Object).IsAssignableFrom(declared)) return null;
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (declared.IsClass && !declared.IsAbstract) return Create(declared);
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsArray)
            {
                Array a = (Array)v; Type et = t.GetElementType();
                Array r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), et, map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                Type et = t.GetGenericArguments()[0];
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CloneValue(e, et, map, depth + 1));
                return r;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (depth > 7) return null;
            // A plain serializable class is rebuilt as its runtime type, so a subclass instance
            // stays a subclass with all its fields. Unity 5's serializer stores such a field as
            // its declared type and drops the subclass data.
            object copy = Create(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // Instantiate(GameObject): clone the hierarchy, then wire fields, then run Awake/OnEnable.
        internal static GameObject CloneHierarchy(GameObject original, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject root = CloneObject(original, null, map, pairs);
            foreach (var p in pairs)
            {
                var oc = p.Key.m_Components; var cc = p.Value.m_Components;
                for (int i = 0; i < oc.Count; i++)
                {
                    if (oc[i] is Transform) { ((Transform)cc[i]).CopyLocal((Transform)oc[i]); continue; }
                    CopyFields(oc[i], cc[i], map, 0);
                    if (oc[i] is Behaviour) ((Behaviour)cc[i]).m_Enabled = ((Behaviour)oc[i]).m_Enabled;
                }
            }
            Transform ot = original.transform, rt = root.transform;
            rt.m_LocalPosition = ot.position; rt.m_LocalRotation = ot.rotation;
            root.name = original.name + "(Clone)";
            foreach (var p in pairs) p.Value.m_ActiveSelf = p.Key.m_ActiveSelf;
            GameObject.Propagate(root);
            return root;
        }

        static GameObject CloneObject(GameObject o, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var c = new GameObject(o.name, false, o.transform is RectTransform);
            c.m_ActiveSelf = false; c.layer = o.layer; c.tag = o.tag;
            pairs.Add(new KeyValuePair<GameObject, GameObject>(o, c));
            map[o] = c; map[o.transform] = c.transform;
            if (parent != null) { c.transform.m_Parent = parent.transform; parent.transform.m_Children.Add(c.transform); }
            foreach (Component comp in o.m_Components)
            {
                if (comp is Transform) continue;
                var cc = (Component)Create(comp.GetType());
                c.AttachRaw(cc);
                map[comp] = cc;
            }
            foreach (Transform child in o.transform.m_Children.ToArray()) CloneObject(child.gameObject, c, map, pairs);
            return c;
        }
    }
}
