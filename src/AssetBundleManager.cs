/*
 * Loads asset bundles one at a time through a single coroutine. Add and Priority put bundles into
 * a shared queue and start the worker if none is running. The worker takes the head of the queue
 * and downloads it into its cache file when no valid cached copy exists, then loads it from that
 * file. Loaded bundles are kept so UnloadAll can release them, and Init stops the worker before
 * unloading.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 资源包队列:一次加载一个包,有缓存时从缓存加载,否则下载到缓存后加载。
    /// </summary>
    public static class AssetBundleManager {
        static List<AssetBundleBase> m_Queue = new List<AssetBundleBase>();
        static List<AssetBundleBase> m_Loaded = new List<AssetBundleBase>();
        static Coroutine m_Run = null;
        /// <summary>
        /// Set only while a load from file is in flight, so UnloadAll can also release the bundle
        /// of a load that has not yet been handed to its AssetBundleBase.
        /// </summary>
        static AssetBundleCreateRequest m_Request = null;

        /// <summary>
        /// 初始化(重新开始;数据版本改变时缓存已被清除)
        /// </summary>
        public static void Init(string version) {
            UCoroutine.Stop(m_Run);
            m_Run = null;
            // The worker is stopped first so it cannot add to the loaded list while that list is
            // being emptied.
            UnloadAll(false);
        }
        /// <summary>
        /// 加入队列
        /// </summary>
        public static void Add(AssetBundleBase assetBundle) {
            // Bundles already loaded or already waiting are not queued twice, but Run is still
            // called so an idle worker picks up anything waiting.
            if (!assetBundle.isDone && !m_Queue.Contains(assetBundle)) {
                m_Queue.Add(assetBundle);
            }
            Run();
        }
        /// <summary>
        /// 优先加载
        /// </summary>
        public static void Priority(AssetBundleBase assetBundle) {
            // Removing before inserting at the head moves a queued bundle forward instead of
            // duplicating it; an already loaded bundle moved here is dropped by the worker when
            // reached.
            m_Queue.Remove(assetBundle);
            m_Queue.Insert(0, assetBundle);
            Run();
        }
        /// <summary>
        /// 卸载所有包
        /// </summary>
        public static void UnloadAll(bool unloadAllLoadedObjects) {
            m_Queue.Clear();
            if (m_Request != null && m_Request.assetBundle != null) { m_Request.assetBundle.Unload(unloadAllLoadedObjects); }
            m_Request = null;
            m_Loaded.ForEach(ab => {
                ab.assetBundle.Unload(unloadAllLoadedObjects);
                ab.assetBundle = null;
            });
            m_Loaded.Clear();
        }
        static void Run() {
            // A non-null m_Run means a worker is active; it is cleared when the worker drains the
            // queue, so Run does not start a second one beside it.
            if (m_Run == null && m_Queue.Count > 0) {
                m_Run = UCoroutine.Start(Internal_Run());
            }
        }
        static IEnumerator Internal_Run() {
            while (m_Queue.Count > 0) {
                AssetBundleBase ab = m_Queue[0];
                m_Queue.RemoveAt(0);
                // A loaded bundle can still reach the queue through Priority, so it is skipped
                // here.
                if (ab.isDone) { continue; }
                if (!ab.beCached) {
                    // The address is joined by plain concatenation, so Global.url must end with
                    // its own separator: url "A/", project "7", bundle "scene" gives
                    // "A/assetbundles/7/scene".
                    WWW www = new WWW(string.Format("{0}assetbundles/{1}/{2}", Global.url, Manager.projectID, ab.name));
                    yield return www;
                    if (!string.IsNullOrEmpty(www.error)) {
                        Debug.LogError(ab.name + "下载失败：" + www.error);
                        // A failed download goes to the back of the queue and is retried after one
                        // second, letting other bundles go first; it keeps retrying until it
                        // succeeds or the queue is cleared.
                        m_Queue.Add(ab);
                        yield return new WaitForSeconds(1f);
                        continue;
                    }
                    File.WriteAllBytes(ab.cacheFile, www.bytes);
                }
                m_Request = AssetBundle.LoadFromFileAsync(ab.cacheFile);
                yield return m_Request;
                ab.assetBundle = m_Request.assetBundle;
                m_Request = null;
                // If loading from the cache file gives no bundle, the entry is neither kept as
                // loaded nor queued again.
                if (ab.isDone) { m_Loaded.Add(ab); }
            }
            m_Run = null;
        }
    }
}
