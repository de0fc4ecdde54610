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

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return m_InstanceID; }

        static bool Same(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (bn) return a.m_Destroyed;
            if (an) return b.m_Destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object o) { return !Same(o, null); }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return Same(this, o);
        }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            EngineHost.s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null) go.DestroyHierarchy();
            else if (c != null) c.DestroyComponent();
            else { obj.m_Destroyed = true; ScriptableObject.s_All.Remove(obj as ScriptableObject); }
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((target as Component) != null ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component c = original as Component;
            if (go == null && c != null) go = c.gameObject;
            if (go == null)
            {
                Object copy = (Object)Serial.Create(original.GetType());
                Serial.CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) ScriptableObject.s_All.Add((ScriptableObject)copy);
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = Serial.CloneHierarchy(go, map);
            return c != null ? (Object)map[c] : clone;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            Object o = Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
            if (t != null)
            {
                Transform src = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
                t.SetParent(parent, worldPositionStays);
                if (!worldPositionStays) { t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale; }
            }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                list.AddRange(ScriptableObject.s_All.Where(o => !o.m_Destroyed && type.IsInstanceOfType(o)).Cast<Object>());
            foreach (GameObject go in GameObject.s_Scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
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
        public static ScriptableObject CreateInstance(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == className || x.FullName == className)).FirstOrDefault(x => x != null);
            return t == null ? null : CreateInstance(t);
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public void SetDirty() { }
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
            FieldInfo[] r;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out r)) return r;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && Array.IndexOf(s_Stop, t) < 0; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral
                            && !f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !f.Name.Contains("k__BackingField") && IsSerializable(f.FieldType))
                            list.Add(f);
                r = list.ToArray();
                s_Fields[type] = r;
            }
            return r;
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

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
            if (typeof(UnityEventBase).IsAssignableFrom(declared))
            {
                Type et = v != null ? v.GetType() : declared;
                return et.IsAbstract ? null : Create(et);
            }
            if (v == null)
            {
                if (depth > 7 || declared == typeof(string) || typeof(Object).IsAssignableFrom(declared)) return null;
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (declared.IsClass && !declared.IsAbstract) return CloneValue(Create(declared), declared, map, depth);
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
            Object o = v as Object;
            if (o != null) { object m; return map.TryGetValue(o, out m) ? m : o; }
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
