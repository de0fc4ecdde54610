// Stand-in for the hosts of the Unity part: the Unity player (scenes, frames, input) and the native
// Android/iOS app (answers "loadProject", prints the other ExternalCalls), driven by text commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Server;
using UnityEngine;
using UnityEngine.UI;
using VELNELIA.VALDEZO;

namespace Player {

    public sealed class Host : IDisposable {
        public const string Commands = "frames N | wait SECONDS | tap PATH | drag DX DY | pinch D | scroll D | key KEY SECONDS | " +
            "send OBJECT METHOD [ARG] | net wifi|carrier|none | server stop|start | show | quit";

        public readonly WebServer server;
        public readonly string url;
        /// <summary>The native app's answer to loadProject: projectID,projectName,url,carrierNetworkDownload,userID.</summary>
        public string projectInfo;
        /// <summary>Every ExternalCall other than loadProject, as printed.</summary>
        public readonly List<string> calls = new List<string>();
        public TextWriter output = TextWriter.Null;
        bool m_LoadProjectAsked = false;

        /// <param name="url">the web server; null starts the server stand-in on 127.0.0.1</param>
        public Host(string url = null, bool carrierNetworkDownload = false) {
            if (url == null) {
                server = new WebServer(WebServer.DefaultDataPath, 0);
                server.Start();
                url = server.url;
            }
            this.url = url;
            projectInfo = string.Format("1001,VALDEZO 示例楼盘,{0},{1},u1", url, carrierNetworkDownload ? "1" : "0");
        }

        /// <summary>As the Unity player: registers the scenes, loads "Start" and runs its first frame.</summary>
        public void Start() {
            Scenes.Register();
            EngineHost.externalCall = OnExternalCall;
            Application.LoadLevelAsync("Start");
            Frame();
        }

