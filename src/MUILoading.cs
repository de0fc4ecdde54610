/*
 * Shows and hides a loading indicator. When showing, the animation starts before the tween; when
 * hiding, it is played with false only after the tween has finished. Play yields frame by frame
 * until the tween's finished callback fires.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections;
    using UnityEngine;

    [AddComponentMenu("")]
    class MUILoading : MonoBehaviour
    {
        public UIPlayTween playTween;
        public UIAnimation animat;

        public IEnumerator Play(bool forward)
        {
            if (forward)
            {
                animat.Play(forward);
            }
            bool finished = false;
            playTween.onFinishedEvent = delegate
            {
                finished = true;
            };
            playTween.Play(forward);
            while (!finished)
            {
                yield return new WaitForEndOfFrame();
            }
            if (!forward)
            {
                animat.Play(forward);
            }
        }
    }
}
