// Stand-in for the Unity 5 engine (UnityEngine): Camera, renderer/art holders, CharacterController, GL, Gizmos, Resources, attributes, enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> s_All = new List<Camera>();
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        [SerializeField] float m_Aspect = -1f;
        public float aspect { get => m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; set => m_Aspect = value; }
        // Perspective projection; z is the depth along the view direction.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(l.x / (l.z * t * aspect) * 0.5f + 0.5f, l.y / (l.z * t) * 0.5f + 0.5f, l.z);
        }
    }

    public sealed class FlareLayer : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// Gives the same object as material, unlike Unity, where reading material gives the
        /// renderer its own copy and sharedMaterial gives the shared one.
        /// </summary>
        public Material sharedMaterial => material;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
    }
    public class MeshRenderer : Renderer { }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public float characterSize = 1f, lineSpacing = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment = TextAlignment.Left;
        public Color color = Color.white;
    }

    public sealed class Font : Object
    {
        public Material material = new Material("Font Material");
        public Font() { }
        public Font(string name) { this.name = name; }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(string contents) { shader = new Shader { name = contents }; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
        /// <summary>
        /// Always true and does nothing, unlike Unity, which activates the pass for rendering.
        /// </summary>
        public bool SetPass(int pass) => true;
    }
    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which gives null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Texture : Object { public int width, height; }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class LightmapSettings { public static LightmapData[] lightmaps = new LightmapData[0]; }
    public sealed class LightmapData { public Texture2D lightmapFar, lightmapNear; }

    public sealed class Animation : Behaviour
    {
        bool m_Playing;
        public bool isPlaying => m_Playing;
        public bool Play() => m_Playing = true;
        public void Stop() { m_Playing = false; }
    }

    public class Collider : Component { public bool enabled = true; }
    public sealed class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f;
        public Vector3 center = Vector3.zero;
        /// <summary>
        /// Moves by the whole motion and reports no collision, unlike Unity, which stops at
        /// colliders and returns the sides hit.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
        /// <summary>
        /// Applies no gravity and always gives true, unlike Unity, which applies gravity and
        /// returns whether the character is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            speed.y = 0f;
            transform.position += speed * Time.deltaTime;
            return true;
        }
    }

    public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public static class GL
    {
        public const int LINES = 1;
        /// <summary>
        /// Nothing is drawn: Begin clears EngineHost.glVertices and Vertex3 appends to it, while
        /// Unity renders the vertices.
        /// </summary>
        public static void Begin(int mode) { EngineHost.glVertices.Clear(); }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { EngineHost.glVertices.Add(new Vector3(x, y, z)); }
        public static void Color(Color c) { }
    }

    public static class Resources
    {
        /// <summary>
        /// Finished at once and unloads nothing, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type[] m_Types;
        public RequireComponent(Type requiredComponent) { m_Types = new[] { requiredComponent }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Types = new[] { requiredComponent, requiredComponent2 }; }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse2
    }
}
