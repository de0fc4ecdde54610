// Stand-in for the Unity 5 engine (UnityEngine): Time, Application, Input, Touch, Screen, SystemInfo, Debug (to Console.Error).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Delta = 0.02;
        internal static int s_CaptureFramerate;
        public static float time => (float)s_Time;
        public static float deltaTime => (float)s_Delta;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        // Set: every frame advances exactly 1/captureFramerate, without waiting for the clock.
        public static int captureFramerate
        {
            get => s_CaptureFramerate;
            set { s_CaptureFramerate = value; if (value > 0) s_Delta = 1.0 / value; }
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => EngineHost.internetReachability;
        public static string temporaryCachePath => EngineHost.temporaryCachePath;
        public static void ExternalCall(string functionName, params object[] args) { EngineHost.externalCall?.Invoke(functionName, args ?? new object[0]); }
        /// <summary>
        /// Only sets EngineHost.quit and the process keeps running, unlike a Unity player, which
        /// exits.
        /// </summary>
        public static void Quit() { EngineHost.quit = true; }
        public static AsyncOperation LoadLevelAsync(string name) => EngineHost.LoadScene(name, false);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => EngineHost.LoadScene(name, true);
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount => EngineHost.touches.Count;
        public static Touch GetTouch(int index) => EngineHost.touches[index];
        public static bool GetKey(KeyCode key) => EngineHost.keys.Contains(key);
        public static Vector3 mousePosition => EngineHost.mousePosition;
        public static bool GetMouseButton(int button) => button >= 0 && button < EngineHost.mouseButtons.Length && EngineHost.mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => EngineHost.mouseButtonsDown.Contains(button);
        /// <summary>
        /// An axis with no value set gives 0 in this stub, where Unity throws for an axis that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axisName) => EngineHost.axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Screen
    {
        public static int width => EngineHost.s_Width;
        public static int height => EngineHost.s_Height;
        public static ScreenOrientation orientation { get => EngineHost.s_Orientation; set => EngineHost.s_Orientation = value; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => EngineHost.supportsGyroscope;
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception exception) { Write(exception); }
        static void Write(object message) { Console.Error.WriteLine(message ?? "Null"); }
    }
}
