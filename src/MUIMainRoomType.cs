/*
 * Room type panel. Load shows the panel and builds one toggle per room type from the prototype
 * toggle, one per frame, then hands the list to loadComplete. Unload fades the panel out, waits
 * for the fade to end and destroys the created toggles. Show blocks raycasts at once when fading
 * in but releases them only after a fade out. The back button returns to the function panel and
 * topbar.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    sealed class MUIMainRoomType : MonoBehaviour
    {
        public delegate void Callback(List<MUIMainRoomTypeToggle> toggleList);

        public Callback loadComplete;
        public CanvasGroup canvasGroup;
        public ScrollRect list;
        public Toggle unActiveAll;
        public MUIMainRoomTypeToggle toggle;
        public MUIMainRoomTypeInfo info;
        public Button back;
        public UIPlayTween playTween;

        /// <summary>
        /// Clones made by Load, kept here until Unload destroys them. Calling Load again without
        /// Unload appends to this list.
        /// </summary>
        List<MUIMainRoomTypeToggle> toggleList = new List<MUIMainRoomTypeToggle>();

        void Start()
        {
            back.onClick.AddListener(BackOnClickEvent);
        }

        void BackOnClickEvent()
        {
            Manager.ui.main.func.Show(true);
            Show(false);
            Manager.ui.main.func.roomTypeButton.isOn = false;
            Manager.ui.main.topbar.Show(true);
        }

        public void Show(bool value)
        {
            if (!value)
            {
                // Raycasts stay blocked while fading out and are released only when the fade
                // completes.
                UITweenAlphaCG.Begin(gameObject, 0.3f, 0.0f).onFinishedEvent += delegate
                {
                    canvasGroup.blocksRaycasts = false;
                };
            }
            else
            {
                canvasGroup.blocksRaycasts = true;
                // Assigning instead of adding drops any raycast-release handler left by an earlier
                // fade out, so that handler cannot fire after this fade in.
                UITweenAlphaCG.Begin(gameObject, 0.3f, 1.0f).onFinishedEvent = null;
                playTween.Play(value);
            }
        }

        public IEnumerator Load()
        {
            Show(true);
            List<RoomTypeData> roomTypeList = Data.GetAllRoomTypeData();
            int i = 0, roomTypeCount = roomTypeList.Count;
            while (i < roomTypeCount)
            {
                RoomTypeData roomTypeData = roomTypeList[i];
                var newToggle = toggle.CloneWithData(roomTypeData, info);
                newToggle.transform.SetParent(list.content);
                toggleList.Add(newToggle);
                // One toggle per frame spreads a long list over several frames.
                yield return new WaitForEndOfFrame();
                i++;
            }
            if (loadComplete != null)
            {
                loadComplete.Invoke(toggleList);
            }
        }

        public IEnumerator Unload()
        {
            bool finished = false;
            Show(false);
            // Waits on the UITweenAlphaCG of this object, the one driven by the fade out that Show
            // just started.
            GetComponent<UITweenAlphaCG>().onFinishedEvent += delegate { finished = true; };
            while (!finished)
            {
                yield return new WaitForEndOfFrame();
            }
            int i = 0, count = toggleList.Count;
            while (i < count)
            {
                var t = toggleList[i];
                Destroy(t.gameObject);
                i++;
            }
            toggleList.Clear();
        }
    }
}
