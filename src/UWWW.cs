/*
 * Wraps a WWW request that starts at construction. Error and text are read straight from it, and
 * WaitComplete hands UCoroutine.Start a routine that yields the request and so ends when the
 * request does.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// WWW的封装
    /// </summary>
    public sealed class UWWW
    {
        private WWW m_WWW;

        public UWWW(string url, WWWForm form) : this(url, form, false)
        {
        }

        /// <param name="noCache">不使用缓存(在地址后加时间戳)</param>
        public UWWW(string url, WWWForm form, bool noCache)
        {
            if (noCache)
            {
                // "a?b=1" becomes "a?b=1&t=" followed by the tick count, and "a" becomes "a?t="
                // followed by it.
                url += (url.Contains("?") ? "&" : "?") + "t=" + DateTime.Now.Ticks;
            }
            m_WWW = new WWW(url, form);
        }

        public string error { get { return m_WWW.error; } }
        public string text { get { return m_WWW.text; } }

        /// <summary>
        /// 等待请求结束
        /// </summary>
        public Coroutine WaitComplete()
        {
            return UCoroutine.Start(Wait());
        }

        private IEnumerator Wait()
        {
            yield return m_WWW;
        }
    }
}
