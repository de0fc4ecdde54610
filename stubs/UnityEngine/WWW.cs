// Stand-in for the Unity 5 engine (UnityEngine): WWW (real HTTP in a background thread), WWWForm, AsyncOperation.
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
        public bool isDone => m_Done;
        /// <summary>
        /// This stub reports only 0 or 1, while Unity reports load progress in between and holds at
        /// 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress => m_Done ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class WWWForm
    {
        readonly StringBuilder m_Data = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            if (m_Data.Length > 0) m_Data.Append('&');
            m_Data.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data => Encoding.UTF8.GetBytes(m_Data.ToString());
    }

    public class WWW : IDisposable
    {
        internal static readonly object s_Lock = new object();
        internal static int s_InFlight;
        volatile bool m_Done;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data) { }
        // A POST when postData is given (application/x-www-form-urlencoded), a GET otherwise.
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            lock (s_Lock) s_InFlight++;
            new Thread(() => Run(postData)) { IsBackground = true }.Start();
        }

        void Run(byte[] postData)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(url);
                if (req.RequestUri.IsLoopback) req.Proxy = null;
                if (postData != null)
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse r) { resp = r; }
                using (resp)
                using (var ms = new MemoryStream())
                {
                    resp.GetResponseStream().CopyTo(ms);
                    m_Bytes = ms.ToArray();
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

        public string url { get; }
        public bool isDone => m_Done;
        /// <summary>
        /// This stub reports progress only as 0 or 1, while Unity reports intermediate download
        /// progress.
        /// </summary>
        public float progress => m_Done ? 1f : 0f;
        public string error => m_Done ? m_Error : null;
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        /// <summary>
        /// Dispose does nothing here, so the background request still runs to completion, while
        /// Unity's Dispose aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}
