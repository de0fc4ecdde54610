/*
 * Holds the UI panels and canvas parts set in the Inspector, loads them in a fixed order and
 * switches the main canvas on or off. Init first fetches the project's view count from the server,
 * then initializes the portrait, main and room panels, each waiting for the previous step to
 * finish. Show hides or reveals the canvas group and puts the portrait view in the opposite state.
 */
namespace VELNELIA.VALDEZO
{
    using LitJson;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    public sealed class MUI : MonoBehaviour
    {
        [SerializeField]
        private EventSystem m_EventSystem;
        [SerializeField]
        internal MUILoading loading;
        [SerializeField]
        internal MUIMain main;
        [SerializeField]
        internal MUIRoom room;
        [SerializeField]
        internal MUILabel label;
        [SerializeField]
        private RectTransform m_CanvasRectTransform;
        [SerializeField]
        private Canvas m_Canvas;
        [SerializeField]
        private CanvasScaler m_CanvasScaler;
        [SerializeField]
        internal MUIBeginDownload download;
        [SerializeField]
        internal CanvasGroup canvasGroup;
        [SerializeField]
        private MUIPortrait portrait;

        /// <summary>
        /// Posts Manager.projectID and stores the returned scanCount as a string; on a request
        /// error it only logs, leaving projectScanCount as it was.
        /// </summary>
        private IEnumerator QueryProjectScanCnt()
        {
            WWWForm postData = new WWWForm();
            postData.AddField("projectId", Manager.projectID);
            UWWW www = new UWWW(Global.url + "project/queryProjectScanCnt.action", postData);
            yield return www.WaitComplete();
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("获取楼盘浏览量出错：" + www.error);
            }
            else
            {
                JsonData data = JsonMapper.ToObject(www.text)["scanCount"];
                projectScanCount = data.ToString();
            }
        }

        internal IEnumerator Init()
        {
            // A failed count request still ends its coroutine normally, so the panel inits below
            // run regardless.
            yield return UCoroutine.Start(QueryProjectScanCnt());
            yield return UCoroutine.Start(portrait.Init());
            yield return UCoroutine.Start(main.Init());
            yield return UCoroutine.Start(room.Init());
        }

        internal void Show(bool active)
        {
            if (active)
            {
                canvasGroup.alpha = 1f;
                canvasGroup.blocksRaycasts = true;
            }
            else
            {
                // Zero alpha alone would still catch clicks; turning off blocksRaycasts lets input
                // pass through the hidden canvas.
                canvasGroup.alpha = 0f;
                canvasGroup.blocksRaycasts = false;
            }
            // The portrait view always takes the opposite state to the canvas group.
            portrait.Show(!active);
        }

        public EventSystem eventSystem
        {
            get
            {
                return this.m_EventSystem;
            }
        }

        public CanvasScaler canvasScaler
        {
            get
            {
                return this.m_CanvasScaler;
            }
        }

        public Canvas canvas
        {
            get
            {
                return this.m_Canvas;
            }
        }

        public RectTransform canvasRectTransform
        {
            get
            {
                return this.m_CanvasRectTransform;
            }
        }

        /// <summary>
        /// Stays null until QueryProjectScanCnt succeeds, the only place that sets it.
        /// </summary>
        public string projectScanCount { get; private set; }
    }
}
