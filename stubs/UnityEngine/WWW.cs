// Stand-in for the Unity 5 engine (UnityEngine): WWW (real HTTP in the background), WWWForm, AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_Done;
        internal bool m_Additive;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    // With Time.captureFramerate set, a frame lasts at most 1/captureFramerate of real time while a request is in flight.
    public class WWW : IDisposable
    {
        internal static readonly object s_Lock = new object();
        internal static int s_InFlight;
        volatile bool m_Done;
        string m_Error;
        byte[] m_Bytes = new byte[0];
        readonly string m_Url;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            lock (s_Lock) s_InFlight++;
            var thread = new Thread(() => Run(postData, headers)) { IsBackground = true, Name = "WWW " + url };
            thread.Start();
        }

        void Run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(m_Url);
                if (req.RequestUri.IsLoopback) req.Proxy = null;
                if (postData != null)
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    if (headers != null) foreach (var h in headers) if (h.Key != "Content-Type") req.Headers[h.Key] = h.Value; else req.ContentType = h.Value;
                    req.ContentLength = postData.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException e)
                {
                    resp = e.Response as HttpWebResponse;
                    if (resp == null) throw;
                }
                using (resp)
                {
                    foreach (string k in resp.Headers.AllKeys) m_ResponseHeaders[k.ToUpperInvariant()] = resp.Headers[k];
                    m_ResponseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.StatusDescription;
                    using (var ms = new MemoryStream())
                    {
                        using (Stream s = resp.GetResponseStream()) s.CopyTo(ms);
                        m_Bytes = ms.ToArray();
                    }
                    int code = (int)resp.StatusCode;
                    if (code < 200 || code >= 300) m_Error = code + " " + resp.StatusDescription;
                }
            }
            catch (Exception e) { m_Error = e.Message; }
            finally
            {
                m_Done = true;
                lock (s_Lock) { s_InFlight--; Monitor.PulseAll(s_Lock); }
            }
        }

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public float uploadProgress { get { return m_Done ? 1f : 0f; } }
        public string url { get { return m_Url; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return m_Done ? m_ResponseHeaders : new Dictionary<string, string>(); } }
        public AssetBundle assetBundle { get { return m_Done && m_Error == null ? AssetBundle.LoadFromMemory(m_Bytes) : null; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
    }
}
