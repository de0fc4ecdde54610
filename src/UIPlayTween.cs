/*
 * Starts every tween of a group in the same direction, then checks each frame until none is
 * playing and calls onFinishedEvent once.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 播放一组界面动画,全部结束时调用onFinishedEvent
    /// </summary>
    [AddComponentMenu("")]
    public sealed class UIPlayTween : MonoBehaviour
    {
        [SerializeField]
        private List<UITween> m_Tweens = new List<UITween>();
        private bool m_IsPlaying = false;

        public UITween.Callback onFinishedEvent;

        public void Play(bool forward)
        {
            m_Tweens.ForEach(t => t.Play(forward));
            m_IsPlaying = true;
        }

        private void Update()
        {
            // An empty list counts as finished, so the callback fires on the next frame; clearing
            // the flag first keeps it from firing again.
            if (m_IsPlaying && m_Tweens.TrueForAll(t => !t.isPlaying))
            {
                m_IsPlaying = false;
                if (onFinishedEvent != null)
                {
                    onFinishedEvent();
                }
            }
        }
    }
}
