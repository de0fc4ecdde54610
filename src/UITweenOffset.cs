/*
 * Moves an object's local position by an offset. Begin reuses or adds the tween and restarts it
 * from the current position.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    /// <summary>
    /// 位置偏移动画
    /// </summary>
    [AddComponentMenu("")]
    public sealed class UITweenOffset : UITween
    {
        public Vector3 from = Vector3.zero;
        public Vector3 to = Vector3.zero;

        public static UITweenOffset Begin(GameObject go, float duration, Vector3 offset)
        {
            UITweenOffset tween = go.GetComponent<UITweenOffset>();
            if (tween == null)
            {
                tween = go.AddComponent<UITweenOffset>();
            }
            tween.from = go.transform.localPosition;
            // The end is relative to where the object is now. At (5,0,0) with offset (10,0,0) the
            // end is (15,0,0), even if an earlier move was unfinished.
            tween.to = tween.from + offset;
            tween.duration = duration;
            tween.Restart();
            return tween;
        }

        protected override void Sample(float factor)
        {
            transform.localPosition = Vector3.Lerp(from, to, factor);
        }
    }
}
