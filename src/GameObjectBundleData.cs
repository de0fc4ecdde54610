/*
 * Keeps the names of GameObject assets in a bundle and loads them in list order. Each loaded asset
 * is turned into a scene object through assetEvent, and the results are kept so Unload can destroy
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 资源包中的模型(GameObject资源)
    /// </summary>
    [Serializable]
    public sealed class GameObjectBundleData {
        [SerializeField] List<string> m_Names = new List<string>();
        [NonSerialized] List<GameObject> m_Objects = new List<GameObject>();

        /// <summary>
        /// 把加载的资源变为场景中的物体
        /// </summary>
        [NonSerialized] public Func<GameObject, GameObject> assetEvent;

        /// <summary>
        /// 加载每个资源
        /// </summary>
        public IEnumerator Load(AssetBundleBase assetBundle) {
            // Requires a loaded bundle and a set assetEvent; results are appended without
            // clearing, so a second Load without Unload keeps both sets of objects.
            for (int i = 0; i < m_Names.Count; i++) {
                AssetBundleRequest request = assetBundle.assetBundle.LoadAssetAsync<GameObject>(m_Names[i]);
                yield return request;
                m_Objects.Add(assetEvent((GameObject)request.asset));
            }
        }
        /// <summary>
        /// 销毁加载的物体
        /// </summary>
        public void Unload() {
            // Destroys the objects assetEvent returned, not the bundle assets, and empties the
            // list so a later Load starts fresh.
            m_Objects.ForEach(o => UnityEngine.Object.Destroy(o));
            m_Objects.Clear();
        }
    }
}
