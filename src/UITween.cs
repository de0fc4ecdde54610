/*
 * Steps a factor between 0 and 1 each frame and passes it to the subclass's Sample. Update moves
 * the factor by deltaTime/duration toward the end that Play chose, then stops and calls
 * onFinishedEvent. Restart rewinds to 0 and plays forward.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    /// <summary>
    /// 界面动画的基类:factor从0到1(正向)或从1到0(反向)
    /// </summary>
    public abstract class UITween : MonoBehaviour
    {
        public delegate void Callback();

        public float duration = 0.3f;
        public Callback onFinishedEvent;
        private float m_Factor = 0f;
        private bool m_Forward = true;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Leaves the factor as it is, so a reverse plays back from the current point.
        /// </summary>
        public void Play(bool forward)
        {
            m_Forward = forward;
            isPlaying = true;
            enabled = true;
        }

        protected void Restart()
        {
            m_Factor = 0f;
            Play(true);
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            // A duration of 0 or less ends in one frame. A duration of 0.3 at deltaTime 0.02 takes
            // about 15 frames.
            float step = duration > 0f ? Time.deltaTime / duration : 1f;
            m_Factor = Mathf.Clamp01(m_Factor + (m_Forward ? step : -step));
            Sample(m_Factor);
            if (m_Factor == (m_Forward ? 1f : 0f))
            {
                isPlaying = false;
                if (onFinishedEvent != null)
                {
                    onFinishedEvent();
                }
            }
        }

        protected abstract void Sample(float factor);
    }
}
