/*
 * Holds the main screen's panels and compass. Init runs the setup coroutines in order, waiting for
 * the topbar's to complete before starting the function panel's.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(CanvasGroup))]
    [AddComponentMenu("")]
    sealed class MUIMain : MonoBehaviour
    {
        public MUIMainTopbar topbar;
        public MUIMainFunc func;
        public MUIMainRoomType roomType;
        public RectTransform compass;

        public IEnumerator Init()
        {
            yield return UCoroutine.Start(topbar.Init());
            yield return UCoroutine.Start(func.Init());
        }
    }
}
