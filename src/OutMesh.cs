/*
 * Loads the outdoor meshes from an asset bundle in stages and undoes them on unload. Awake moves
 * the other-mesh holder and every build entry's object under this object. Load waits for the
 * bundle and instantiates the other-mesh asset under its holder. It then instantiates each
 * m_BuildInfos entry under meshes held by m_Build and static-batches the whole hierarchy. isDone
 * turns true only after that sequence ends. Unload clears the lightmaps, releases both sets of
 * data and resets isDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VELNELIA.VALDEZO {

	[AddComponentMenu("")]
	public sealed class OutMesh : NetAssetBundle {

		[SerializeField]
		private GameObject m_OtherMesh;
		
		[HideInInspector,SerializeField]
		private List<GameObjectBundleData> m_BuildInfos = new List<GameObjectBundleData>();
		[HideInInspector,SerializeField]
		private GameObjectBundleData m_OtherMeshInfo = new GameObjectBundleData();

        [SerializeField]
		private AssetBundleBase m_AssetBundle = new AssetBundleBase("OutMesh");
        [SerializeField]
        private UDictionaryBuild m_Build = new UDictionaryBuild();

        private bool m_IsDone = false;
        public override AssetBundleBase assetBundle { get { return m_AssetBundle; } }
        public override bool isDone { get { return m_IsDone; } }
        public UDictionaryBuild build { get { return m_Build; } }

        private void Awake () {
            m_OtherMesh.transform.SetParent(transform);

            m_Build.m_Values.ForEach((v)=>{
                v.gameObject.transform.SetParent(transform);
            });
		}

		/// <summary>
		/// If the bundle is not finished, an error is logged but loading still waits frame by frame
		/// rather than stopping.
		/// </summary>
		public override IEnumerator Load () {
			if(!assetBundle.isDone){
				Debug.LogError("OutMesh.isDownloadDone == false,没有下载完毕！");
				while(!assetBundle.isDone){
					yield return new WaitForEndOfFrame();
				}
			}

            yield return new WaitForEndOfFrame();
			// The clone is reparented first and then given the prefab's local position, rotation
			// and scale, so it sits under m_OtherMesh as the prefab sat under its own parent.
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
            // Entries load one after another, because each Load is awaited before the next
            // callback is set.
            int count = m_BuildInfos.Count;
			for(int i = 0; i < count; i++){
				GameObjectBundleData buildInfo = m_BuildInfos[i];
				buildInfo.assetEvent = (go)=>{
					GameObject g = GameObject.Instantiate(go);
					Transform t = g.transform;
					Transform p = go.transform;
					g.transform.parent = m_Build[i].value.mesh.transform;
					t.localPosition = p.localPosition;
					t.localEulerAngles = p.localEulerAngles;
					t.localScale = p.localScale;
					return g;
				};
				yield return UCoroutine.Start(buildInfo.Load(assetBundle));
			}
            m_IsDone = true;

			// Combine runs after m_IsDone is set, over all children of this object, including the
			// meshes just instantiated.
			StaticBatchingUtility.Combine(gameObject);
		}

		public override IEnumerator Unload () {
			StopAllCoroutines();

			// Assigning an empty array drops every lightmap in the scene, not only the ones that
			// came with this bundle.
			LightmapSettings.lightmaps = new LightmapData[0];
			m_OtherMeshInfo.Unload();
			m_BuildInfos.ForEach((bi)=>{
				bi.Unload();
			});

			AsyncOperation async = Resources.UnloadUnusedAssets();
			yield return async;
            // isDone turns false only after Unity finishes unloading unused assets.
            m_IsDone = false;
        }
	}

}
