/*
 * Spins this object about its z axis while playing, for example as a loading indicator.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    /// <summary>
    /// 循环的界面动画(加载时转动)
    /// </summary>
    [AddComponentMenu("")]
    public sealed class UIAnimation : MonoBehaviour
    {
        /// <summary>
        /// Degrees per second; the default makes one full turn per second.
        /// </summary>
        public float speed = -360f;
        private bool m_IsPlaying = false;

        public void Play(bool play)
        {
            m_IsPlaying = play;
        }

        private void Update()
        {
            if (m_IsPlaying)
            {
                transform.Rotate(0f, 0f, speed * Time.deltaTime);
            }
        }
    }
}
