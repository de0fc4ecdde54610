/*
 * Builds a scrolling list with one toggle for each active room in every unit of the assigned
 * BuildData, and later removes that list again. Clone copies this panel next to the template and
 * sets buildData, which must be set before Load runs. Load is run as a coroutine: it creates the
 * toggles over several frames and then passes the finished list to loadComplete. Unload waits for
 * the hide tween's finished event, destroys every toggle and then destroys the panel itself, so
 * each clone is used once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace VELNELIA.VALDEZO
{
    /// <summary>
    /// 户型具体楼号
    /// </summary>
    [AddComponentMenu("")]
    sealed class MUIMainRoomTypeRoom : MonoBehaviour
    {
        #region = Field =
        /// <summary>
        /// The callback gets the panel's own list instance, not a copy, so a subscriber holding it
        /// will see it emptied when Unload calls Clear.
        /// </summary>
        public delegate void Callback(List<MUIMainRoomTypeRoomToggle> toggleList);
        /// <summary>
        /// 初始化完成时的回调
        /// </summary>
        public Callback loadComplete;
        public UIPlayTween playTween;
        public CanvasGroup canvasGroup;
        public ScrollRect list;
        public MUIMainRoomTypeRoomToggle toggle;
        /// <summary>
        /// 非激活状态选项
        /// </summary>
        public Toggle unActiveAll;
        /// <summary>
        /// Not serialized, so Instantiate does not carry it over; Clone assigns it on the copy
        /// after instantiation.
        /// </summary>
        [System.NonSerialized]
        public BuildData buildData;
        /// <summary>
        /// Holds every toggle that Load creates so that Unload can destroy them; Load only appends
        /// to it.
        /// </summary>
        private List<MUIMainRoomTypeRoomToggle> toggleList = new List<MUIMainRoomTypeRoomToggle>();
        #endregion
        #region = Methods =
        /// <summary>
        /// 加载户型具体楼栋
        /// </summary>
        public IEnumerator Load()
        {
            playTween.Play(true);
            canvasGroup.blocksRaycasts = true;
            int uCount = buildData.units.Count;
            int rCount = 0;
            //遍历所有单元
            for (int i = 0; i < uCount; i++)
            {
                BuildData.Unit uData = buildData.units[i];
                rCount = uData.rooms.Count;
                for (int j = 0; j < rCount; j++)
                {
                    RoomData rData = uData.rooms[j];
                    // Inactive rooms get no toggle, so a unit with 3 rooms, one of them inactive,
                    // adds 2 entries.
                    if (!rData.active)
                    {
                        continue;
                    }
                    // The template toggle is cloned with the unit's name and the room data, then
                    // moved under the scroll view's content.
                    MUIMainRoomTypeRoomToggle newToggle = toggle.Clone(uData.name, rData);
                    newToggle.transform.SetParent(list.content);
                    toggleList.Add(newToggle);
                    // Yielding after each toggle spreads creation across frames. Two units with 3
                    // active rooms each take 6 per-toggle waits plus 2 per-unit waits, 8 frame
                    // ends in all.
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
            // Runs once, after all units are done; the null check lets Load run when nothing is
            // subscribed.
            if (loadComplete != null)
            {
                loadComplete.Invoke(toggleList);
            }
            yield break;
        }
        /// <summary>
        /// 卸载户型具体楼栋
        /// </summary>
        public IEnumerator Unload()
        {
            bool finished = false;
            // Replaces any earlier finished handler; the closure sets the local flag the wait loop
            // below polls.
            playTween.onFinishedEvent = delegate () { finished = true; };
            playTween.Play(false);
            canvasGroup.blocksRaycasts = false;
            // The toggles and the panel are destroyed only after the tween reports finished, so
            // the hide animation runs to the end.
            while (!finished)
            {
                yield return new WaitForEndOfFrame();
            }
            int count = toggleList.Count;
            for (int i = 0; i < count; i++)
            {
                MUIMainRoomTypeRoomToggle t = toggleList[i];
                Destroy(t.gameObject);
            }
            toggleList.Clear();
            // The panel destroys itself, so Load cannot be run again on this instance.
            Destroy(this.gameObject);
            yield break;
        }
        /// <summary>
        /// 克隆
        /// </summary>
        public MUIMainRoomTypeRoom Clone(string typeName, BuildData buildData)
        {
            var go = Instantiate(this.gameObject);
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();
            RectTransform crt = go.GetComponent<RectTransform>();
            // The copy is placed under the template's parent, then CopyFrom is applied with the
            // template's RectTransform as the source.
            crt.SetParent(rt.parent);
            crt.CopyFrom(rt);
            // For example, typeName "A" and a building named "3" give "RoomList A-3".
            go.name = string.Format("RoomList {0}-{1}", typeName, buildData.name);
            var clone = go.GetComponent<MUIMainRoomTypeRoom>();
            clone.buildData = buildData;
            return clone;
        }
        #endregion
    }
}
