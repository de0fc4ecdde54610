/*
 * Abstract component for a bundle that loads and unloads through coroutines and reports completion
 * through isDone.
 */
using System.Collections;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    public abstract class NetAssetBundle : MonoBehaviour {
        public abstract AssetBundleBase assetBundle { get; }
		public abstract bool isDone { get; }
        public abstract IEnumerator Load();
        public abstract IEnumerator Unload();
    }
}
