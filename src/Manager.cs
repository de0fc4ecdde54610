/*
 * Singleton component that holds the static session state for one opened project and drives its
 * load and unload. That state covers ids, user, network permission and the active build, unit,
 * room and room-type selection. LoadProject parses the incoming info string and starts Init, which
 * initializes the UI and then runs CheckNetwork. CheckNetwork uses NetworkDataManager's cache and
 * connectivity result to either start Internal_LoadProject or only show the download panel,
 * leaving BeginLoad for later. Internal_LoadProject shows paced progress while
 * NetworkDataManager.Load runs, enables controls and starts main.Load. The active-selection
 * setters cascade, so the build must be set before the unit, and the unit before the room.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO {
    [AddComponentMenu("")]
    public sealed class Manager : MonoBehaviour {

        /// <summary>
        /// Inspector data for cameras and layers; ToString prints each mask's raw integer value and
        /// the roombox layer, one per line.
        /// </summary>
        [Serializable]
        internal sealed class Settings {
            //ControlSet数据。
            public UControlsSet lookRoomView = null;
            //房间物体所在层(该层只有房间可见)
            public LayerMask roomInCamLayer;
            //刷墙纸的房间物体所在层
            public LayerMask roomOutCamLayer;
            //主摄像机看到的信息
            public LayerMask mainCamLayer;
            //GVR的主摄像机
            public GameObject vrCamera;
            //房间的盒子所在层。
            public int roomboxLayer = 13;

            public override string ToString() {
                return string.Format(
                    "roomInCamLayer:{0}\nroomOutCamLayer:{1}\nmainCamLayer:{2}\nroomboxLayer:{3}\n", 
                    roomInCamLayer.value, roomOutCamLayer.value, mainCamLayer.value, roomboxLayer
                );
            }
        }

		/// <summary>
		/// Set by the first Manager to run Awake and cleared in OnDestroy; every static accessor
		/// that goes through instance needs it to be non-null.
		/// </summary>
		static Manager m_instance = null;
		/// <summary>
		/// Dialog state: -2 means idle, -1 means a dialog is open and unanswered, and 0 or 1 is the
		/// answer stored by DisplayDialogReturn(string).
		/// </summary>
		static int m_DisplayDialogReturn = -2;
        /// <summary>
        /// Backs isDone; in this code it is only ever reset to false, during Internal_Unload.
        /// </summary>
        bool m_IsDone = false;
        [SerializeField] MUI m_UI;
        [SerializeField] internal Settings setings = new Settings();

		/// <summary>
		/// 项目名
		/// </summary>
		public static string projectName { get; private set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public static string userID { get; private set; }
        /// <summary>
        /// 运营商流量下载
        /// </summary>
        public static bool carrierNetworkDownload { get; private set; }
        /// <summary>
        /// 是否为远程
        /// </summary>
        public static bool isRemote { get { return Manager.remoteUserID == "0"; } }
        /// <summary>
        /// 远程用户ID
        /// </summary>
        public static string remoteUserID { get; private set; }
        /// <summary>
        /// 是否能控制视角
        /// </summary>
        public static bool isCtrl { get; private set; }
        /// <summary>
        /// 现在显示的户型名
        /// </summary>
        public static string activeRoomTypeName {
            // Gives an empty string, not null, when no room type is active.
            get { return activeRoomTypeData == null ? string.Empty : activeRoomTypeData.name; }
            // Null or empty clears the selection; any other value is looked up through Data, so
            // Data must already be initialized.
            internal set {
                if (string.IsNullOrEmpty(value)) {
                    activeRoomTypeData = null;
                } else {
                    activeRoomTypeData = Data.GetRoomTypeData(value);
                }
            }
        }
        /// <summary>
        /// 现在激活的户型
        /// </summary>
        public static RoomTypeData activeRoomTypeData { get; private set; }
        /// <summary>
        /// 现在激活的楼栋名
        /// </summary>
        public static string activeBuildName {
            get { return activeBuildData == null ? string.Empty : activeBuildData.name; }
            internal set {
                if (string.IsNullOrEmpty(value)) {
                    activeBuildData = null;
                } else {
                    activeBuildData = Data.GetBuildData(value);
                }
            }
        }
        /// <summary>
        /// 现在激活的楼栋数据
        /// </summary>
        public static BuildData activeBuildData { get; private set; }
        /// <summary>
        /// 现在激活的单元名
        /// </summary>
        public static string activeUnitName {
            get { return activeUnitData == null ? string.Empty : activeUnitData.name; }
            // A non-empty value is resolved through activeBuildData, so a build must already be
            // active or this throws a NullReferenceException.
            internal set {
                if (string.IsNullOrEmpty(value)) {
                    activeUnitData = null;
                } else {
                    activeUnitData = activeBuildData.GetUnit(value);
                }
            }
        }
        /// <summary>
        /// 现在激活的单元
        /// </summary>
        public static BuildData.Unit activeUnitData { get; private set; }
        /// <summary>
        /// 现在激活的房间编号
        /// </summary>
        public static string activeRoomNumber {
            get { return activeRoomData == null ? string.Empty : activeRoomData.number; }
            // A non-empty value is resolved through activeUnitData, so a unit must be active
            // first.
            internal set {
                if (string.IsNullOrEmpty(value)) {
                    activeRoomData = null;
                } else {
                    activeRoomData = activeUnitData.GetRoomData(value);
                }
            }
        }
        /// <summary>
        /// 现在激活的房间
        /// </summary>
        public static RoomData activeRoomData { get; private set; }
		/// <summary>
		/// 界面管理
		/// </summary>
		public static MUI ui { get { return instance.m_UI; } }

        public static Main main { get; internal set; }
		/// <summary>
		/// 项目编号
		/// </summary>
		public static string projectID { get; private set; }
        /// <summary>
        /// 是否已经完成加载
        /// </summary>
        public static bool isDone {
            // Reads through instance, so it is only valid while a Manager component exists.
            get { return instance.m_IsDone; }
            private set { instance.m_IsDone = value; }
        }

        internal static Manager instance { get { return m_instance; } }

		#region other projects
		public static void Order() {
		}
		/// <summary>
		/// Forwards the room id unchanged to the external "openPlan" call.
		/// </summary>
		public static void OpenPlan(string roomID) {
			ExternalCall.Method("openPlan", roomID);
		}
		/// <summary>
		/// A stored answer (0 or 1) is discarded first, and a new dialog is sent only from the idle
		/// state. A second call made while one is still pending (-1) therefore does nothing.
		/// </summary>
		public static void DisplayDialog(string message,string ok,string cancel) {
			if(m_DisplayDialogReturn == 0 || m_DisplayDialogReturn == 1) {
				m_DisplayDialogReturn = -2;
			}
			if(m_DisplayDialogReturn == -2) {
				ExternalCall.Method("displayDialog",message,ok,cancel);
				m_DisplayDialogReturn = -1;
			}
		}
		/// <summary>
		/// Callers poll this value each frame; -1 means keep waiting.
		/// </summary>
		public static int DisplayDialogReturn() {
			return m_DisplayDialogReturn;
		}
		#endregion

		#region as
        /// <summary>
        /// info holds five comma-separated fields in this order: project id, name, base URL,
        /// carrier flag and user id. For example, fields "12", "Demo", a URL, "1", "7" give
        /// carrierNetworkDownload true. Fewer than five fields throw before Init starts.
        /// remoteUserID "0" makes isRemote true.
        /// </summary>
        public void LoadProject(string info) {
            string[] allInfo = info.Split(',');
			projectID = allInfo[0];
			projectName = allInfo[1];
			Global.url = allInfo[2];
			carrierNetworkDownload = allInfo[3] == "1";
			userID = allInfo[4];
			remoteUserID = "0";
			isCtrl = false;
			UCoroutine.Start(Init());
        }
		/// <summary>
		/// int.Parse throws on text that is not an integer.
		/// </summary>
		public void DisplayDialogReturn(string value) {
			m_DisplayDialogReturn = int.Parse(value);
		}
		/// <summary>
		/// If Main does not exist yet, the flag is preset so that it will not auto-rotate when it
		/// awakes; otherwise its rotation is stopped directly.
		/// </summary>
		public void Begin() {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			ui.Show(true);
			if (main == null) {
				Main.autoRotateOnAwake = false;
			} else {
				main.StopRotate();
			}
            if (ui.download != null) {
                ui.download.back.gameObject.SetActive(true);
            }
		}
		/// <summary>
		/// Mirrors Begin: portrait orientation, hidden UI, rotation resumed or preset to start, and
		/// the back button hidden.
		/// </summary>
		public void End() {
			Screen.orientation = ScreenOrientation.Portrait;
			ExternalCall.Method("unityBack");
            ui.Show(false);
			if (main == null) {
				Main.autoRotateOnAwake = true;
			} else {
				main.BeginRotate();
			}
            if (ui.download != null) {
                ui.download.back.gameObject.SetActive(false);
            }
		}
		public void ActiveRoom(string data) {
			Debug.Log("ActiveChoose:" + data);
		}
		public void Reload() {
			UCoroutine.Start(Internal_Reload());
		}
		#endregion
		/// <summary>
		/// Reloads the "Start" scene asynchronously and finishes when the load completes.
		/// </summary>
		static IEnumerator Internal_Reload() {
			AsyncOperation async = Application.LoadLevelAsync("Start");
			yield return async;
		}
		/// <summary>
		/// All running coroutines are stopped first, so no load coroutine keeps touching state
		/// while it is cleared.
		/// </summary>
		public void Unload() {
			UCoroutine.StopAll();
			UCoroutine.Start(Internal_Unload());
		}
        /// <summary>
        /// Waits for main to unload before any static state is cleared.
        /// </summary>
        static IEnumerator Internal_Unload() {
			if (main != null) {yield return UCoroutine.Start(main.Unload());}
			projectName = string.Empty;
			projectID = string.Empty;
			isDone = false;
			// The unit is cleared before the build; assigning an empty name already nulls the
			// matching data field.
			activeUnitName = string.Empty;
			activeUnitData = null;
			activeRoomTypeName = string.Empty;
			activeRoomTypeData = null;
			activeRoomNumber = string.Empty;
			activeRoomData = null;
			activeBuildName = string.Empty;
			activeBuildData = null;
			Data.Clear();
            // Asset bundles are released with false, then unused assets are freed and one frame
            // passes before the app quits and the host is told to pause.
            AssetBundleManager.UnloadAll(false);
            AsyncOperation async = Resources.UnloadUnusedAssets();
            yield return async;
            yield return new WaitForEndOfFrame();
			Application.Quit();
			ExternalCall.Method("makePauseUnity");
        }
        #region internal load
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>协程</returns>
        static IEnumerator Init() {
			// Controls stay locked until Internal_LoadProject finishes.
			UControls.canCtrl = false;
			yield return UCoroutine.Start(ui.Init());
            yield return UCoroutine.Start(CheckNetwork());
		}
        /// <summary>
        /// 检查网络
        /// </summary>
        /// <returns>协程</returns>
        static IEnumerator CheckNetwork() {
			// Three outcomes. If the cache can load offline, loading starts at once. If the device
			// is offline, unreachable, or on a carrier network without permission, only the panel
			// is shown and loading waits for an outside BeginLoad call. Otherwise the panel is
			// shown and loading starts.
			yield return UCoroutine.Start(NetworkDataManager.Init(projectID));
            if (NetworkDataManager.canOfflineLoad) {
				BeginLoad();
                ui.download.Show(false, false, true, true);
            } else {
                if (NetworkDataManager.offline || (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork && !carrierNetworkDownload) || Application.internetReachability == NetworkReachability.NotReachable) {
                    ui.download.Show(true, false, false, false);
                } else {
                    ui.download.Show(false, true, true, false);
					BeginLoad();
                }
            }
		}
		public static void BeginLoad() {
			UCoroutine.Start(Internal_LoadProject());
		}
		static IEnumerator Internal_LoadProject() {
			// The download coroutine runs concurrently; this routine only paces the bar and
			// watches NetworkDataManager.isDone.
			Coroutine cor = UCoroutine.Start(NetworkDataManager.Load(projectID));
            if (!NetworkDataManager.canOfflineLoad) {
				const float Duration = 20f;///< 20秒。
				float duration = Duration;
				// Each frame adds deltaTime/duration and then lengthens duration by 0.1. At 30 fps
				// the first step is about 0.033/20 ≈ 0.0017; after 100 frames, with duration 30, a
				// step is about 0.0011. The bar therefore slows and caps at 0.9, which Clamp
				// returns exactly, so the equality test works.
				float factor = .0f;
				while (!NetworkDataManager.isDone) {
					if (factor != .9f) {
						factor += Time.deltaTime / duration;///< 随着时间消耗进度
						duration += .1f;///< 每次加载慢0.1秒，超时时间增加
						factor = Mathf.Clamp(factor, 0f, .9f);
						ui.download.Progress(factor);
					} else {///< 超时处理
						// At 0.9 the routine polls the dialog every frame. An answer of 1 leaves
						// the loop, waits 10 seconds, and reopens the dialog if the load is still
						// running. An answer of 0 stops the load and restarts from CheckNetwork.
						DisplayDialog("网速不给力，请耐心等待或检查您的网络！", "等待", "重试");
						while (true) {
							int dialogReturn = DisplayDialogReturn();
							if (dialogReturn == -1) {
								yield return new WaitForEndOfFrame();
							} else if (dialogReturn == 1) {
								break;
							} else if (dialogReturn == 0) {
								UCoroutine.Stop(cor);
								UCoroutine.Start(Manager.CheckNetwork());
								yield break;
							}
						}
						yield return new WaitForSeconds(10f);
					}
					yield return new WaitForEndOfFrame();
				}
                /// 此处为了让进度条流畅的恢复到1
                while (factor != 1f) {///< 从 .9f 到 1f恒定时间2秒过渡。
                    if (factor != 1f) {
                        factor += Time.deltaTime / 2f;
                        factor = Mathf.Clamp(factor, 0f, 1f);
                        ui.download.Progress(factor);
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
            // Also waits for the load to finish on the offline path, which skips the paced bar.
            yield return cor;
            ui.download.Progress(1f);
            yield return new WaitForSeconds(.1f);
			// With no rooms, the room-type button is disabled.
			if (main.room.Count == 0) { ui.main.func.roomTypeButton.interactable = false; }
			UControls.canCtrl = true;
            yield return new WaitForEndOfFrame();
            // The panel hide and main.Load are both started and not awaited, so they run side by
            // side.
            UCoroutine.Start(ui.download.Hide());
            UCoroutine.Start(main.Load());
		}
		#endregion

		#region monobehaviour
		/// <summary>
		/// A second Manager removes only its own component, not its GameObject, and returns before
		/// touching the UI. The surviving instance hides the UI, caps the frame rate and asks the
		/// host for the project.
		/// </summary>
		void Awake() {
			if(m_instance == null){
				m_instance = this;
			}else {
				Destroy(this);
				Debug.LogWarning(string.Format (
					"{0}.MMannager be destroyed,because MMannager has been added on {1}(GameObject).",
					name,
					m_instance.name
				));
				return;
			}
			ui.Show(false);
			Application.targetFrameRate = 30;
			ExternalCall.Method("loadProject");
		}
		/// <summary>
		/// Repeats the duplicate check every frame, for components that did not go through Awake as
		/// the first instance.
		/// </summary>
		void LateUpdate(){
			if(instance != this){
				Destroy(this);
				Debug.LogWarning(string.Format (
					"{0}.Mannager be destroyed,because Mannager has been added on {1}(GameObject).",
					name,
					instance.name
				));
			}
		}
		void OnDestroy() {
			// Only the registered instance clears the static reference.
			if(m_instance == this){ m_instance = null; }
		}
		void Start() {}
		#endregion
	}
}
