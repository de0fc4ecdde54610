/*
 * Builds one list item per room of a room type and makes each item's toggle drive the scene. A
 * source instance clones itself once per room and fills the unit, number, area and price labels
 * from the RoomData. Switching a clone on stores its unit and room number on Manager and moves the
 * camera to the room's view. It then places the active room-type model at the room's transform,
 * spawns a copy of that model's box under the active building, and writes a room summary to the
 * info topbar. Switching it off clears Manager's selection only if the selection still points at
 * this item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    /// <summary>
    /// 户型具体楼栋
    /// </summary>
    [AddComponentMenu("")]
    class MUIMainRoomTypeRoomToggle : MonoBehaviour
    {
        #region = Field =
        public UIPlayTween playTween;
        public Toggle toggle;
        public Text unit;
        public Text number;
        public Text area;
        public Text price;
        public string unitName { get; private set; }
        public RoomData data { get; private set; }
        /// <summary>
        /// Box copy made by this item's last activation; every toggle change destroys it first, so
        /// each item holds at most one.
        /// </summary>
        private GameObject m_Box;
        #endregion

        #region = Methods =
        /// <summary>
        /// 克隆
        /// </summary>
        public MUIMainRoomTypeRoomToggle Clone(string unitName, RoomData roomData)
        {
            // Called on a source instance: the copy joins the source's parent and takes its
            // RectTransform layout, so it lands in the same list.
            var go = Instantiate(this.gameObject);
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();
            RectTransform crt = go.GetComponent<RectTransform>();
            crt.SetParent(rt.parent);
            crt.CopyFrom(rt);

            var clone = go.GetComponent<MUIMainRoomTypeRoomToggle>();
            //具体单元
            clone.unit.text = unitName;
            //具体房号
            clone.number.text = roomData.number;
            //具体面积
            clone.area.text = roomData.area == 0 ? "待定" : roomData.area.ToString();
            //具体价格
            clone.price.text = roomData.price == 0 ? "待定" : roomData.price.ToString();

            // The object is named unit-number, e.g. unit "2" and room "301" give "2-301".
            go.name = string.Format("{0}-{1}", unitName, roomData.number);
            go.SetActive(true);
            clone.unitName = unitName;
            clone.data = roomData;
            // Only the clone gets the handler, so the source instance reacts to no toggle changes.
            clone.toggle.onValueChanged.AddListener(clone.OnToggleValueChanged);
            return clone;
        }
        /// <summary>
        /// toggle value change event
        /// </summary>
        private void OnToggleValueChanged(bool active)
        {
            playTween.Play(active);
            // Runs before either branch, so switching off removes the box and switching on again
            // does not stack a second copy.
            if (m_Box != null)
            {
                Destroy(m_Box);
            }
            if (active)
            {
                Manager.activeUnitName = unitName;
                Manager.activeRoomNumber = data.number;
                // The shared lookRoomView settings are overwritten on every activation; view.x,
                // view.y and view.z become the vertical angle, horizontal angle and distance.
                UControlsSet ucs = Manager.instance.setings.lookRoomView;
                ucs.target = Manager.main.controls;
                ucs.data.tgtPos = data.position;
                ucs.data.angleVA = data.view.x;
                ucs.data.angleHA = data.view.y;
                ucs.data.distance = data.view.z;
                ucs.Play();
                Room r = Manager.main.room[Manager.activeRoomTypeName];
                r.transform.position = data.position;
                r.transform.eulerAngles = data.eulerAngle;
                r.transform.localScale = data.scale;


                m_Box = Instantiate(r.box);


                // Copies the transform of the model's box after the model was moved to the room,
                // then reparents it under the active building.
                m_Box.transform.CopyFrom(r.box.transform);
                m_Box.transform.SetParent(Manager.main.outMesh.build[Manager.activeBuildName].transform);
                m_Box.SetActive(true);

                MUIMainRoomTypeInfoTopbar topbar = Manager.ui.main.roomType.info.topbar;
                string topbarText = string.Format("{0}号楼{1}单元{2} / {3} / 约{4}平米 / 约{5}万", data.buildName, data.unitName, data.number, Manager.activeRoomTypeData.format
                    , data.area,data.price);
                // A unit name of "0" drops the unit part; e.g. building "3", room "101" gives
                // "3号楼101 / …" instead of "3号楼0单元101 / …".
                if (data.unitName =="0")
                {
                    topbarText = string.Format("{0}号楼{1} / {2} / 约{3}平米 / 约{4}万", data.buildName, data.number, Manager.activeRoomTypeData.format
                        , data.area, data.price);
                }
                topbar.SetValue(topbarText, data.browseNumber.ToString());
                // Marks the topbar as showing a single room rather than a room type.
                Manager.ui.main.roomType.info.isRoomType = false;

                Debug.LogFormat("{0}-{1}-{2}-{3}被激活", Manager.activeRoomTypeName, Manager.activeBuildName, unitName, data.number);
            }
            else
            {
                /* 如果被取消激活的按钮是激活状态的按钮并且相同，
                   则将Manager中对应的参数清除 */
                if (unitName == Manager.activeUnitName && data.number == Manager.activeRoomNumber)
                {
                    Manager.activeUnitName = string.Empty;
                    Manager.activeRoomNumber = string.Empty;
                }
                Debug.LogFormat("{0}-{1}-{2}-{3}取消激活", Manager.activeRoomTypeName, Manager.activeBuildName, unitName, data.number);
            }
        }
        #endregion
    }
}
