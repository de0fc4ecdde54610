/*
 * Serializable viewpoint: mode, distance, horizontal and vertical angles with their limits, target
 * point, target control settings, gravity flag and move time, plus a callback for the end of a
 * move. Fields marked internal are read and written directly by UControls and UControlsSet;
 * horizontal angle, its limits and time are reached through properties.
 */
using System;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 控制数据(视角)
    /// </summary>
    [Serializable]
    public sealed class UControlsData {
        /// <summary>
        /// Orbit by default; in walk mode UControls treats the distance as 0.
        /// </summary>
        [SerializeField] internal UControlMode m_Mode = UControlMode.Orbit;
        /// <summary>
        /// By default the camera orbits 30 units from the target, with distance allowed from 5 to
        /// 100.
        /// </summary>
        [SerializeField] internal float m_Distance = 30f;
        [SerializeField] internal Vector2 m_LimitDis = new Vector2(5f, 100f);
        [SerializeField] float m_AngleHA = 0f;
        [SerializeField] Vector2 m_LimitHA = new Vector2(0f, 360f);
        /// <summary>
        /// Pitch of 30 degrees by default, limited to between 5 and 85.
        /// </summary>
        [SerializeField] internal float m_AngleVA = 30f;
        [SerializeField] internal Vector2 m_LimitVA = new Vector2(5f, 85f);
        [SerializeField] internal Vector3 m_TgtPos = Vector3.zero;
        [SerializeField] internal bool m_TgtCanCtrl = true;
        [SerializeField] internal float m_TgtCtrlRadius = 50f;
        [SerializeField] internal bool m_HasGravity = false;
        /// <summary>
        /// One-second moves by default; zero or less makes MoveTo place the rig at once and call
        /// the callback straight away.
        /// </summary>
        [SerializeField] float m_Time = 1f;

        /// <summary>
        /// 移动完成后的回调
        /// </summary>
        [NonSerialized] public Action onFinished;

        /// <summary>
        /// 控制模式
        /// </summary>
        public UControlMode mode { get { return m_Mode; } set { m_Mode = value; } }
        /// <summary>
        /// 距离
        /// </summary>
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        /// <summary>
        /// 距离限制(最小,最大)
        /// </summary>
        public Vector2 limitDis { get { return m_LimitDis; } set { m_LimitDis = value; } }
        /// <summary>
        /// 横向角度
        /// </summary>
        public float angleHA { get { return m_AngleHA; } set { m_AngleHA = value; } }
        /// <summary>
        /// 横向角度限制((0,360)为不限制)
        /// </summary>
        public Vector2 limitHA { get { return m_LimitHA; } set { m_LimitHA = value; } }
        /// <summary>
        /// 纵向角度
        /// </summary>
        public float angleVA { get { return m_AngleVA; } set { m_AngleVA = value; } }
        /// <summary>
        /// 纵向角度限制(最小,最大)
        /// </summary>
        public Vector2 limitVA { get { return m_LimitVA; } set { m_LimitVA = value; } }
        /// <summary>
        /// 目标点(世界坐标)
        /// </summary>
        public Vector3 tgtPos { get { return m_TgtPos; } set { m_TgtPos = value; } }
        /// <summary>
        /// 移动时间(秒,0为立即到达)
        /// </summary>
        public float time { get { return m_Time; } set { m_Time = value; } }
    }
}
