/*
 * Runs coroutines on the shared UCoroutineObject host, so they run on that host rather than on the
 * caller. An instance chains the routines added to it, each waiting for the one added before.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// 协程工具:静态方法在UCoroutineObject上运行协程;实例按添加的顺序依次运行协程。
    /// </summary>
    public sealed class UCoroutine
    {
        private Coroutine m_Last;

        public static Coroutine Start(IEnumerator routine)
        {
            return UCoroutineObject.instance.StartCoroutine(routine);
        }

        public static void Stop(Coroutine routine)
        {
            // Null is ignored so callers can pass a field that was never started or was already
            // cleared.
            if (routine != null)
            {
                UCoroutineObject.instance.StopCoroutine(routine);
            }
        }

        public static void StopAll()
        {
            UCoroutineObject.instance.StopAllCoroutines();
        }

        /// <summary>
        /// 添加协程方法,在之前添加的协程结束后运行
        /// </summary>
        public void Add(Func<IEnumerator> method)
        {
            // E.g. Add(A) then Add(B): B's wrapper yields on A's wrapper, so B's method is only
            // called after A has finished.
            m_Last = Start(After(m_Last, method));
        }

        /// <summary>
        /// method is invoked only after previous is done, so the routine is created late.
        /// </summary>
        private static IEnumerator After(Coroutine previous, Func<IEnumerator> method)
        {
            if (previous != null)
            {
                yield return previous;
            }
            yield return Start(method());
        }
    }
}
