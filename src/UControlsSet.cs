/*
 * Component that stores one viewpoint and sends it to a UControls rig. Play builds a fresh
 * UControlsData, converting angle and target into world space when the viewpoint is local to this
 * object.
 */
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 视角设置(保存的视角)
    /// </summary>
    [AddComponentMenu("")]
    public sealed class UControlsSet : MonoBehaviour {

        [SerializeField] UControls m_Target;
        [SerializeField] UControlsData m_Data = new UControlsData();
        [SerializeField] bool m_IsLocal = false;

        #region property
        /// <summary>
        /// 控制中心
        /// </summary>
        public UControls target { get { return m_Target; } set { m_Target = value; } }
        /// <summary>
        /// 视角数据
        /// </summary>
        public UControlsData data { get { return m_Data; } }
        /// <summary>
        /// 数据是否在本物体的坐标系中(随房间移动、旋转)
        /// </summary>
        public bool isLocal { get { return m_IsLocal; } set { m_IsLocal = value; } }
        #endregion

        #region method
        /// <summary>
        /// 移动到此视角
        /// </summary>
        public void Play() {
            // A new object keeps the world-space conversion below from overwriting the stored
            // values; m_Target must be set before Play.
            UControlsData d = new UControlsData();
            d.m_Mode = m_Data.m_Mode;
            d.m_Distance = m_Data.m_Distance;
            d.m_LimitDis = m_Data.m_LimitDis;
            // Local angles add this object's yaw: stored 10 with the object turned 90 gives 100.
            d.angleHA = m_IsLocal ? m_Data.angleHA + transform.eulerAngles.y : m_Data.angleHA;
            d.limitHA = m_Data.limitHA;
            d.m_AngleVA = m_Data.m_AngleVA;
            d.m_LimitVA = m_Data.m_LimitVA;
            // TransformPoint applies this object's position, rotation and scale to the stored
            // target.
            d.m_TgtPos = m_IsLocal ? transform.TransformPoint(m_Data.m_TgtPos) : m_Data.m_TgtPos;
            d.m_TgtCanCtrl = m_Data.m_TgtCanCtrl;
            d.m_TgtCtrlRadius = m_Data.m_TgtCtrlRadius;
            d.m_HasGravity = m_Data.m_HasGravity;
            d.time = m_Data.time;
            // The callback is the same delegate as the stored one.
            d.onFinished = m_Data.onFinished;
            m_Target.MoveTo(d);
        }
        #endregion
    }
}
