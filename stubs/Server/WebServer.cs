// Stand-in for the project's web server (the real one can't be had): a small HttpListener server on 127.0.0.1
// that answers the routes the Unity code calls, from the sample projects under data/{projectId}/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server {

    public sealed class WebServer : IDisposable {
        readonly string m_DataPath;
        readonly int m_Port;
        readonly object m_Lock = new object();
        // projectId -> project.json ({"id","name","version","scanCount","modes","rooms"}); the counts change in memory only.
        readonly Dictionary<string, JObject> m_Projects = new Dictionary<string, JObject>();
        HttpListener m_Listener;

        /// <summary>The folder "data" beside Server.dll.</summary>
        public static string DefaultDataPath {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(WebServer).Assembly.CodeBase).LocalPath), "data"); }
        }

        /// <summary>"http://127.0.0.1:PORT/"</summary>
        public string url { get { return "http://127.0.0.1:" + m_Port + "/"; } }

        /// <param name="dataPath">folder holding one folder per project: {id}/project.json and {id}/assetbundles/</param>
        /// <param name="port">0 picks a free port</param>
        public WebServer(string dataPath, int port) {
            m_DataPath = dataPath;
            foreach (string dir in Directory.GetDirectories(dataPath)) {
                string file = Path.Combine(dir, "project.json");
                if (File.Exists(file)) { m_Projects[Path.GetFileName(dir)] = JObject.Parse(File.ReadAllText(file, Encoding.UTF8)); }
            }
            if (port == 0) {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_Port = port;
        }

        /// <summary>Starts listening (again, after Stop) on the same port; requests are served on background threads.</summary>
        public void Start() {
            lock (m_Lock) {
                if (m_Listener != null) { return; }
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(url);
                listener.Start();
                m_Listener = listener;
                new Thread(() => Listen(listener)) { IsBackground = true, Name = "WebServer" }.Start();
            }
        }

        /// <summary>Stops listening; the counts are kept for a later Start.</summary>
        public void Stop() {
            HttpListener listener;
            lock (m_Lock) { listener = m_Listener; m_Listener = null; }
            if (listener != null) { listener.Close(); }
        }

        public void Dispose() { Stop(); }

        void Listen(HttpListener listener) {
            while (true) {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        void Serve(HttpListenerContext context) {
            try {
                int status = 200;
                byte[] body;
                string contentType = "application/json; charset=utf-8";
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
                NameValueCollection form = HttpUtility.ParseQueryString(context.Request.Url.Query);
                if (context.Request.HasEntityBody) {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
                        form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8));
                    }
                }
                string[] parts = path.Split('/');
                if (parts.Length == 3 && parts[0] == "assetbundles") {
                    string file = BundlePath(parts[1], parts[2]);
                    body = file == null ? null : File.ReadAllBytes(file);
                    contentType = "application/octet-stream";
                } else {
                    JObject answer;
                    lock (m_Lock) { answer = Answer(path, form); }
                    body = answer == null ? null : Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                }
                if (body == null) {
                    status = 404;
                    contentType = "application/json; charset=utf-8";
                    body = Encoding.UTF8.GetBytes("{\"error\":\"not found\"}");
                }
                Send(context.Response, status, contentType, body);
            } catch (Exception e) {
                try { Send(context.Response, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
            }
        }

        static void Send(HttpListenerResponse response, int status, string contentType, byte[] body) {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        string BundlePath(string projectId, string name) {
            if (!m_Projects.ContainsKey(projectId) || name.Length == 0 || name == "." || name == ".." || name.Contains('\\')) { return null; }
            string file = Path.Combine(m_DataPath, projectId, "assetbundles", name);
            return File.Exists(file) ? file : null;
        }

        // The JSON answer of a route, or null for 404 (unknown route, project or id). Called under m_Lock.
        JObject Answer(string path, NameValueCollection form) {
            if (path.Length == 0) { return new JObject { ["result"] = "ok" }; }
            JObject project;
            if (path == "unity3d/addScanCount.action") { return AddScanCount(form); }
            if (form["projectId"] == null || !m_Projects.TryGetValue(form["projectId"], out project)) { return null; }
            switch (path) {
                case "project/queryProjectScanCnt.action": return new JObject { ["scanCount"] = project["scanCount"] };
                case "unity3d/getVersion.action": return new JObject { ["version"] = project["version"] };
                case "unity3d/loadModeInfo.action": return new JObject { ["data"] = project["modes"].DeepClone() };
                case "unity3d/loadRoomInfo.action": return new JObject { ["data"] = project["rooms"].DeepClone() };
                case "unity3d/loadFileInfo.action":
                    string folder = Path.Combine(m_DataPath, form["projectId"], "assetbundles");
                    IEnumerable<FileInfo> files = Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal) : Enumerable.Empty<FileInfo>();
                    return new JObject { ["data"] = new JArray(files.Select(f => new JObject { ["name"] = f.Name, ["size"] = f.Length.ToString() })) };
                default: return null;
            }
        }

        // type "1": a room (roomId, modeId) and its room type; type "2": a room type (modeId). The client sends no projectId,
        // so the project is the one holding the ids.
        JObject AddScanCount(NameValueCollection form) {
            string type = form["type"], roomId = form["roomId"], modeId = form["modeId"];
            if (type != "1" && type != "2") { return null; }
            foreach (KeyValuePair<string, JObject> pair in m_Projects) {
                JObject project = pair.Value;
                JToken mode = project["modes"].FirstOrDefault(m => (string)m["id"] == modeId);
                JToken room = type == "1" ? project["rooms"].FirstOrDefault(r => (string)r["id"] == roomId) : null;
                if (mode == null || (type == "1" && room == null)) { continue; }
                if (room != null) { room["browseNumber"] = (int)room["browseNumber"] + 1; }
                mode["browseNumber"] = (int)mode["browseNumber"] + 1;
                project["scanCount"] = (int)project["scanCount"] + 1;
                return new JObject { ["result"] = "ok" };
            }
            return null;
        }
    }
}
