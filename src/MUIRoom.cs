/*
 * Root of the room screen. Init runs the top bar's setup and then the function bar's setup, one
 * after the other. Show blocks input as soon as the screen starts hiding, but allows input again
 * only when the show tween finishes. StartCompassUpdate starts a coroutine that turns the compass
 * to follow the active room's control transform and stores its handle, which StopCompassUpdate
 * uses to stop it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    [RequireComponent(typeof(CanvasGroup))]
    class MUIRoom : MonoBehaviour
    {
        public MUIRoomTopbar topbar;
        public MUIRoomFunc func;
        public RectTransform compass;
        public MUIRoomTrigger trigger;
        public UIPlayTween playTween;
        public CanvasGroup canvasGroup;
        /// <summary>
        /// 打开vrGlass弹窗
        /// </summary>
        public MUIRoomOpenVRGlass openVRGlass;
        /// <summary>
        /// vrGlass场景
        /// </summary>
        public MUIRoomVRGlass vrGlass;
        private Coroutine m_CompassCor;

        public IEnumerator Init()
        {
            // Each sub-init is yielded, so the function bar starts only after the top bar has
            // finished.
            yield return UCoroutine.Start(topbar.Init());
            yield return UCoroutine.Start(func.Init());
        }


        public void Show(bool state)
        {
            if (!state)
            {
                // Clearing the finished handler stops an unfinished show tween from turning
                // raycasts back on after the hide.
                canvasGroup.blocksRaycasts = false;
                playTween.onFinishedEvent = null;
            }
            else
            {
                playTween.onFinishedEvent = delegate () { canvasGroup.blocksRaycasts = true; };
            }
            playTween.Play(state);

        }


        public void StartCompassUpdate()
        {
            Room r = Manager.main.room[Manager.activeRoomTypeName];
            // The handle is kept so StopCompassUpdate can end this loop, which otherwise never
            // exits.
            m_CompassCor = UCoroutine.Start(CompassUpdate(r.controls.controls.transform));
        }


        public void StopCompassUpdate()
        {
            UCoroutine.Stop(m_CompassCor);
        }
        IEnumerator CompassUpdate(Transform ctrlTrans)
        {
            while (true)
            {
                Vector3 v3 = compass.eulerAngles;
                // Compass z is the control yaw plus 180: a yaw of 30 gives 210.
                v3.z = ctrlTrans.eulerAngles.y + 180;
                compass.eulerAngles = v3;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
