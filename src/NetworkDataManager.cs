/*
 * Keeps a per-project asset-bundle cache directory and a small config file recording the cache
 * version, whether the cache can load offline, and file name/size pairs. Init resets state and
 * reads the config, then CheckVersionAndInternet compares the stored version with the server's,
 * wiping the cache when they differ. After that, AssetBundleManager is initialized with the
 * resolved version. Load must follow Init: it loads the Data bundle with server data, then the
 * Main bundle and scene, and marks the cache usable offline. The config line has the form
 * "version,1or0,name:size&name:size".
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

namespace VELNELIA.VALDEZO {

	/// <summary>
	/// 网络包管理。
	/// </summary>
	[AddComponentMenu("")]
	public sealed class NetworkDataManager : MonoBehaviour {
        /// <summary>
        /// Recreated in Init so that every load begins with fresh bundle descriptors.
        /// </summary>
        static AssetBundleBase m_DataAssetBundle = new AssetBundleBase("Data");
        static AssetBundleBase m_MainAssetBundle = new AssetBundleBase("Main");
        static bool m_IsDone = false;

        /// <summary>
        /// 文件信息
        /// </summary><remarks>格式：{名字——大小}。</remarks>
        public static Dictionary<string, string> fileInfo { get; private set; }
        /// <summary>
        /// 缓存路径地址
        /// </summary>
        public static string cachePath { get; private set; }
        /// <summary>
        /// 数据版本
        /// </summary>
        public static string version { get; private set; }
        /// <summary>
        /// 是否能离线加载
        /// </summary>
        public static bool canOfflineLoad { get; private set; }
        /// <summary>
        /// 离用户状态
        /// </summary>
        public static bool offline { get; private set; }
        /// <summary>
        /// 是否完成
        /// </summary>
        public static bool isDone {
            get { return m_IsDone; }
            private set { m_IsDone = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>协程</returns>
        /// <param name="id">项目ID</param>
        public static IEnumerator Init(string id) {
            m_DataAssetBundle = new AssetBundleBase("Data");
            m_MainAssetBundle = new AssetBundleBase("Main");
            fileInfo = new Dictionary<string, string>();
            isDone = false;
            offline = false;
            // The path uses Manager.projectID, not the id argument.
            cachePath = Application.temporaryCachePath + "/AssetBundles/" + Manager.projectID;
            if (!Directory.Exists(cachePath)) {
                Directory.CreateDirectory(cachePath);
            }
            // Read from the config before the version check, which may still set it to false.
            canOfflineLoad = GetCanOffline();
            yield return UCoroutine.Start(CheckVersionAndInternet(id));//检查网络,检查数据版本,检查完毕后检查完毕。
            AssetBundleManager.Init(version);
            yield return new WaitForEndOfFrame();
        }
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="id">项目ID</param>
        /// <returns>协程</returns>
        public static IEnumerator Load(string id) {
            // No usable cache and version "0" means neither the server nor the cache gave a
            // version. Every coroutine is then stopped and this one yields forever, so nothing
            // loads.
            if (!canOfflineLoad && version == "0") {//不能离线,缓存版本是0(说明原本就没缓存)。
                UCoroutine.StopAll();
                while (true) { yield return new WaitForEndOfFrame(); }
            }
            yield return UCoroutine.Start(LoadData(id));
            yield return UCoroutine.Start(LoadMain(id));
        }
        static IEnumerator LoadMain(string id) {
            AssetBundleManager.Add(m_MainAssetBundle);
            // Main is loaded only after its bundle finishes, and Manager.main is checked one frame
            // after the additive scene load.
            while (!m_MainAssetBundle.isDone) { yield return new WaitForEndOfFrame(); }
            AsyncOperation async = Application.LoadLevelAdditiveAsync("Main");
            yield return async;
            yield return new WaitForEndOfFrame();
            if (Manager.main != null) {
                AssetBundleManager.Add(Manager.main.outMesh.assetBundle);
                // Only room bundles not already cached are queued, and they are not awaited; only
                // outMesh is awaited before the config records the cache as offline-loadable.
                Manager.main.room.values.ToList().ForEach(ao => { if (!ao.assetBundle.beCached) { AssetBundleManager.Add(ao.assetBundle); } });
                while (!Manager.main.outMesh.assetBundle.isDone) { yield return new WaitForEndOfFrame(); }
                SetConfig(version, true, fileInfo);
                isDone = true;
            } else {
                Debug.LogError("main Scene不包含MMain组件！");
                Debug.Log("再此加入弹窗提示是否重新下载，如果否跳转到下载按钮");
            }
        }
        static IEnumerator LoadData(string id) {
            string roomTypeData = string.Empty;
            string roomData = string.Empty;
            // When offline, both strings stay empty and Data.Init gets empty server data. Failed
            // requests are only logged and leave their string empty.
            if (Application.internetReachability != NetworkReachability.NotReachable && !offline) {
                WWWForm form = new WWWForm();
                form.AddField("projectId", id);
                UWWW www = new UWWW(Global.url + "unity3d/loadModeInfo.action", form);
                Debug.LogFormat("开始下载户型数据");
                yield return www.WaitComplete();
                if (string.IsNullOrEmpty(www.error)) { roomTypeData = www.text; } else { Debug.LogError(www.error); }
                www = new UWWW(Global.url + "unity3d/loadRoomInfo.action", form);
                Debug.LogFormat("开始下载房间数据");
                yield return www.WaitComplete();
                if (string.IsNullOrEmpty(www.error)) { roomData = www.text; } else { Debug.LogError(www.error); }
            }
            AssetBundleManager.Add(m_DataAssetBundle);
            while (!m_DataAssetBundle.isDone) { yield return new WaitForEndOfFrame(); }
            // The Data asset is read from the finished bundle and combined with the two server
            // texts in Data.Init.
            AssetBundleRequest request = m_DataAssetBundle.assetBundle.LoadAssetAsync<Data>("Data");
            yield return request;
            yield return UCoroutine.Start(Data.Init((Data)request.asset, roomTypeData, roomData));
        }
        /// <summary>
        /// 检查网络
        /// </summary>
        /// <returns>协程</returns>
        public static IEnumerator CheckVersionAndInternet(string id) {
            // Starts from the stored version and file list, treats the device as offline until the
            // base URL answers, and then asks the server for the version and the file list.
            string configVersion = GetVersion();
            fileInfo = GetFileInfo();
            offline = true;
			WWW ping = new WWW(Global.url);
            yield return ping;
            if (string.IsNullOrEmpty(ping.error)) {
                offline = false;
                Debug.Log("ping 服务器成功");
            } else {
                Debug.LogError(ping.error);
            }
            if (!offline) {
                WWWForm form = new WWWForm();
                form.AddField("projectId", Manager.projectID);
                string osName = "1";//需要传特定的值给服务器(需要与服务器商谈)。
                string director = "Android";//需要传特定的值给服务器(需要与服务器商谈)。
                form.AddField("osName", osName);
                UWWW www = new UWWW(Global.url + "unity3d/getVersion.action", form, true);
                Debug.Log("获取版本信息");
                yield return www.WaitComplete();
                if (string.IsNullOrEmpty(www.error)) {
                    version = JsonMapper.ToObject(www.text)["version"].ToString();
                } else {
                    // If the version request fails, the stored version is kept and the device is
                    // treated as offline; the file-info request is still sent.
                    offline = true;
                    version = configVersion;
                }
                form = new WWWForm();
                form.AddField("projectId", Manager.projectID);
                form.AddField("director", director);
                www = new UWWW(Global.url + "unity3d/loadFileInfo.action", form);
                yield return www.WaitComplete();
                if (string.IsNullOrEmpty(www.error)) {
                    fileInfo = new Dictionary<string, string>();
                    JsonData jd = JsonMapper.ToObject(www.text)["data"];
                    for (int i = 0, count = jd.Count; i < count; i++) {
                        JsonData newJD = jd[i];
                        // Dictionary.Add throws if the server lists the same name twice.
                        fileInfo.Add(newJD["name"].ToString(), newJD["size"].ToString());
                    }
                } else {
                    // On failure the file list read from the config is kept.
                    offline = true;
                }
            } else {
                version = configVersion;
            }
            
            // The cache is invalid when the version changed or is "0". For example, stored "3" and
            // server "4" deletes and recreates the directory. On a fresh install the stored value
            // is "0", so nothing is deleted, but offline loading is still turned off.
            if (version != configVersion || version == "0") {
                if (configVersion != "0") {
                    Directory.Delete(cachePath, true);
                    Directory.CreateDirectory(cachePath);
                }
                canOfflineLoad = false;
            }
            // canOfflineLoad is still true here only if it was stored as true and the version
            // matched.
            SetConfig(version, canOfflineLoad, fileInfo);
        }
        private static string GetConfigPath() {
            string path = cachePath + "/" + "LocalInfo".GetHashCode().ToString();
            // A missing file is created with "0,", which splits into ["0", ""]. GetVersion then
            // returns "0" and GetCanOffline returns false.
            if (!File.Exists(path)) {
                UTools.WriteText(path, string.Format("{0},{1}", "0", string.Empty));
            }
            return path;
        }
        /// <summary>
        /// For example, version "4", true and {a:10, b:20} write "4,1,a:10&amp;b:20". Names and
        /// sizes must not contain ',', ':' or '&amp;', or they will not read back correctly.
        /// </summary>
        private static void SetConfig(string version, bool canOffline, Dictionary<string, string> fileInfo) {
            string fileInfoStr = string.Empty;
            List<KeyValuePair<string, string>> list = fileInfo.ToList();
            for (int i = 0, count = list.Count;i < count; i++) {
                KeyValuePair<string, string> x = list[i];
                if (i == 0) {
                    fileInfoStr += string.Format("{0}:{1}", x.Key, x.Value);
                } else {
                    fileInfoStr += string.Format("&{0}:{1}", x.Key, x.Value);
                }
            }
            UTools.WriteText(GetConfigPath(), string.Format("{0},{1},{2}", version, canOffline ? "1" : "0", fileInfoStr));
        }
        /// <summary>
        /// Writes the file-info text exactly as given, without reformatting it.
        /// </summary>
        private static void SetConfig(string version, bool canOffline, string fileInfoStr) {
            UTools.WriteText(GetConfigPath(), string.Format("{0},{1},{2}", version, canOffline ? "1" : "0", fileInfoStr));
        }
        private static void SetVersion(string version) {
            // Rewrites only the version. If the stored line has no third field, the file info is
            // written as empty.
            string[] info = UTools.ReadText(GetConfigPath()).Split(',');
            try {
                SetConfig(version, info[1] == "1", info[2]);
            } catch {
                SetConfig(version, info[1] == "1", string.Empty);
            }
        }
        private static void SetCanOffline(bool canOffline) {
            // Rewrites only the offline flag, keeping the version and, if present, the file info.
            string[] info = UTools.ReadText(GetConfigPath()).Split(',');
            try {
                SetConfig(info[0], canOffline, info[2]);
            } catch {
                SetConfig(info[0], canOffline, string.Empty);
            }
            
        }
        private static void SetFileInfo(Dictionary<string, string> fileInfo) {
            string[] info = UTools.ReadText(GetConfigPath()).Split(',');
            SetConfig(info[0], info[1] == "1", fileInfo);
        }
        private static string GetVersion() {
            string[] info = UTools.ReadText(GetConfigPath()).Split(',');
            return info[0];
        }
        private static bool GetCanOffline() {
            // A line with no second field throws IndexOutOfRangeException here; the default "0,"
            // gives an empty field, which reads as false.
            string[] info = UTools.ReadText(GetConfigPath()).Split(',');
            return info[1] == "1";
        }
        private static Dictionary<string, string> GetFileInfo() {
            Dictionary<string, string> info = new Dictionary<string, string>();
            try {
                // The catch covers the whole loop, so a malformed entry stops parsing there and
                // keeps the pairs added before it. The default "0," has no third field and yields
                // an empty dictionary.
                string[] infos = UTools.ReadText(GetConfigPath()).Split(',')[2].Split('&');
                for (int i = 0, count = infos.Length; i < count; i++) {
                    string str = infos[i];
                    string[] prs = str.Split(':');
                    info.Add(prs[0], prs[1]);
                }
            } catch { }
            return info;
        }
	}
}
