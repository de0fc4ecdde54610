/*
 * Camera rig: this object is the pivot and its yaw is the horizontal angle, while the child
 * direction camera carries the pitch and sits distance units behind the pivot along its own view.
 * Each frame, Update first feeds input to the distance, horizontal, vertical and target or walking
 * controllers, then applies their state to the transforms. MoveTo takes the mode and limits from a
 * viewpoint, then places the rig at once or eases it there in a coroutine. Input is blocked until
 * Finish runs the callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 控制中心(摄像机支架)
    /// </summary>
    [AddComponentMenu("")]
    public sealed class UControls : MonoBehaviour {

        [SerializeField] Camera m_DirCamera;
        [SerializeField] UControlsData m_Data = new UControlsData();
        [SerializeField] float m_Height = 1.6f;
        [SerializeField] CtrlDis m_Dis = new CtrlDis();
        [SerializeField] CtrlHA m_HA = new CtrlHA();
        [SerializeField] CtrlVA m_VA = new CtrlVA();
        [SerializeField] CtrlTgt m_Tgt = new CtrlTgt();
        [SerializeField] CtrlFPS m_FPS = new CtrlFPS();
        bool m_IsAutoMoving = false;
        Coroutine m_MoveCor;
        /// <summary>
        /// Static, so switching control off affects every rig at once.
        /// </summary>
        static bool m_CanCtrl = true;

        #region property
        /// <summary>
        /// 方向摄像机(子物体)
        /// </summary>
        public Camera dirCamera { get { return m_DirCamera; } }
        /// <summary>
        /// 当前控制数据
        /// </summary>
        public UControlsData data { get { return m_Data; } }
        /// <summary>
        /// 是否正在自动移动
        /// </summary>
        public bool isAutoMoving { get { return m_IsAutoMoving; } }
        /// <summary>
        /// 缩放速度
        /// </summary>
        public float speedDis { get { return m_Dis.speed; } set { m_Dis.speed = value; } }
        /// <summary>
        /// 平移速度
        /// </summary>
        public float speedTgt { get { return m_Tgt.speed; } set { m_Tgt.speed = value; } }
        /// <summary>
        /// 是否能控制视角
        /// </summary>
        public static bool canCtrl { get { return m_CanCtrl; } set { m_CanCtrl = value; } }
        #endregion

        #region method
        /// <summary>
        /// 移动到指定视角(data.time秒,0为立即到达)
        /// </summary>
        public void MoveTo(UControlsData data) {
            // A new move replaces one in progress; the replaced move's callback is not run.
            UCoroutine.Stop(m_MoveCor);
            m_MoveCor = null;
            // Mode and limits switch at once; distance, angles and target are what gets placed or
            // animated.
            m_Data.m_Mode = data.m_Mode;
            m_Data.m_LimitDis = data.m_LimitDis;
            m_Data.limitHA = data.limitHA;
            m_Data.m_LimitVA = data.m_LimitVA;
            m_Data.m_TgtCanCtrl = data.m_TgtCanCtrl;
            m_Data.m_TgtCtrlRadius = data.m_TgtCtrlRadius;
            m_Data.m_HasGravity = data.m_HasGravity;
            m_FPS.Init();
            if (data.time <= 0f) {
                Place(ToDistance(data), data.angleHA, data.m_AngleVA, data.m_TgtPos);
                Finish(data.m_TgtPos, data.onFinished);
                return;
            }
            m_IsAutoMoving = true;
            m_MoveCor = UCoroutine.Start(Moving(data));
        }
        IEnumerator Moving(UControlsData data) {
            // Targets are read into locals before the first yield, so later changes to the passed
            // object do not alter this move.
            float time = data.time;
            float toDis = ToDistance(data);
            float toHA = data.angleHA;
            float toVA = data.m_AngleVA;
            Vector3 toTgt = data.m_TgtPos;
            Action onFinished = data.onFinished;
            /// 从当前看到的横向角度出发,走最短的方向
            m_Data.angleHA = toHA - Mathf.DeltaAngle(transform.eulerAngles.y, toHA);
            // The horizontal controller is initialised again from the rewritten start angle before
            // it is animated.
            m_HA.Init(m_Data);
            float fromDis = m_Data.m_Distance;
            float fromHA = m_Data.angleHA;
            float fromVA = m_Data.m_AngleVA;
            Vector3 fromTgt = m_Data.m_TgtPos;
            float t = 0f;
            while (t < 1f) {
                yield return null;
                // time is above zero here because MoveTo handles zero and negative times itself;
                // the clamp makes the last step land exactly on 1.
                t = Mathf.Clamp(t + Time.deltaTime / time, 0f, 1f);
                // Smoothstep easing, slow at both ends: t 0.25 gives 0.15625, t 0.5 gives 0.5.
                float s = t * t * (3f - 2f * t);
                m_Data.m_Distance = Mathf.Lerp(fromDis, toDis, s);
                m_Data.angleHA = Mathf.Lerp(fromHA, toHA, s);
                m_Data.m_AngleVA = Mathf.Lerp(fromVA, toVA, s);
                m_Data.m_TgtPos = fromTgt + (toTgt - fromTgt) * s;
                // The coroutine runs on the shared coroutine host, not on this component, so it
                // can outlive this object; Unity's null check guards the transform access.
                if (m_Data.m_Mode == UControlMode.Walk && this != null) {
                    transform.position = m_Data.m_TgtPos;
                }
            }
            m_MoveCor = null;
            Finish(toTgt, onFinished);
        }
        void Finish(Vector3 tgtPos, Action onFinished) {
            m_Tgt.firstPos = tgtPos;
            m_IsAutoMoving = false;
            if (onFinished != null) {
                onFinished();
            }
        }
        /// <summary>
        /// 立即放到指定视角
        /// </summary>
        void Place(float distance, float angleHA, float angleVA, Vector3 tgtPos) {
            m_Data.m_Distance = distance;
            m_Data.angleHA = angleHA;
            m_Data.m_AngleVA = angleVA;
            m_Data.m_TgtPos = tgtPos;
            m_Dis.Init(m_Data);
            m_HA.Init(m_Data);
            transform.position = tgtPos;
            m_Tgt.Init(transform, m_Data);
            Transform cam = m_DirCamera.transform;
            Vector3 ce = cam.localEulerAngles;
            /// 读回的角度在[0,360)内,负的俯仰角交给CtrlVA平滑过去
            if (angleVA >= 0f && angleVA < 360f) {
                cam.localEulerAngles = new Vector3(angleVA, ce.y, ce.z);
                m_VA.Init(cam, m_Data);
                m_Data.m_AngleVA = angleVA;
            }
            Vector3 e = transform.eulerAngles;
            transform.eulerAngles = new Vector3(e.x, angleHA, e.z);
            // Puts the camera distance units back along its own view so it faces the pivot: with
            // pitch 30, no other rotation and distance 10, the local position is (0, 5, -8.66).
            cam.localPosition = cam.localRotation * new Vector3(0f, 0f, -distance);
        }
        /// <summary>
        /// 行走模式下距离为0
        /// </summary>
        static float ToDistance(UControlsData data) {
            // Distance 0 puts the camera on the pivot, giving a first-person view.
            return data.m_Mode == UControlMode.Walk ? 0f : data.m_Distance;
        }
        #region monobehaviour
        void Awake() {
            // A CharacterController is added when missing, so the walking controller always gets
            // one.
            CharacterController controller = GetComponent<CharacterController>();
            if (controller == null) {
                controller = gameObject.AddComponent<CharacterController>();
            }
            m_FPS.controller = controller;
            m_FPS.height = m_Height;
            m_FPS.Init();
            // The camera pitch is set from the serialized angle before Place, so a pitch Place
            // does not write, such as a negative one, still takes effect.
            m_DirCamera.transform.localEulerAngles = new Vector3(m_Data.m_AngleVA, 0f, 0f);
            Place(m_Data.m_Distance, m_Data.angleHA, m_Data.m_AngleVA, transform.position);
        }
        void Update() {
            bool walk = m_Data.m_Mode == UControlMode.Walk;
            // Input is read only when control is allowed and no move is animating; the apply steps
            // below run regardless, so animated values still reach the transforms.
            if (canCtrl && !m_IsAutoMoving) {
                m_Dis.Control(m_Data);
                m_HA.Control(m_Data);
                m_VA.Control(m_Data);
                if (walk) {
                    m_FPS.Control();
                } else {
                    m_Tgt.Control(transform, m_Data);
                }
            }
            // In walk mode the walking controller updates the pivot and the target point then
            // follows the pivot's position; otherwise the target controller is updated instead.
            if (walk) {
                if (!m_IsAutoMoving) {
                    m_FPS.Updates(transform, m_Data);
                }
                m_Data.m_TgtPos = transform.position;
            } else {
                m_Tgt.Updates(transform, m_Data);
            }
            // The horizontal controller gets the pivot and the vertical and distance controllers
            // get the camera, matching where Place puts yaw, pitch and offset.
            m_HA.Updates(transform, m_Data);
            m_VA.Updates(m_DirCamera.transform, m_Data);
            m_Dis.Updates(m_DirCamera.transform, m_Data);
        }
        #endregion
        #endregion
    }
}
