/*
 * Function bar of the room screen. Init binds the five controls, and each handler looks up the
 * active room through Manager. The size and wall toggles switch between their own view and the
 * overlook view and show or hide a matching object. The walk toggle delays loading triggers,
 * showing the VR-glass button and turning on the out camera until the walk view finishes. Plan and
 * share switch on unActiveAll and return to the overlook view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    class MUIRoomFunc : MonoBehaviour
    {
        public Button plan;
        public Toggle size;
        public Toggle wall;
        public Toggle walk;
        public Button share;
        public Toggle unActiveAll;

        public IEnumerator Init()
        {
            wall.onValueChanged.AddListener(WallOnToggleValueChanged);
            size.onValueChanged.AddListener(ScaleOnToggleValueChanged);
            plan.onClick.AddListener(PlanOnClick);
            walk.onValueChanged.AddListener(WalkOnToggleValueChanged);
            share.onClick.AddListener(ShareOnClick);
            yield return new WaitForEndOfFrame();
        }
        void ScaleOnToggleValueChanged(bool state)
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            // On plays sizeView, off plays overLookView; sizeObject's visibility always follows
            // the toggle state.
            if (state)
            {
                r.sizeView.Play();
            }
            else
            {
                r.overLookView.Play();
            }
            r.sizeObject.SetActive(state);
        }
        void ShareOnClick()
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            Debug.Log("ShareOnClick");
            unActiveAll.isOn = true;
            r.overLookView.Play();
        }
        void WalkOnToggleValueChanged(bool state)
        {
            Room room = Manager.main.room[Manager.activeRoomTypeName];
            if (state)
            {
                // The handler is set before Play, so it is in place when the walk view completes.
                room.walkView.data.onFinished = delegate ()
                {
                    UCoroutine.Start(Manager.ui.room.trigger.Load(room.triggers));
                    Manager.ui.room.openVRGlass.Show(state);
                    room.controls.outCamera.gameObject.SetActive(true);
                };
                room.walkView.Play();
            }
            else
            {
                // Turning walk off undoes the setup straight away: it hides the VR button, turns
                // off the camera and unloads the triggers before going back to overlook.
                Manager.ui.room.openVRGlass.Show(state);
                room.controls.outCamera.gameObject.SetActive(false);
                UCoroutine.Start(Manager.ui.room.trigger.Unload());
                room.overLookView.Play();
            }
        }
        private void WallOnToggleValueChanged(bool state)
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            if (state)
            {
                r.wallView.Play();
            }
            else
            {
                r.overLookView.Play();
            }
            r.wall.SetActive(state);
        }

        void PlanOnClick()
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            // The plan is opened with the id of the active room type's data.
            Manager.OpenPlan(Manager.activeRoomTypeData.id);
            unActiveAll.isOn = true;
            r.overLookView.Play();
        }
    }
}
