/*
 * Draws a measuring bar in the scene and labels it with a number in metres. Enabling the component
 * registers it in SizeCamera.scaleList, and disabling it unregisters it. Refresh turns the
 * transform and the three public values into the points of a main line and two end ticks. It also
 * builds or updates a pair of hidden text labels placed at the middle of the line. DrawLine hands
 * those cached points to GL, and OnDrawGizmos recomputes the same points so the gizmo follows the
 * transform without a Refresh.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    [ExecuteInEditMode]
    [AddComponentMenu("My Flying/Size")]
    public class Size : MonoBehaviour
    {
        /// <summary>
        /// Each setter stores its value and then calls Refresh at once, so the cached points and
        /// the label update as soon as the value is assigned.
        /// </summary>
        public float offset
        {
            get { return m_Offset; }
            set
            {
                m_Offset = value;
                Refresh();
            }
        }

        public float distance
        {
            get { return m_Distance; }
            set
            {
                m_Distance = value;
                Refresh();
            }
        }

        /// <summary>
        /// Only the label shows this value; the drawn length comes from distance, so the text can
        /// read a number other than the bar's length.
        /// </summary>
        public float showValue
        {
            get { return m_ShowValue; }
            set
            {
                m_ShowValue = value;
                Refresh();
            }
        }

        /// <summary>
        /// A tick spans endLength across each endpoint: 70% of it lies behind the endpoint along
        /// local forward and 30% lies ahead of it.
        /// </summary>
        public const float endLength = 0.5f;
        public const float endCenter = 0.3f;
        public const int fontSize = 30;
        public const float characterSize = 0.3f;

        /// <summary>
        /// The text meshes and the font are created lazily in Refresh and destroyed in OnDisable,
        /// so a null field just means the next Refresh rebuilds it.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private TextMesh m_TextMeshFront = null;
        [HideInInspector]
        [SerializeField]
        private TextMesh m_TextMeshBack = null;
        [SerializeField]
        [HideInInspector]
        private Font m_Font = null;
        [SerializeField]
        private float m_Offset = 3;
        [SerializeField]
        private float m_Distance = 3;
        [SerializeField]
        private float m_ShowValue = 3;
        /// <summary>
        /// These six points are read by DrawLine. They hold current values only after a call to
        /// Refresh or OnDrawGizmos.
        /// </summary>
        private Vector3 m_Start = Vector3.zero;
        private Vector3 m_End = Vector3.zero;
        private Vector3 m_LeftStart = Vector3.zero;
        private Vector3 m_LeftEnd = Vector3.zero;
        private Vector3 m_RightStart = Vector3.zero;
        private Vector3 m_RightEnd = Vector3.zero;

        void OnEnable()
        {
            // The Contains check stops a second registration when the component is enabled again
            // while already listed.
            if (!SizeCamera.scaleList.Contains(this))
            {
                SizeCamera.scaleList.Add(this);
            }
            Refresh();
        }

        public void Refresh()
        {
            Transform thisTrans = transform;
            // Worked example: at the origin with no rotation and offset 3, m_Start is (0,0,3).
            // With distance 3, m_End is (0,3,3). The left tick runs from z 2.65 to 3.15 (3 minus
            // 0.35, 3 plus 0.15) at y 0, and the right tick covers the same z range at y 3.
            m_Start = thisTrans.position +
                      (thisTrans.rotation * Vector3.forward * offset);
            m_End = (thisTrans.rotation * Vector3.up * distance) + m_Start;
            m_LeftStart = m_Start - (thisTrans.rotation * Vector3.forward * endLength * 0.7f);
            m_LeftEnd = m_Start + (thisTrans.rotation * Vector3.forward * endLength * 0.3f);
            m_RightStart = m_End - (thisTrans.rotation * Vector3.forward * endLength * 0.7f);
            m_RightEnd = m_End + (thisTrans.rotation * Vector3.forward * endLength * 0.3f);
            // The midpoint, (0,1.5,3) in the example, is where both labels sit. The LowerCenter
            // anchor makes their text rest on this point.
            Vector3 center = (m_Start + m_End) * 0.5f;
            //=== 文字
            if (m_TextMeshFront == null)
            {
                // The name is built from the instance id plus a suffix. HideAndDontSave keeps the
                // object out of the hierarchy and out of saved scenes, so OnDisable must destroy
                // it by hand.
                m_TextMeshFront =
                    new GameObject(GetInstanceID().ToString() + "Front").AddComponent<TextMesh>();
                m_TextMeshFront.gameObject.hideFlags = HideFlags.HideAndDontSave;
                m_TextMeshFront.anchor = TextAnchor.LowerCenter;
                m_TextMeshFront.alignment = TextAlignment.Center;
                m_TextMeshFront.fontSize = fontSize;
                m_TextMeshFront.characterSize = characterSize;
            }
            if (m_TextMeshBack == null)
            {
                m_TextMeshBack =
                    new GameObject(GetInstanceID().ToString() + "Back").AddComponent<TextMesh>();
                m_TextMeshBack.gameObject.hideFlags = HideFlags.HideAndDontSave;
                m_TextMeshBack.anchor = TextAnchor.LowerCenter;
                m_TextMeshBack.alignment = TextAlignment.Center;
                m_TextMeshBack.fontSize = fontSize;
                m_TextMeshBack.characterSize = characterSize;
            }
            // A single font and a single material copy using the "Size Text" shader are assigned
            // to both labels. This only happens when the font is created, so labels rebuilt later
            // keep their default font.
            if (m_Font == null)
            {
                m_Font = Font.CreateDynamicFontFromOSFont("Arial", 14);
                m_Font.hideFlags = HideFlags.HideAndDontSave;
                Material fontMaterial = new Material(m_Font.material);
                fontMaterial.shader = Shader.Find("Size Text");
                m_TextMeshBack.font = m_Font;
                m_TextMeshBack.GetComponent<MeshRenderer>().material = fontMaterial;
                m_TextMeshFront.font = m_Font;
                m_TextMeshFront.GetComponent<MeshRenderer>().material = fontMaterial;
            }
            // Each label takes the owner's layer, so cameras that cull by layer show or hide the
            // labels together with the bar.
            m_TextMeshFront.gameObject.layer = gameObject.layer;
            m_TextMeshBack.gameObject.layer = gameObject.layer;
            m_TextMeshFront.color = SizeCamera.textColor;
            m_TextMeshBack.color = SizeCamera.textColor;
            m_TextMeshFront.transform.position = center;
            m_TextMeshBack.transform.position = center;
            // Each label looks along local right with local forward as its up, and the back label
            // looks the opposite way. The text therefore reads correctly from both sides of the
            // bar.
            m_TextMeshFront.transform.rotation = Quaternion.LookRotation(
                thisTrans.rotation * Vector3.right,
                thisTrans.rotation * Vector3.forward);
            m_TextMeshBack.transform.rotation = Quaternion.LookRotation(
                thisTrans.rotation * Vector3.right * -1,
                thisTrans.rotation * Vector3.forward);
            // The number is joined to the unit with default float formatting, so 3 becomes "3 m"
            // and 2.5 becomes "2.5 m".
            m_TextMeshFront.text = showValue + " m";
            m_TextMeshBack.text = showValue + " m";
        }

        void OnDisable()
        {
            if (SizeCamera.scaleList.Contains(this))
            {
                SizeCamera.scaleList.Remove(this);
            }
            // DestroyImmediate is used because Destroy does not run in edit mode. The shared
            // material is destroyed once, through the back label only, because the front label
            // uses the same instance.
            if (m_TextMeshBack != null)
            {
                DestroyImmediate(m_TextMeshBack.GetComponent<MeshRenderer>().sharedMaterial);
                DestroyImmediate(m_TextMeshBack.gameObject);
            }
            if (m_TextMeshFront != null)
            {
                DestroyImmediate(m_TextMeshFront.gameObject);
            }
            if (m_Font != null)
            {
                DestroyImmediate(m_Font);
            }
        }

        /// <summary>
        /// The three segments are emitted as consecutive vertex pairs: the main line, then the left
        /// tick, then the right tick. Calling this before Refresh or OnDrawGizmos emits zero
        /// vectors.
        /// </summary>
        internal void DrawLine()
        {
            GL.Vertex3(m_Start.x, m_Start.y, m_Start.z);
            GL.Vertex3(m_End.x, m_End.y, m_End.z);
            GL.Vertex3(m_LeftStart.x, m_LeftStart.y, m_LeftStart.z);
            GL.Vertex3(m_LeftEnd.x, m_LeftEnd.y, m_LeftEnd.z);
            GL.Vertex3(m_RightStart.x, m_RightStart.y, m_RightStart.z);
            GL.Vertex3(m_RightEnd.x, m_RightEnd.y, m_RightEnd.z);
        }

        /// <summary>
        /// The points are recomputed here rather than reused, so the gizmo tracks the transform
        /// even when Refresh has not run since it moved.
        /// </summary>
        void OnDrawGizmos()
        {
            Transform thisTrans = transform;
            m_Start = thisTrans.position +
                      (thisTrans.rotation * Vector3.forward * offset);
            m_End = (thisTrans.rotation * Vector3.up * distance) + m_Start;
            m_LeftStart = m_Start - (thisTrans.rotation * Vector3.forward * endLength * 0.7f);
            m_LeftEnd = m_Start + (thisTrans.rotation * Vector3.forward * endLength * 0.3f);
            m_RightStart = m_End - (thisTrans.rotation * Vector3.forward * endLength * 0.7f);
            m_RightEnd = m_End + (thisTrans.rotation * Vector3.forward * endLength * 0.3f);
            Gizmos.color = SizeCamera.lineColor;
            Gizmos.DrawLine(m_LeftStart, m_LeftEnd);
            Gizmos.DrawLine(m_RightStart, m_RightEnd);
            Gizmos.DrawLine(m_Start, m_End);
        }
    }
}
