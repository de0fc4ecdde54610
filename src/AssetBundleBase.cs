/*
 * Describes one named asset bundle. It gives where its cached copy lives under
 * NetworkDataManager.cachePath and whether that copy matches the server's recorded size. It also
 * holds the loaded AssetBundle, which AssetBundleManager assigns once a load from the cache file
 * succeeds.
 */
using System;
using System.IO;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 资源包
    /// </summary>
    [Serializable]
    public sealed class AssetBundleBase {
        [SerializeField] string m_Name = string.Empty;

        public AssetBundleBase() { }
        public AssetBundleBase(string name) { m_Name = name; }

        /// <summary>
        /// 包名
        /// </summary>
        public string name { get { return m_Name; } }
        /// <summary>
        /// 是否已加载
        /// </summary>
        public bool isDone { get { return assetBundle != null; } }
        /// <summary>
        /// 缓存文件的路径
        /// </summary>
        internal string cacheFile { get { return NetworkDataManager.cachePath + "/" + m_Name; } }
        /// <summary>
        /// 是否已缓存(缓存文件存在,且大小与服务器的文件信息相同)
        /// </summary>
        public bool beCached {
            get {
                string size;
                if (!File.Exists(cacheFile)) { return false; }
                // The cached file counts as valid when the server lists no size for this name, or
                // when the file's byte length as a decimal string equals the listed size; e.g.
                // 2048 bytes against "2048" is cached, against "2000" is not.
                return !NetworkDataManager.fileInfo.TryGetValue(m_Name, out size) || new FileInfo(cacheFile).Length.ToString() == size;
            }
        }
        public AssetBundle assetBundle { get; internal set; }
    }
}
