// Stand-in for the Unity 5 engine (UnityEngine): AssetBundle read from a JSON file {"<asset name>": <asset>, ...}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle => m_Bundle;
    }

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        JObject m_Assets;
        readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return Load(File.ReadAllBytes(path), Path.GetFileName(path));
        }
        /// <summary>
        /// Loads synchronously and returns a request that is already finished, unlike Unity, which
        /// reads the bundle in the background; LoadAssetAsync below does the same.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path), m_Done = true };

        static AssetBundle Load(byte[] data, string name)
        {
            JObject assets;
            try { assets = JObject.Parse(Encoding.UTF8.GetString(data ?? new byte[0]).TrimStart('\uFEFF')); }
            catch (Exception e) { Debug.LogError("Failed to read data for the AssetBundle '" + name + "': " + e.Message); return null; }
            if (s_Loaded.Any(b => b.name == name))
            {
                Debug.LogError("The AssetBundle '" + name + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { m_Assets = assets, name = name };
            s_Loaded.Add(bundle);
            return bundle;
        }

        internal static void UnloadAll() { foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(true); }

        string Key(string name)
        {
            if (name == null || m_Destroyed) return null;
            foreach (var p in m_Assets.Properties())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(ShortName(p.Name), name, StringComparison.OrdinalIgnoreCase))
                    return p.Name;
            return null;
        }
        static string ShortName(string key) => key.Contains("/") ? Path.GetFileNameWithoutExtension(key) : key;

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            string key = Key(name);
            if (key == null) return null;
            Object cached;
            if (m_Cache.TryGetValue(key, out cached) && cached != null)
            {
                if (type.IsInstanceOfType(cached)) return cached;
                if (cached is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)cached).GetComponent(type);
            }
            Object asset = CreateAsset(key, m_Assets[key], type);
            if (asset != null) m_Cache[key] = asset is Component ? ((Component)asset).gameObject : asset;
            return asset;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { m_Asset = LoadAsset(name, type), m_Done = true };

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Destroyed) return;
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (Object o in m_Cache.Values) DestroyImmediate(o);
            m_Cache.Clear();
            m_Destroyed = true;
        }

        static Object CreateAsset(string key, JToken token, Type type)
        {
            string shortName = ShortName(key);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(shortName, true, false);
                var pose = token as JObject;
                if (pose != null)
                {
                    go.transform.m_LocalPosition = Vec(pose["localPosition"], Vector3.zero);
                    go.transform.m_LocalRotation = Quaternion.Euler(Vec(pose["localEulerAngles"], Vector3.zero));
                    go.transform.m_LocalScale = Vec(pose["localScale"], Vector3.one);
                }
                // For a component type this gives the new object's Transform, or null for any
                // other component, since the object carries only a Transform, whereas Unity
                // returns the component stored in the bundle.
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = shortName;
                try { if (token is JObject) Json.Populate(token.CreateReader(), so); }
                catch (Exception e) { Debug.LogError("Failed to read the asset '" + key + "': " + e.Message); }
                return so;
            }
            Object o = Serial.Create(type) as Object;
            if (o != null) o.name = shortName;
            return o;
        }

        static Vector3 Vec(JToken t, Vector3 d)
        {
            if (!(t is JObject)) return d;
            return new Vector3(t["x"] != null ? (float)t["x"] : d.x, t["y"] != null ? (float)t["y"] : d.y, t["z"] != null ? (float)t["z"] : d.z);
        }

        static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        });

        // Reads the fields Unity would serialize (see Serial.Fields), under their C# names.
        sealed class SerializedFieldResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t)
            {
                if (!t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !Serial.IsList(t) && Serial.IsSerializable(t) && !typeof(Object).IsAssignableFrom(t))
                    return CreateObjectContract(t);
                return base.CreateContract(t);
            }
            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                JsonObjectContract c = base.CreateObjectContract(t);
                c.DefaultCreator = () => Serial.Create(t);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                return Serial.Fields(t).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty p = base.CreateProperty(member, ms);
                p.PropertyName = member.Name;
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
