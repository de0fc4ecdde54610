/*
 * Acts as the toggle for one room type, cloned per RoomTypeData from a source instance. At clone
 * time it collects the room's type boxes that belong to active buildings, and the toggle shows or
 * hides them together. Switching to a different type clones the building list from m_Build on
 * first use, plays the type's view, records the type on Manager, queues the list's Load, shows the
 * info panel and writes a type summary to the topbar. Switching off clears Manager's type if it is
 * this one, hides the info panel and queues Unload.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    /// <summary>
    /// 户型控制按钮
    /// </summary>
    [AddComponentMenu("")]
    class MUIMainRoomTypeToggle : MonoBehaviour
    {
        public Toggle toggle;
        public Text text;

        /// <summary>
        /// Source used only to clone the building list into build.
        /// </summary>
        [SerializeField]
        private MUIMainRoomTypeBuild m_Build;
        /// <summary>
        /// 户型信息
        /// </summary>
        [System.NonSerialized]
        public MUIMainRoomTypeInfo info;
        /// <summary>
        /// 户型数据
        /// </summary>
        [System.NonSerialized]
        public RoomTypeData data;
        /// <summary>
        /// 具体楼号
        /// </summary>
        [System.NonSerialized]
        public MUIMainRoomTypeBuild build;
        /// <summary>
        /// Filled once in CloneWithData; entries are only switched on and off afterwards.
        /// </summary>
        private List<GameObject> m_TypeBoxs = new List<GameObject>();
        private UCoroutine coroutine = new UCoroutine();

        /// <summary>
        /// 克隆
        /// </summary>
        public MUIMainRoomTypeToggle CloneWithData(RoomTypeData roomTypeData, MUIMainRoomTypeInfo info)
        {
            var  go = Instantiate(this.gameObject);
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();
            RectTransform crt = go.GetComponent<RectTransform>();
            crt.SetParent(rt.parent);
            crt.CopyFrom(rt);

            var rtt = go.GetComponent<MUIMainRoomTypeToggle>();
            rtt.text.text = roomTypeData.name;
            go.name = roomTypeData.name;
            go.SetActive(true);
            rtt.data = roomTypeData;
            rtt.info = info;
            // The handler is attached to the clone alone.
            rtt.toggle.onValueChanged.AddListener(rtt.OnToggleValueChanged);

            Manager.main.room[roomTypeData.name].typeBox.ToList().ForEach(
                (kvp) =>
                {
                    // An exception while checking one entry skips only that entry; the remaining
                    // boxes are still collected.
                    try
                    {
                        if (kvp.value != null)
                        {
                            BuildData bd = Data.GetBuildData(kvp.key);
                            // Boxes of inactive buildings are never collected, so this toggle
                            // never shows them.
                            if (bd.active)
                            {
                                rtt.m_TypeBoxs.Add(kvp.value);
                            }
                        }
                    }
                    catch
                    {
                    }
                });
            return rtt;
        }
        /// <summary>
        /// toggle value change event
        /// </summary>
        private void OnToggleValueChanged(bool active)
        {
            if (build != null)
            {
                // Resets the building list to its unactive-all state before every change, on or
                // off, so no room stays selected across a type switch.
                build.unActiveAll.isOn = true;
            }
            ShowBox(active);
            Room r = Manager.main.room[data.name];
            if (active)
            {
                // Reselecting the already active type skips the clone, view and load steps but
                // still refreshes the topbar.
                if (data.name != Manager.activeRoomTypeName)
                {
                    if (build == null)
                    {
                        // Cloned lazily and reused until Unload drops it.
                        build = m_Build.Clone(data);
                    }
                    r.typeView.Play();
                    Manager.activeRoomTypeName = data.name;
                    coroutine.Add(build.Load);
                    info.Show(active);
                }
                MUIMainRoomTypeInfoTopbar topbar = Manager.ui.main.roomType.info.topbar;
                // E.g. name "A", format "3室2厅", area 120 gives "A户型 / 3室2厅 / 约120平米".
                topbar.SetValue(string.Format("{0}户型 / {1} / 约{2}平米", data.name, data.format, data.area), data.browseNumber.ToString());
                Manager.ui.main.roomType.info.isRoomType = true;
            }
            else
            {
                if (data.name == Manager.activeRoomTypeName)
                {
                    Manager.activeRoomTypeName = string.Empty;
                }
                info.Show(active);
                if (build != null)
                {
                    coroutine.Add(build.Unload);
                    // Dropping the reference makes the next activation clone a fresh building
                    // list.
                    build = null;
                }
            }
        }
        /// <summary>
        /// 显示隐藏发光框
        /// </summary>
        private void ShowBox(bool active)
        {
            m_TypeBoxs.ForEach(
                delegate (GameObject b)
                {
                    b.SetActive(active);
                }
            );
        }
    }
}