        void OnExternalCall(string name, object[] args) {
            if (name == "loadProject") {
                m_LoadProjectAsked = true;
                return;
            }
            string line = string.Format("call {0}({1})", name, string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)).ToArray()));
            calls.Add(line);
            output.WriteLine(line);
        }

        /// <summary>One frame; the native app answers loadProject before the frame after the call.</summary>
        public void Frame() {
            if (m_LoadProjectAsked) {
                m_LoadProjectAsked = false;
                GameObject.Find("Manager").SendMessage("LoadProject", projectInfo);
            }
            EngineHost.Frame();
        }

        public void Frames(int count) {
            for (int i = 0; i < count && !EngineHost.quit; i++) { Frame(); }
        }

        public void Wait(float seconds) {
            float end = Time.time + seconds;
            while (Time.time < end && !EngineHost.quit) { Frame(); }
        }

        /// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
        public bool WaitUntil(Func<bool> condition, float seconds) {
            float end = Time.time + seconds;
            while (!condition() && Time.time < end && !EngineHost.quit) { Frame(); }
            return condition();
        }

        /// <summary>Finds an active object by its path (or the end of it) or its name; a control first.</summary>
        public static GameObject Find(string path) {
            var found = UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.gameObject.activeInHierarchy && (PathOf(t) == path || PathOf(t).EndsWith("/" + path)))
                .Select(t => t.gameObject).ToList();
            return found.FirstOrDefault(g => g.GetComponent<Selectable>() != null) ?? found.FirstOrDefault();
        }

        public static string PathOf(Transform t) {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        public string Execute(string line) {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) { return string.Empty; }
            try {
                switch (w[0]) {
                    case "frames": Frames(int.Parse(w[1])); return "ran " + w[1] + " frames";
                    case "wait": Wait(F(w[1])); return "waited " + w[1] + " s";
                    case "tap": return Tap(string.Join(" ", w.Skip(1).ToArray()));
                    case "drag": Touches(new Vector2(F(w[1]), F(w[2])), 0f); return "dragged " + w[1] + " " + w[2];
                    case "pinch": Touches(Vector2.zero, F(w[1])); return "pinched " + w[1];
                    case "scroll":
                        EngineHost.axes["Mouse ScrollWheel"] = F(w[1]);
                        Frame();
                        EngineHost.axes["Mouse ScrollWheel"] = 0f;
                        return "scrolled " + w[1];
                    case "key":
                        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                        EngineHost.keys.Add(key);
                        Wait(F(w[2]));
                        EngineHost.keys.Remove(key);
                        return "held " + key + " " + w[2] + " s";
                    case "send": return Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3).ToArray()) : null);
                    case "net":
                        EngineHost.internetReachability = w[1] == "wifi" ? NetworkReachability.ReachableViaLocalAreaNetwork
                            : w[1] == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.NotReachable;
                        return "network " + EngineHost.internetReachability;
                    case "server":
                        if (w[1] == "stop") { server.Stop(); } else { server.Start(); }
                        return "server " + w[1] + " (" + url + ")";
                    case "show": return Show();
                    case "quit": EngineHost.quit = true; return "quit";
                }
            } catch (Exception e) {
                return "error: " + e.Message;
            }
            return "commands: " + Commands;
        }

        static float F(string s) {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        string Tap(string path) {
            GameObject go = Find(path);
            if (go == null) { return "tap " + path + ": not found"; }
            bool done = EngineHost.Tap(go);
            Frame();
            Toggle toggle = go.GetComponent<Toggle>();
            string state = toggle != null ? (toggle.isOn ? " (on)" : " (off)") : string.Empty;
            return (done ? "tapped " : "tap blocked: ") + PathOf(go.transform) + state;
        }

        string Send(string name, string method, string arg) {
            GameObject go = GameObject.Find(name);
            if (go == null) { return "send: " + name + " not found"; }
            if (arg == null) { go.SendMessage(method); } else { go.SendMessage(method, arg); }
            Frame();
            return "sent " + method + (arg == null ? "" : "(" + arg + ")") + " to " + name;
        }

        /// <summary>A drag with one finger (pinch 0) or a pinch with two (fingers moving apart by pinch), over 10 frames.</summary>
        void Touches(Vector2 drag, float pinch) {
            Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            int fingers = pinch == 0f ? 1 : 2;
            for (int frame = 0; frame <= 11; frame++) {
                EngineHost.touches.Clear();
                for (int f = 0; f < fingers; f++) {
                    float side = fingers == 1 ? 0f : (f == 0 ? -1f : 1f);
                    Vector2 delta = frame == 0 || frame == 11 ? Vector2.zero : drag / 10f + new Vector2(side * pinch / 20f, 0f);
                    float step = Mathf.Min(frame, 10);
                    Touch t = new Touch();
                    t.fingerId = f;
                    t.position = centre + new Vector2(side * 100f, 0f) + (drag / 10f + new Vector2(side * pinch / 20f, 0f)) * step;
                    t.deltaPosition = delta;
                    t.phase = frame == 0 ? TouchPhase.Began : frame == 11 ? TouchPhase.Ended : TouchPhase.Moved;
                    EngineHost.touches.Add(t);
                }
                Frame();
            }
            EngineHost.touches.Clear();
        }

        static float Alpha(Transform t) {
            float alpha = 1f;
            for (; t != null; t = t.parent) {
                CanvasGroup cg = t.GetComponent<CanvasGroup>();
                if (cg != null) { alpha *= cg.alpha; }
            }
            return alpha;
        }

        /// <summary>What is on screen: visible texts, toggles, labels, the download progress, the cameras.</summary>
        public string Show() {
            StringBuilder sb = new StringBuilder();
            List<Transform> all = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.activeInHierarchy).ToList();
            sb.AppendLine("texts:");
            foreach (Transform t in all) {
                Text text = t.GetComponent<Text>();
                if (text != null && text.enabled && Alpha(t) > 0f && t.GetComponentInParent<MUILabel>() == null && !string.IsNullOrEmpty(text.text)) {
                    sb.AppendLine("  " + PathOf(t) + ": " + text.text.Replace("\n", " "));
                }
            }
            sb.AppendLine("toggles:");
            foreach (Transform t in all) {
                Toggle toggle = t.GetComponent<Toggle>();
                if (toggle != null && Alpha(t) > 0f) {
                    sb.AppendLine("  " + PathOf(t) + (toggle.isOn ? " [x]" : " [ ]") + (toggle.interactable ? "" : " (not interactable)"));
                }
            }
            sb.AppendLine("labels:");
            foreach (Transform t in all) {
                MUILabel label = t.GetComponent<MUILabel>();
                Text text = label == null ? null : label.GetComponentsInChildren<Text>().FirstOrDefault(x => x.enabled);
                if (text != null && Alpha(t) > 0f && label != Manager.ui.label) {
                    Vector3 p = label.rectTransform.anchoredPosition3D;
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0}, {2:0}) {3}", text.text, p.x, p.y, label.direction));
                }
            }
            MUIBeginDownload download = Manager.instance == null ? null : Manager.ui.download;
            sb.AppendLine("download: " + (download == null ? "done" : download.progress.gameObject.activeSelf ? download.progressLabel.text
                : download.beginLoad.gameObject.activeSelf ? "begin-load button" : download.offlineLabel.activeSelf ? "offline" : "waiting"));
            foreach (UControls rig in UnityEngine.Object.FindObjectsOfType<UControls>().Where(c => c.gameObject.activeInHierarchy)) {
                Transform cam = rig.dirCamera.transform;
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    "camera {0}: target ({1:0.0}, {2:0.0}, {3:0.0}) angleHA {4:0.0} angleVA {5:0.0} distance {6:0.0} {7}, camera at ({8:0.0}, {9:0.0}, {10:0.0})",
                    PathOf(rig.transform), rig.transform.position.x, rig.transform.position.y, rig.transform.position.z,
                    rig.data.angleHA, rig.data.angleVA, rig.data.distance, rig.data.mode, cam.position.x, cam.position.y, cam.position.z));
            }
            return sb.ToString().TrimEnd();
        }

        public void Dispose() {
            if (server != null) { server.Dispose(); }
        }
    }
}
