/*
 * VR-glass mode. Open creates the configured VR camera at the active room's control transform,
 * turns off the normal controls, hides the room UI and shows this panel. Either close button
 * undoes those steps and destroys the camera instance stored in vrGlass.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    class MUIRoomVRGlass : MonoBehaviour
    {
        public UIPlayTween playTween;
        public Button closeLeft;
        public Button closeRight;
        public CanvasGroup canvasGroup;
        [System.NonSerialized]
        public GameObject vrGlass;
        void Awake()
        {
            // Both close buttons share one handler.
            closeLeft.onClick.AddListener(CloseOnClick);
            closeRight.onClick.AddListener(CloseOnClick);
        }
        public void Open()
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            Transform iTrans = r.controls.controls.transform;
            // A new camera is created on each Open; vrGlass keeps it so CloseOnClick can destroy
            // it.
            vrGlass = Instantiate(Manager.instance.setings.vrCamera);
            Transform eTrans = vrGlass.transform;
            r.controls.controls.gameObject.SetActive(false);
            // CopyFrom is applied with the control transform as its source, so the VR camera uses
            // it as the reference.
            eTrans.CopyFrom(iTrans);
            Manager.ui.room.Show(false);
            playTween.Play(true);
            canvasGroup.blocksRaycasts = true;

        }
        void CloseOnClick()
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            r.controls.controls.gameObject.SetActive(true);
            Manager.ui.room.Show(true);
            Destroy(vrGlass);
            playTween.Play(false);
            canvasGroup.blocksRaycasts = false;
        }
    }
}
