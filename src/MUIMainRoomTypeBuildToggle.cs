/*
 * Builds and runs one selectable building entry in the room-type list. Clone copies this template
 * under the same parent, labels it with the building's name and collects that room type's active
 * type boxes. Buildings with no units, or no active rooms in any unit, are flagged. Selecting such
 * a building only plays its camera view. Selecting any other building lazily clones a room list
 * for it, records it as the active building and queues that list's Load. Deselecting clears the
 * active name if it is this building's, and queues Unload.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    class MUIMainRoomTypeBuildToggle : MonoBehaviour
    {
        public UIPlayTween playTween;
        public Toggle toggle;
        public Text text;

        [SerializeField]
        private MUIMainRoomTypeRoom m_Room;

        [NonSerialized]
        public string roomTypeName = String.Empty;
        [NonSerialized]
        public MUIMainRoomTypeRoom room;
        [NonSerialized]
        public BuildData data;
        bool m_IsNull = false;

        UCoroutine coroutine = new UCoroutine();

        private List<GameObject> m_RoomTypeBoxs = new List<GameObject>();

        /// <summary>
        /// Every field set here belongs to the new copy bt; the template itself is left unchanged.
        /// </summary>
        public MUIMainRoomTypeBuildToggle Clone(string roomTypeName, BuildData buildData)
        {
            var obj = Instantiate(gameObject);
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetParent(gameObject.transform.parent);
            // Copies the template's layout, so the clone starts with the same size and position.
            rect.CopyFrom(gameObject.GetComponent<RectTransform>());

            MUIMainRoomTypeBuildToggle bt = obj.GetComponent<MUIMainRoomTypeBuildToggle>();
            bt.text.text = buildData.name;
            obj.name = buildData.name;
            obj.SetActive(true);
            bt.roomTypeName = roomTypeName;
            bt.data = buildData;
            Manager.main.room[roomTypeName].typeBox.ToList().ForEach(kvp =>
            {
                // Errors raised while looking up a key are swallowed, so that box is skipped and
                // the rest are still collected.
                try
                {
                    if (kvp.value != null)
                    {
                        var data = Data.GetBuildData(kvp.key);
                        if (data.active)
                        {
                            bt.m_RoomTypeBoxs.Add(kvp.value);
                        }
                    }
                }
                catch
                {
                }
            });
            bt.toggle.onValueChanged.AddListener(bt.OnToggleValueChanged);
            // For example, two units whose rooms are all inactive still count as empty.
            if (buildData.units.Count == 0 || !buildData.units.Any(u => u.rooms.Any(r => r.active)))
            {
                bt.m_IsNull = true;
            }
            return bt;
        }

        void OnToggleValueChanged(bool active)
        {
            playTween.Play(active);
            // An empty building only gets its view played; it has no room list to build or load.
            if (m_IsNull && active)
            {
                Manager.main.outMesh.build[data.name].view.Play();
            }
            else
            {
                if (room != null)
                    room.unActiveAll.isOn = true;

                // The boxes are hidden once for each active entry in outMesh.build, so they are
                // hidden if any such building is active and left alone if none is.
                Manager.main.outMesh.build.ToList().ForEach(kvp =>
                {
                    var d = Data.GetBuildData(kvp.key);
                    if (d.active)
                    {
                        m_RoomTypeBoxs.ForEach(box => box.SetActive(false));
                    }
                });
                if (active)
                {
                    if (room == null)
                    {
                        // The room list is created on first selection and dropped on deselection,
                        // so every reselection clones a fresh one.
                        room = m_Room.Clone(roomTypeName, data);
                    }
                    Manager.main.outMesh.build[data.name].view.Play();
                    Manager.activeBuildName = data.name;
                    coroutine.Add(room.Load);
                }
                else
                {
                    // The check keeps this building from clearing a name that another building has
                    // already set.
                    if (data.name == Manager.activeBuildName)
                        Manager.activeBuildName = String.Empty;

                    if (room != null)
                    {
                        coroutine.Add(room.Unload);
                        room = null;
                    }
                }
            }
        }
    }
}
