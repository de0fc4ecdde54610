/*
 * Drives the main scene. Awake points the camera controls at each building view, hides the four
 * feature panels, registers this object with Manager and may start an idle rotation. The rotation
 * coroutine and a touch watcher pass control back and forth through the stored coroutine handles:
 * a touch stops the rotation, and three seconds without a touch starts it again. A compass
 * coroutine runs while the component is enabled. Load and Unload bring the outer mesh and the
 * rooms in and out.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 主界面
    /// </summary>
    [AddComponentMenu("")]
    public sealed class Main : MonoBehaviour {

        [SerializeField] UControls m_Controls;
        [SerializeField] UControlsSet m_DefaultView;
        [SerializeField] OutMesh m_OutMesh;
        [SerializeField] MainFuncEvent m_Intro;
        [SerializeField] MainFuncEvent m_Supports;
        [SerializeField] MainFuncEvent m_Roads;
        [SerializeField] MainFuncEvent m_RoomType;
        [SerializeField] UDictionaryRoom m_Room = new UDictionaryRoom();
        /// <summary>
        /// These handles let StopRotate, BeginRotate and OnDisable stop the coroutine that is
        /// currently running.
        /// </summary>
        Coroutine m_CheckRotateDirectionCor;
        Coroutine m_AutoRotateCor;
        Coroutine m_CompassCor;
        /// <summary>
        /// Static, so the flag set through autoRotateOnAwake applies to every later Awake, not just
        /// one instance.
        /// </summary>
        static bool m_AutoRotateOnAwake = true;

        #region property
        /// <summary>
        /// 简介功能
        /// </summary>
        public MainFuncEvent intro { get { return m_Intro; } }
        /// <summary>
        /// 配套功能
        /// </summary>
        public MainFuncEvent supports { get { return m_Supports; } }
        /// <summary>
        /// 道路功能
        /// </summary>
        public MainFuncEvent roads { get { return m_Roads; } }
        /// <summary>
        /// 户型追踪
        /// </summary>
        public MainFuncEvent roomType { get { return m_RoomType; } }
        /// <summary>
        /// 外模
        /// </summary>
        public OutMesh outMesh { get { return m_OutMesh; } }
        /// <summary>
        /// 房间户型数据表
        /// </summary>
        public UDictionaryRoom room { get { return m_Room; } }
        /// <summary>
        /// 控制中心
        /// </summary>
        public UControls controls { get { return m_Controls; } }
        /// <summary>
        /// 默认视角
        /// </summary>
        public UControlsSet defaultView { get { return m_DefaultView; } }
        #endregion

        #region method
        void Awake() {
            // Awake runs before OnEnable, so re-enabling here makes OnEnable start the compass
            // coroutine even if the component was saved disabled.
            if (!enabled) {
                enabled = true;
            }
            if (m_Controls.dirCamera.GetComponent<FlareLayer>() == null) {
                m_Controls.dirCamera.gameObject.AddComponent<FlareLayer>();
            }
            m_Controls.dirCamera.cullingMask = 12032;
            // Every building's view gets these controls as its target, so playing any view moves
            // the same camera rig.
            m_OutMesh.build.ToList().ForEach(kvp => { kvp.value.view.target = m_Controls; });
            intro.Init();
            supports.Init();
            roads.Init();
            roomType.Init();
            controls.transform.SetParent(this.transform);
            Manager.main = this;
            if (autoRotateOnAwake) {
                BeginRotate();
            }
        }
        /// <summary>
        /// 开始自动转动
        /// </summary>
        public void BeginRotate() {
            // BeginRotate also stops the touch watcher, so that coroutine cannot start a second
            // rotation coroutine later.
            m_AutoRotateCor = UCoroutine.Start(AutoRotate());
            UCoroutine.Stop(m_CheckRotateDirectionCor);
        }
        /// <summary>
        /// 停止自动转动
        /// </summary>
        public void StopRotate() {
            UCoroutine.Stop(m_AutoRotateCor);
            UCoroutine.Stop(m_CheckRotateDirectionCor);
        }
        IEnumerator AutoRotate() {
            float va_V = 0;
            /// 矫正自动旋转参数
            m_DefaultView.Play();
            // Waits while the controls report automatic movement, so the default-view move started
            // just above finishes before the angles are changed.
            while (m_Controls.isAutoMoving) { yield return new WaitForEndOfFrame(); }
            while (true) {
                if (m_Controls.data.angleVA != 30f) {
                    // SmoothDamp eases the vertical angle toward 30 with a smoothing time of about
                    // two seconds, carrying its speed in va_V from frame to frame.
                    m_Controls.data.angleVA = Mathf.SmoothDamp(m_Controls.data.angleVA, 30f, ref va_V, 2f);/// 将纵向角度修正为30度
                    // Snaps to 30 within 0.1 (for example 29.95 becomes 30) and clears the speed,
                    // so damping stops.
                    if (Mathf.Abs(m_Controls.data.angleVA - 30f) < .1f) {
                        m_Controls.data.angleVA = 30f;
                        va_V = 0f;
                    }
                }
                // The angle turns at 5 degrees per second. At 60 frames per second that is about
                // 0.083 per frame.
                m_Controls.data.angleHA += Time.deltaTime * 5f;
                // Any touch hands control to the watcher and ends this coroutine.
                if (Input.touchCount != 0) {
                    m_CheckRotateDirectionCor = UCoroutine.Start(CheckRotateDirection());
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        IEnumerator CheckRotateDirection() {
            float time = Time.time;
            // Every frame with a touch resets the timestamp. If the last touch is at t=10,
            // rotation starts again at about t=13.
            while (Time.time - time < 3f) {/// 更新时间戳
                if (Input.touchCount != 0) {
                    time = Time.time;
                }
                yield return new WaitForEndOfFrame();
            }
            m_AutoRotateCor = UCoroutine.Start(AutoRotate());
        }
        public IEnumerator Load() {
            yield return new WaitForEndOfFrame();
            // The outer mesh load is started but not awaited, so the default view plays while the
            // load runs.
            UCoroutine.Start(outMesh.Load());
            m_DefaultView.Play();
        }
        public IEnumerator Unload() {
            // The outer mesh unloads first, then each room unloads in turn. The room count is read
            // once before the loop.
            yield return UCoroutine.Start(m_OutMesh.Unload());
            int i = 0;
            int count = m_Room.Count;
            while (i < count) {
                Room r = m_Room[i].value;
                yield return UCoroutine.Start(r.Unload());
                i++;
            }
        }
        #region monobehaviour
        void OnEnable() {
            m_CompassCor = UCoroutine.Start(CompassUpdate(controls.transform));
        }
        void OnDisable() {
            UCoroutine.Stop(m_CompassCor);
        }
        IEnumerator CompassUpdate(Transform ctrlTrans) {
            while (true) {
                // The compass is skipped until Manager and its UI exist.
                if (Manager.instance != null && Manager.ui != null) {
                    Vector3 v3 = Manager.ui.main.compass.eulerAngles;
                    // The compass z angle follows the controls' yaw plus 180. A yaw of 90 gives
                    // 270.
                    v3.z = ctrlTrans.eulerAngles.y + 180f;
                    Manager.ui.main.compass.eulerAngles = v3;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        #endregion
        #endregion
        internal static bool autoRotateOnAwake {
            get { return m_AutoRotateOnAwake; }
            set { m_AutoRotateOnAwake = value; }
        }
    }
}
