/*
 * Static values shared across the program: the server address used to build download addresses,
 * and a font created on first use and reused afterwards.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    /// <summary>
    /// 全局数据
    /// </summary>
    public static class Global
    {
        private static Font m_Font = null;

        /// <summary>
        /// 服务器地址
        /// </summary>
        public static string url { get; set; }

        /// <summary>
        /// 界面字体
        /// </summary>
        public static Font font
        {
            get
            {
                // Unity's null check also treats a destroyed font as null, so the font is created
                // again in that case.
                if (m_Font == null)
                {
                    m_Font = Font.CreateDynamicFontFromOSFont("Arial", 14);
                }
                return m_Font;
            }
        }
    }
}
