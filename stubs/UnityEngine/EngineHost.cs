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
        // Host-set device state.
        public static List<Touch> touches = new List<Touch>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];
        public static HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool supportsGyroscope;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string temporaryCachePath = DefaultCachePath();
        public static Action<string, object[]> externalCall;
        public static bool quit;
        public static List<Vector3> glVertices = new List<Vector3>();
        internal static int s_Width = 1334, s_Height = 750;
        internal static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;

        static string DefaultCachePath() { return Path.Combine(Path.GetTempPath(), "valdezo-cache"); }
        public static void SetScreen(int width, int height) { s_Width = width; s_Height = height; }

        // Scenes.
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string s_LoadedLevel = "";
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        internal static AsyncOperation LoadScene(string name, bool additive)
        {
            var op = new AsyncOperation(); op.m_Additive = additive;
            s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }
        static void ProcessLoads()
        {
            while (s_PendingLoads.Count > 0)
            {
                var load = s_PendingLoads[0]; s_PendingLoads.RemoveAt(0);
                Action build;
                if (!s_Scenes.TryGetValue(load.Key, out build))
                    Debug.LogError("Scene '" + load.Key + "' couldn't be loaded because it has not been added to the build settings.");
                else
                {
                    if (!load.Value.m_Additive)
                    {
                        foreach (GameObject go in GameObject.s_Scene.ToArray())
                            if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad && (go.hideFlags & HideFlags.DontSave) == 0)
                                Object.DestroyImmediate(go);
                        s_LoadedLevel = load.Key;
                    }
                    try { build(); } catch (Exception e) { Debug.LogException(e); }
                }
                load.Value.m_Done = true;
            }
        }

        // Coroutines.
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
                if (!more) { Finish(co); return; }
                object y = co.m_Routine.Current;
                co.m_Tick = ++s_Tick;
                co.m_Wait = y;
                if (y is WaitForEndOfFrame) { co.m_Kind = Coroutine.Kind.EndOfFrame; return; }
                var sub = y as Coroutine;
                if (sub == null && y is IEnumerator)
                {
                    sub = new Coroutine { m_Owner = co.m_Owner, m_Routine = (IEnumerator)y };
                    s_Coroutines.Add(sub);
                    Step(sub);
                    if (co.m_Done) return;
                }
                if (sub != null)
                {
                    if (sub.m_Done) continue;
                    co.m_Kind = Coroutine.Kind.Child;
                    sub.m_Waiters.Add(co);
                    return;
                }
                if (y is WaitForSeconds) co.m_ResumeTime = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                co.m_Kind = Coroutine.Kind.Update;
                return;
            }
        }
        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (Coroutine w in waiters) if (!w.m_Done && w.m_Kind == Coroutine.Kind.Child) Step(w);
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

        // The player loop.
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame;
        internal static double RealTime { get { return s_Clock.Elapsed.TotalSeconds; } }

        public static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Frame called during a frame");
            s_InFrame = true;
            try
            {
                ProcessLoads();
                foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
                    if (!mb.m_Destroyed && !mb.m_Started && mb.m_OnEnabled) { mb.m_Started = true; Messages.Send(mb, "Start"); }
                foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
                    if (!mb.m_Destroyed && mb.m_Started && mb.m_OnEnabled) Messages.Send(mb, "Update");
                Resume(Coroutine.Kind.Update);
                foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray())
                    if (!mb.m_Destroyed && mb.m_Started && mb.m_OnEnabled) Messages.Send(mb, "LateUpdate");
                foreach (Camera cam in Camera.s_All.Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray())
                    foreach (Component c in cam.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).m_OnEnabled && !c.m_Destroyed) Messages.Send(c, "OnPostRender");
                Resume(Coroutine.Kind.EndOfFrame);
                ProcessDestroys();
            }
            finally { s_InFrame = false; }
            AdvanceTime();
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_PendingDestroy.Where(p => p.Value <= Time.s_Time).ToArray();
                if (due.Length == 0) return;
                foreach (var p in due) s_PendingDestroy.Remove(p);
                foreach (var p in due) Object.DestroyImmediate(p.Key);
            }
        }

        static void AdvanceTime()
        {
            double dt;
            if (Time.captureFramerate > 0)
            {
                dt = 1.0 / Time.captureFramerate;
                lock (WWW.s_Lock)
                    for (double left; WWW.s_InFlight > 0 && (left = s_LastFrame + dt - RealTime) > 0;)
                        Monitor.Wait(WWW.s_Lock, TimeSpan.FromSeconds(left));
            }
            else
            {
                double now = RealTime;
                if (Application.targetFrameRate > 0)
                {
                    double wait = s_LastFrame + 1.0 / Application.targetFrameRate - now;
                    if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                    now = RealTime;
                }
                dt = Math.Min(Math.Max(now - s_LastFrame, 1e-6), Time.maximumDeltaTime);
            }
            s_LastFrame = RealTime;
            Time.s_Delta = dt;
            Time.s_Time += dt * Time.timeScale;
            Time.s_Unscaled += dt;
            Time.s_FrameCount++;
            mouseButtonsDown.Clear();
            keysDown.Clear();
        }

        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            double start = Time.s_Time;
            while (!condition())
            {
                if (Time.s_Time - start >= seconds) break;
                Frame();
            }
            return condition();
        }

        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            EventSystem es = EventSystem.current;
            if (es == null || !es.isActiveAndEnabled) return false;
            Selectable sel = go.GetComponent<Selectable>();
            if (sel == null || !sel.isActiveAndEnabled || !sel.IsInteractable()) return false;
            for (Transform t = go.transform; t != null; t = t.m_Parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.blocksRaycasts || !g.interactable) return false;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) break;
            }
            try
            {
                if (sel is Button) { ((Button)sel).onClick.Invoke(); return true; }
                var toggle = sel as Toggle;
                if (toggle != null)
                {
                    if (!(toggle.group != null && !toggle.group.allowSwitchOff && toggle.isOn)) toggle.isOn = !toggle.isOn;
                    return true;
                }
            }
            catch (Exception e) { Debug.LogException(e); return true; }
            return false;
        }

        public static void Reset()
        {
            s_PendingLoads.Clear();
            s_PendingDestroy.Clear();
            foreach (GameObject go in GameObject.s_Scene.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null) Object.DestroyImmediate(go);
            foreach (GameObject go in GameObject.s_Scene.ToArray()) Object.DestroyImmediate(go);
            GameObject.s_Scene.Clear();
            foreach (Coroutine co in s_Coroutines.ToArray()) StopCoroutine(co);
            s_Coroutines.Clear();
            MonoBehaviour.s_All.Clear();
            Camera.s_All.Clear();
            ScriptableObject.s_All.Clear();
            AssetBundle.UnloadAll();
            EventSystem.current = null;
            LightmapSettings.lightmaps = new LightmapData[0];
            glVertices.Clear();
            s_InFrame = false;
            s_LoadedLevel = "";
            Time.s_Time = 0; Time.s_Unscaled = 0; Time.s_Delta = 0.02; Time.s_FrameCount = 0; Time.m_CaptureFramerate = 0; Time.timeScale = 1f;
            Application.targetFrameRate = -1;
            s_LastFrame = RealTime;
            touches.Clear(); keys.Clear(); keysDown.Clear(); mousePosition = Vector3.zero; mouseButtons = new bool[3];
            mouseButtonsDown.Clear(); axes.Clear();
            s_Width = 1334; s_Height = 750; s_Orientation = ScreenOrientation.LandscapeLeft;
            supportsGyroscope = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            temporaryCachePath = DefaultCachePath();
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
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_End;
        public WaitForSecondsRealtime(float time) { m_End = EngineHost.RealTime + time; }
        public override bool keepWaiting { get { return EngineHost.RealTime < m_End; } }
    }
}
