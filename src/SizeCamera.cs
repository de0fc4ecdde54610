/*
 * Draws overlay lines after the camera finishes rendering, in edit mode as well as play mode. A
 * single static list is shared by every instance, and each Size entry in it adds its own segment
 * inside one GL.LINES batch in one color. The line material and the font are built lazily, once,
 * and hidden.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;
    using System.Collections.Generic;
    
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    public class SizeCamera : MonoBehaviour
    {
        private static Material lineMaterial;

        static internal Color lineColor = Color.cyan;
        static internal Color textColor = new Color(0.9f, 0.9f, 0.9f, 1f);
        static private Font m_Font = null;
        /// <summary>
        /// The DrawLine calls on these entries run between GL.Begin and GL.End, so they should only
        /// emit vertices.
        /// </summary>
        static internal List<Size> scaleList = new List<Size>();

        static internal Font font
        {
            get
            {
                // The font is made on first access and then reused; HideAndDontSave keeps it out
                // of the hierarchy and out of saved scenes.
                if (m_Font == null)
                {
                    m_Font = Font.CreateDynamicFontFromOSFont("Arial", 14);
                    m_Font.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Font;
            }
        }

        private static void CreateLineMaterial()
        {
            if (!lineMaterial)
            {
                // Uses alpha blending with no depth writes and no culling, and binds vertex color
                // so that GL.Color takes effect.
                lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
                    "SubShader { Pass {" +
                    "     Blend SrcAlpha OneMinusSrcAlpha" +
                    "     ZWrite Off Cull Off Fog { Mode Off }" +
                    "     BindChannels {" +
                    "      Bind \"vertex\", vertex Bind \"color\", color }" +
                    "} } }");
                lineMaterial.hideFlags = HideFlags.HideAndDontSave;
                lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
            }
        }
        
        // Will be called after all regular rendering is done
        void OnPostRender()
        {
            CreateLineMaterial();
            // SetPass has to come before GL.Begin, or the lines will not be drawn with this
            // material.
            lineMaterial.SetPass(0);

            //Draw Lines
            GL.Begin(GL.LINES);
            GL.Color(lineColor);
            scaleList.ForEach(s => s.DrawLine());
            GL.End();
        }
    }
}
