/*
 * Forwards a named call with its arguments to a script function of the hosting web page through
 * Application.ExternalCall.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    /// <summary>
    /// 调用原生应用的方法
    /// </summary>
    public static class ExternalCall
    {
        public static void Method(string name, params object[] args)
        {
            Application.ExternalCall(name, args);
        }
    }
}
