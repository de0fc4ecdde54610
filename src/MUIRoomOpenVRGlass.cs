/*
 * The button that opens VR-glass mode. On devices without a gyroscope the button is made
 * non-interactive and never bound. Show uses the same deferred-raycast pattern as the room screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    [RequireComponent(typeof(CanvasGroup))]
    class MUIRoomOpenVRGlass : MonoBehaviour
    {
        public Button openBtn;
        public UIPlayTween playTween;
        public CanvasGroup canvasGroup;
        void Start()
        {
            // Without a gyroscope the canvas group stops being interactive and no listener is
            // added, so the button does nothing.
            if (!SystemInfo.supportsGyroscope)
            {
                canvasGroup.interactable = false;
                return;
            }
            openBtn.onClick.AddListener(Manager.ui.room.vrGlass.Open);
        }
        /// <summary>
        /// 显示状态
        /// </summary>
        public void Show(bool state)
        {
            if (!state)
            {
                canvasGroup.blocksRaycasts = false;
                playTween.onFinishedEvent = null;
            }
            else
            {
                // Input is allowed only once the show tween finishes; hiding clears this handler
                // so it cannot fire later.
                playTween.onFinishedEvent = delegate () { canvasGroup.blocksRaycasts = true; };
            }
            playTween.Play(state);
        }
    }
}
