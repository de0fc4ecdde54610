/*
 * Build list panel for one room type. Clone copies this object under the same parent and attaches
 * the room type data. Load creates one toggle per build entry and reports them through
 * loadComplete. Unload hides the panel, then destroys the toggles and the panel itself.
 * roomTypeData must be set through Clone before Load runs, because Load reads its buildList.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    sealed class MUIMainRoomTypeBuild : MonoBehaviour
    {
        public delegate void Callback(List<MUIMainRoomTypeBuildToggle> toggleList);

        public Callback loadComplete;
        public UIPlayTween playTween;
        public CanvasGroup canvasGroup;
        public ScrollRect list;
        public MUIMainRoomTypeBuildToggle toggle;
        public Toggle unActiveAll;

        [NonSerialized]
        public RoomTypeData roomTypeData;

        List<MUIMainRoomTypeBuildToggle> toggleList = new List<MUIMainRoomTypeBuildToggle>();

        public IEnumerator Load()
        {
            playTween.Play(true);
            // Raycasts are blocked as the panel starts to show; Unload releases them before its
            // closing tween starts.
            canvasGroup.blocksRaycasts = true;

            int i = 0, buildCount = roomTypeData.buildList.Count;
            while (i < buildCount)
            {
                var buildData = roomTypeData.buildList[i];
                var newToggle = toggle.Clone(roomTypeData.name, buildData);
                RectTransform rt = newToggle.GetComponent<RectTransform>();
                rt.SetParent(list.content);
                // SetParent keeps world scale by default, so the prototype's local scale is
                // restored after reparenting.
                rt.localScale = toggle.transform.localScale;
                toggleList.Add(newToggle);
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
            canvasGroup.blocksRaycasts = false;
            // Assigned rather than added, so only this wait flag reacts to the tween finishing.
            playTween.onFinishedEvent = delegate
            {
                finished = true;
            };
            playTween.Play(false);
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
            // The panel itself is destroyed as well, so a new panel must come from Clone before
            // loading again.
            Destroy(gameObject);
        }

        public MUIMainRoomTypeBuild Clone(RoomTypeData roomTypeData)
        {
            var obj = Instantiate(gameObject);
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetParent(gameObject.transform.parent);
            rect.CopyFrom(gameObject.GetComponent<RectTransform>());
            obj.name = String.Format("BuildList {0}", roomTypeData.name);

            var mui = obj.GetComponent<MUIMainRoomTypeBuild>();
            mui.roomTypeData = roomTypeData;

            return mui;
        }
    }
}
