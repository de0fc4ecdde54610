// Stand-in for the Unity 5 engine (UnityEngine): EngineHost (stand-in only: the player loop, scenes, taps, device state) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Device state the host sets.
        public static List<Touch> touches = new List<Touch>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        public static HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool supportsGyroscope;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "valdezo-cache");
        public static Action<string, object[]> externalCall;
        public static bool quit;
        public static List<Vector3> glVertices = new List<Vector3>();
        /// <summary>
        /// Screen size starts at 1334 by 750 and changes only when these fields are set, unlike
        /// Unity, which reports the real display.
        /// </summary>
        internal static int s_Width = 1334, s_Height = 750;
        internal static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        // Scenes: a load runs at the start of the next frame (before Start/Update).
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Loads = new List<KeyValuePair<string, AsyncOperation>>();
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        internal static AsyncOperation LoadScene(string name, bool additive)
        {
            var op = new AsyncOperation { m_Additive = additive };
            s_Loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }
        static void ProcessLoads()
        {
            while (s_Loads.Count > 0)
            {
                var load = s_Loads[0]; s_Loads.RemoveAt(0);
                if (!s_Scenes.TryGetValue(load.Key, out Action build)) Debug.LogError("Scene '" + load.Key + "' couldn't be loaded.");
                else
                {
                    if (!load.Value.m_Additive)
                        foreach (GameObject go in GameObject.s_Scene.ToArray())
                            if (go.transform.m_Parent == null && (go.hideFlags & HideFlags.DontSave) == 0) Object.DestroyImmediate(go);
                    try { build(); } catch (Exception e) { Debug.LogException(e); }
                }
                load.Value.m_Done = true;
            }
        }

        // Coroutines: m_Tick orders yields so that one resumed in a phase is not resumed again in the same phase.
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        static long s_Tick;
        static bool s_InFrame;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }
        // A stopped coroutine counts as ended: what waits on it resumes at the next Update phase.
        internal static void StopCoroutine(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            s_Coroutines.Remove(co);
            foreach (Coroutine w in co.m_Waiters) if (!w.m_Done) { w.m_Kind = Coroutine.Kind.Update; w.m_Wait = null; w.m_Tick = ++s_Tick; }
            co.m_Waiters.Clear();
        }
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                co.m_Kind = Coroutine.Kind.Running;
                bool more;
                try { more = co.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                    Coroutine[] waiters = co.m_Waiters.ToArray();
                    co.m_Waiters.Clear();
                    foreach (Coroutine w in waiters) if (!w.m_Done && w.m_Kind == Coroutine.Kind.Child) Step(w);
                    return;
                }
                object y = co.m_Routine.Current;
                co.m_Tick = ++s_Tick;
                co.m_Wait = y;
                co.m_Kind = y is WaitForEndOfFrame ? Coroutine.Kind.EndOfFrame : Coroutine.Kind.Update;
                if (y is WaitForSeconds) co.m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                Coroutine sub = y as Coroutine;
                if (sub == null && y is IEnumerator) sub = StartCoroutine(co.m_Owner, (IEnumerator)y);
                if (sub == null) return;
                if (co.m_Done) return;
                if (!sub.m_Done) { co.m_Kind = Coroutine.Kind.Child; sub.m_Waiters.Add(co); return; }
            }
        }
        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is WaitForSeconds) return Time.s_Time >= co.m_ResumeTime;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }
        static void Resume(Coroutine.Kind kind)
        {
            long phase = s_Tick;
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && co.m_Kind == kind && co.m_Tick <= phase && Ready(co)) Step(co);
        }

        // The player loop, in Unity's order.
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame;
        internal static double RealTime => s_Clock.Elapsed.TotalSeconds;

        static void Send(string message, bool started)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
                if (!mb.m_Destroyed && mb.m_OnEnabled && mb.m_Started == started)
                {
                    if (!started) mb.m_Started = true;
                    Messages.Send(mb, message);
                }
        }

        public static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Frame called during a frame");
            s_InFrame = true;
            try
            {
                ProcessLoads();
                Send("Start", false);
                Send("Update", true);
                Resume(Coroutine.Kind.Update);
                Send("LateUpdate", true);
                foreach (Camera cam in Camera.s_All.Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray())
                    foreach (Component c in cam.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).m_OnEnabled && !c.m_Destroyed) Messages.Send(c, "OnPostRender");
                Resume(Coroutine.Kind.EndOfFrame);
                for (int guard = 0; guard < 100; guard++)
                {
                    var due = s_PendingDestroy.Where(p => p.Value <= Time.s_Time).ToArray();
                    if (due.Length == 0) break;
                    foreach (var p in due) s_PendingDestroy.Remove(p);
                    foreach (var p in due) Object.DestroyImmediate(p.Key);
                }
            }
            finally { s_InFrame = false; }
            AdvanceTime();
        }

        // deltaTime: the real time since the last frame, paced to Application.targetFrameRate; with Time.captureFramerate,
        // exactly 1/captureFramerate, and a frame waits (at most that long) only while a WWW is in flight.
        static void AdvanceTime()
        {
            double dt;
            if (Time.captureFramerate > 0)
            {
                dt = 1.0 / Time.captureFramerate;
                lock (WWW.s_Lock)
                    for (double left; WWW.s_InFlight > 0 && (left = s_LastFrame + dt - RealTime) > 0;) Monitor.Wait(WWW.s_Lock, TimeSpan.FromSeconds(left));
            }
            else
            {
                if (Application.targetFrameRate > 0)
                {
                    double wait = s_LastFrame + 1.0 / Application.targetFrameRate - RealTime;
                    if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                dt = Math.Min(Math.Max(RealTime - s_LastFrame, 1e-6), Time.maximumDeltaTime);
            }
            s_LastFrame = RealTime;
            Time.s_Delta = dt;
            Time.s_Time += dt;
            mouseButtonsDown.Clear();
        }

        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || EventSystem.current == null || !EventSystem.current.isActiveAndEnabled) return false;
            Selectable sel = go.GetComponent<Selectable>();
            if (sel == null || !sel.isActiveAndEnabled || !sel.IsInteractable() || !CanvasGroup.Allows(go.transform, true)) return false;
            try
            {
                // Calls onClick directly, with no raycast or pointer events, unlike a real click,
                // which Unity's EventSystem delivers through the pointer handlers.
                if (sel is Button) { ((Button)sel).onClick.Invoke(); return true; }
                if (!(sel is Toggle)) return false;
                ((Toggle)sel).isOn = !((Toggle)sel).isOn;
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        public static void Reset()
        {
            s_Loads.Clear();
            // OnDisable/OnDestroy may create objects (e.g. a coroutine host): destroy until none is left.
            for (int i = 0; i < 10 && GameObject.s_Scene.Count > 0; i++)
                foreach (GameObject go in GameObject.s_Scene.ToArray()) Object.DestroyImmediate(go);
            foreach (Coroutine co in s_Coroutines.ToArray()) StopCoroutine(co);
            s_PendingDestroy.Clear(); GameObject.s_Scene.Clear(); MonoBehaviour.s_All.Clear(); Camera.s_All.Clear(); ScriptableObject.s_All.Clear();
            AssetBundle.UnloadAll();
            EventSystem.current = null;
            LightmapSettings.lightmaps = new LightmapData[0];
            glVertices.Clear();
            s_InFrame = false;
            Time.s_Time = 0; Time.s_Delta = 0.02; Time.s_CaptureFramerate = 0;
            Application.targetFrameRate = -1;
            s_LastFrame = RealTime;
            touches.Clear(); keys.Clear(); mousePosition = Vector3.zero; mouseButtons = new bool[3]; mouseButtonsDown.Clear(); axes.Clear();
            s_Width = 1334; s_Height = 750; s_Orientation = ScreenOrientation.Portrait;
            supportsGyroscope = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            temporaryCachePath = Path.Combine(Path.GetTempPath(), "valdezo-cache");
            quit = false;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { Running, Update, EndOfFrame, Child }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Kind m_Kind;
        internal object m_Wait;
        internal double m_ResumeTime;
        internal long m_Tick;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
