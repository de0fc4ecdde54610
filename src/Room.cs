/*
 * Sets up a room: its camera controls, view panels, trigger sets and meshes loaded from an asset
 * bundle. Awake makes the overlook controls the default and hides the walk controls. Start
 * initialises the cameras, moves the helper objects and views under this object, and points their
 * targets at the active controls. It then hides the box, wall and type boxes and finally
 * deactivates the room itself. Update shows the size labels only while size mode is on and the
 * view angle is steep enough. Load and Unload fill and release the light and other mesh holders,
 * and isDone marks completion.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace VELNELIA.VALDEZO {

	[AddComponentMenu("")]
	public sealed class Room : NetAssetBundle {

		[SerializeField]
		private Controls m_Controls;
		[SerializeField]
		private UControls m_OverLookCtrls;
		[SerializeField]
		private UControls m_WalkCtrls;

		[SerializeField]
		private UControlsSet m_TypeView;
		[SerializeField]
		private UControlsSet m_WalkView;
		[SerializeField]
		private UControlsSet m_OverLookView;
		[SerializeField]
		private UControlsSet m_WallView;


		[SerializeField]
		private UControlsSet m_SizeView;
		[SerializeField]
		private GameObject m_SizeObject;

		[SerializeField]
		private UControlsSet[] m_Triggers;

		[SerializeField]
		private GameObject m_Box;
		[SerializeField]
		private GameObject m_Wall;
		[SerializeField]
		private GameObject m_OtherMesh;
		[SerializeField]
		private GameObject m_LightMesh;

		[HideInInspector,SerializeField]
		private GameObjectBundleData m_LightMeshInfo = new GameObjectBundleData();
		[HideInInspector,SerializeField]
		private GameObjectBundleData m_OtherMeshInfo = new GameObjectBundleData();

		[SerializeField]
		private AssetBundleBase m_AssetBundle = new AssetBundleBase();
		[SerializeField]
		private UDictionaryGameObject m_TypeBox = new UDictionaryGameObject();

		private bool m_IsDone = false;
		private List<GameObject> m_SizeLabelGOList = new List<GameObject>();

		public Controls controls { get { return m_Controls; } }
		public override AssetBundleBase assetBundle { get { return m_AssetBundle; } }
		public UControlsSet[] triggers { get { return m_Triggers; } }
		public UDictionaryGameObject typeBox { get { return m_TypeBox; } set { m_TypeBox = value; } }
		public override bool isDone { get { return m_IsDone; } }
		public UControlsSet typeView { get { return m_TypeView; } }
		public UControlsSet walkView { get { return m_WalkView; } }
		public UControlsSet sizeView { get { return m_SizeView; } }
		public GameObject sizeObject { get { return m_SizeObject; } }
		public UControlsSet overLookView { get { return m_OverLookView; } }
		public UControlsSet wallView { get { return m_WallView; } }
		public GameObject box { get { return m_Box; } }
		public GameObject wall { get { return m_Wall; } }

		private void Awake () {

			// The slot is filled only when none was assigned in the inspector, so a serialized
			// choice wins over the overlook default.
			if(m_OverLookCtrls != null && m_Controls.controls == null){
				m_Controls.controls = m_OverLookCtrls;
			}

			if(m_WalkCtrls!=null){
				m_WalkCtrls.gameObject.SetActive(false);
			}
		}

		private void Start () {
			// Camera setup runs only in play mode.
			if(Application.isPlaying){
				m_Controls.Init();
			}
			if(m_SizeObject != null){
				m_SizeObject.SetActive(false);
				// Passing true also collects labels under inactive parents, such as the size
				// object hidden on the line above.
				m_SizeLabelGOList = GetComponentsInChildren<Label3D>(true).Select(l=>l.gameObject).ToList();
			}
			box.gameObject.SetActive(false);
			box.layer = 13;
			box.transform.SetParent(transform);
			controls.controls.transform.SetParent(transform);
			controls.controls.speedDis = 0.1f;
			controls.controls.speedTgt = 0.1f;
			box.transform.SetParent(transform);
			wall.transform.SetParent(transform);
			if(m_LightMesh != null){
				m_LightMesh.transform.SetParent(transform);
			}
			box.SetActive(false);
			wall.SetActive(false);

			typeView.transform.SetParent(transform);
			// The type view follows the manager's shared controls. The views below follow this
			// room's controls in local mode.
			m_TypeView.target = Manager.main.controls;

			if(sizeView != null){
				sizeView.transform.SetParent(transform);
			}

			wallView.transform.SetParent(transform);
			overLookView.transform.SetParent(transform);

			m_Triggers.ToList().ForEach((t)=>{
				t.target = m_Controls.controls;
			});

			walkView.transform.SetParent(transform);
			walkView.target = m_Controls.controls;
			walkView.isLocal = true;

			overLookView.target = m_Controls.controls;
			overLookView.isLocal = true;

			wallView.target = m_Controls.controls;
			wallView.isLocal = true;
			
			m_TypeBox.ToList().ForEach((kvp)=>{
				kvp.value.SetActive(false);
				kvp.value.layer = 13;
			});
			// Deactivation comes last, so the room starts hidden with all of its wiring already
			// done.
			gameObject.SetActive(false);
		}



		/// <summary>
		/// The labels switch only when the manager and UI exist and size mode is on; otherwise they
		/// keep their last state. The test is strictly greater than 55: angleVA 60 shows the
		/// labels, and exactly 55 hides them.
		/// </summary>
		private void Update () {
			if(
				Manager.instance != null &&
				Manager.ui != null &&
				Manager.ui.room.func.size.isOn
			){
				if(controls.controls.data.angleVA > 55f){
					m_SizeLabelGOList.ForEach((l)=>{
						// Checking the current state first avoids calling SetActive every frame on
						// labels that are already in the wanted state.
						if(!l.activeInHierarchy){
							l.SetActive(true);
						}
					});
				}else{
					m_SizeLabelGOList.ForEach((l)=>{
						if(l.activeInHierarchy){
							l.SetActive(false);
						}
					});
				}
			}


		}

		/// <summary>
		/// The light mesh is loaded only when a holder is assigned, and always before the other
		/// mesh. Each clone keeps its prefab's local transform under its holder.
		/// </summary>
		public override IEnumerator Load () {
            while (!assetBundle.isDone) {
                yield return new WaitForEndOfFrame();
			}

			if(m_LightMesh != null){
				m_LightMeshInfo.assetEvent = (go)=>{
					GameObject g = GameObject.Instantiate(go);
					Transform t = g.transform;
					Transform p = go.transform;
					g.transform.parent = m_LightMesh.transform;
					t.localPosition = p.localPosition;
					t.localEulerAngles = p.localEulerAngles;
					t.localScale = p.localScale;
					return g;
				};
				yield return UCoroutine.Start(m_LightMeshInfo.Load(assetBundle));
			}

			m_OtherMeshInfo.assetEvent = (go)=>{
				GameObject g = GameObject.Instantiate(go);
				Transform t = g.transform;
				Transform p = go.transform;
				g.transform.parent = m_OtherMesh.transform;
				t.localPosition = p.localPosition;
				t.localEulerAngles = p.localEulerAngles;
				t.localScale = p.localScale;
				return g;
			};
			yield return UCoroutine.Start(m_OtherMeshInfo.Load(assetBundle));
			yield return new WaitForEndOfFrame();
			m_IsDone = true;
		}

		/// <summary>
		/// Both data sets are released even if the light mesh was never loaded. isDone clears only
		/// after unused assets are unloaded.
		/// </summary>
		public override IEnumerator Unload () {
			m_LightMeshInfo.Unload();
			m_OtherMeshInfo.Unload();

			AsyncOperation async = Resources.UnloadUnusedAssets();
			yield return async;
			m_IsDone = false;
		}

		/// <summary>
		/// Adds a "Remove Component" context-menu item that only logs a message.
		/// </summary>
		[ContextMenu("Remove Component")]
		private void RemoveComponent(){
			Debug.Log("Room不能被移除。");
		}


		/// <summary>
		/// Serializable holder for the active UControls and for the two cameras that Init derives
		/// from it.
		/// </summary>
		[Serializable]
		public sealed class Controls {

			[SerializeField]
			private UControls m_Controls;

			private Camera m_OutCam;
			private Camera m_InCam;

			public UControls controls { get { return m_Controls; } internal set { m_Controls = value; } }
			public Camera outCamera { get { return m_OutCam; } }
			public Camera inCamera { get { return m_InCam; } }

			/// <summary>
			/// The controls must already be set, as Awake does, because their dirCamera becomes the
			/// inner camera and gets a SizeCamera.
			/// </summary>
			internal void Init(){

				m_InCam = m_Controls.dirCamera;
				m_InCam.nearClipPlane = 0.05f;
				if(m_InCam.GetComponent<SizeCamera>() == null){
					m_InCam.gameObject.AddComponent<SizeCamera>();
				}

				// The outer camera is the child named Camera. If there is none, a new OutCam is
				// created at zero offset under the inner camera.
				Transform outT = m_Controls.dirCamera.transform.Find("Camera");
				if(outT == null){
					m_OutCam = new GameObject("OutCam").AddComponent<Camera>();
					outT = m_OutCam.transform;
					outT.parent = m_InCam.transform;
					outT.localPosition = Vector3.zero;
					outT.localEulerAngles = Vector3.zero;
					outT.localScale = Vector3.one;
				}

				m_OutCam = outT.GetComponent<Camera>();
				m_OutCam.farClipPlane = 5000f;
				if(m_OutCam.GetComponent<FlareLayer>() == null){
					m_OutCam.gameObject.AddComponent<FlareLayer>();
				}

				// Culling masks are set only when a Manager instance exists.
				if(Manager.instance != null){
					m_InCam.cullingMask = 4096;
					m_OutCam.cullingMask = 3840;
				}

				// The outer camera draws first. The inner camera, which clears only depth, then
				// draws over that image.
				m_OutCam.depth = 0;
				m_InCam.depth = 1;
				m_InCam.clearFlags = CameraClearFlags.Depth;
			}

		}
	}

}
