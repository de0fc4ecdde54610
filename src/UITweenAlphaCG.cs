/*
 * Fades a CanvasGroup's alpha. Begin reuses or adds the tween on the object, takes the group's
 * current alpha as the start and restarts from 0, so a new call during a fade continues from the
 * present alpha toward the new target.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    /// <summary>
    /// CanvasGroup透明度动画
    /// </summary>
    [AddComponentMenu("")]
    public sealed class UITweenAlphaCG : UITween
    {
        public float from = 0f;
        public float to = 1f;

        public static UITweenAlphaCG Begin(GameObject go, float duration, float alpha)
        {
            UITweenAlphaCG tween = go.GetComponent<UITweenAlphaCG>();
            if (tween == null)
            {
                tween = go.AddComponent<UITweenAlphaCG>();
            }
            tween.from = go.GetComponent<CanvasGroup>().alpha;
            tween.to = alpha;
            tween.duration = duration;
            tween.Restart();
            return tween;
        }

        protected override void Sample(float factor)
        {
            // Both this and Begin need a CanvasGroup on the same object.
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(from, to, factor);
        }
    }
}
