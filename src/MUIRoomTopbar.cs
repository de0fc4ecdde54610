/*
 * Top bar of the room screen. The back button passes BackEvent to Loading.Load. BackEvent resets
 * the function toggles and unloads the room model. It then updates the main screen's browse label
 * and swaps the two canvas groups. Last, it turns the main object back on and, one frame later,
 * stops the compass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    sealed class MUIRoomTopbar : MonoBehaviour
    {
        public Button back;
        public Text title;
        public Text browseNumber;

        public IEnumerator Init()
        {
            //绑定返回按钮事件
            back.onClick.AddListener(delegate () { Loading.Load(BackEvent); });
            yield return new WaitForEndOfFrame();
        }
        /// <summary>
        /// 返回按钮事件
        /// </summary>
        IEnumerator BackEvent()
        {
            //发送非激活状态点击事件
            Manager.ui.room.func.unActiveAll.isOn = true;
            Room room = Manager.main.room[Manager.activeRoomTypeName];
            yield return UCoroutine.Start(room.Unload());//卸载房型模型
            // The label comes from the room type's data when the info panel is in room-type mode,
            // and from the room's data otherwise.
            if (Manager.ui.main.roomType.info.isRoomType)
            {
                Manager.ui.main.roomType.info.topbar.browseNumber.text = "浏览：" + Manager.activeRoomTypeData.browseNumber;
            }
            else
            {
                Manager.ui.main.roomType.info.topbar.browseNumber.text = "浏览：" + Manager.activeRoomData.browseNumber;
            }
            room.gameObject.SetActive(false);
            CanvasGroup cg;
            // Main is made visible and takes input, while the room screen is hidden and stops
            // taking it.
            cg = Manager.ui.main.GetComponent<CanvasGroup>();
            cg.alpha = 1;
            cg.blocksRaycasts = true;
            cg = Manager.ui.room.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            cg.blocksRaycasts = false;
            Manager.main.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();

            // The compass coroutine stops only after the frame wait, as the last step of
            // returning.
            Manager.ui.room.StopCompassUpdate();
        }
        public void SetValue(string title, string browseNumber)
        {
            this.title.text = title;
            this.browseNumber.text = "浏览：" + browseNumber;
        }
    }
}
