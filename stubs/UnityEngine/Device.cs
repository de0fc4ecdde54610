// Stand-in for the Unity 5 engine (UnityEngine): Time, Application, Input, Touch, Screen, SystemInfo, Debug.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_Delta = 0.02;
        internal static int s_FrameCount, m_CaptureFramerate;
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return (float)(s_Delta * timeScale); } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float unscaledDeltaTime { get { return (float)s_Delta; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float realtimeSinceStartup { get { return (float)EngineHost.RealTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_FrameCount; } }
        public static int captureFramerate
        {
            get { return m_CaptureFramerate; }
            set { m_CaptureFramerate = value; if (value > 0) s_Delta = 1.0 / value; }
        }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.3.4f1"; } }
        public static NetworkReachability internetReachability { get { return EngineHost.internetReachability; } }
        public static string temporaryCachePath { get { return EngineHost.temporaryCachePath; } }
        public static string persistentDataPath { get { return Path.Combine(EngineHost.temporaryCachePath, "persistent"); } }
        public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string loadedLevelName { get { return EngineHost.s_LoadedLevel; } }
        public static bool isLoadingLevel { get { return false; } }
        public static void ExternalCall(string functionName, params object[] args)
        {
            if (EngineHost.externalCall != null) EngineHost.externalCall(functionName, args ?? new object[0]);
        }
        public static void Quit() { EngineHost.quit = true; }
        public static void OpenURL(string url) { ExternalCall("OpenURL", url); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadScene(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineHost.LoadScene(name, true); }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.touches.Count; } }
        public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
        public static Touch[] touches { get { return EngineHost.touches.ToArray(); } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKey { get { return EngineHost.keys.Count > 0 || EngineHost.mouseButtons.Any(b => b); } }
        public static bool anyKeyDown { get { return EngineHost.keysDown.Count > 0 || EngineHost.mouseButtonsDown.Count > 0; } }
        public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < EngineHost.mouseButtons.Length && EngineHost.mouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return EngineHost.mouseButtonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static float GetAxis(string axisName) { float v; return EngineHost.axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.s_Width; } }
        public static int height { get { return EngineHost.s_Height; } }
        public static float dpi { get { return 326f; } }
        public static ScreenOrientation orientation { get { return EngineHost.s_Orientation; } set { EngineHost.s_Orientation = value; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get { return EngineHost.supportsGyroscope; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void Log(object message, Object context) { Write(message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(exception); }
        public static void LogException(Exception exception, Object context) { Write(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
        public static bool isDebugBuild { get { return true; } }
        static void Write(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
    }
}
