/*
 * Switches between an animated camera and a user camera rig, UControls, with a short blend between
 * them. Play and Stop each cancel the coroutine that conflicts with them before starting their
 * own. Begin moves the rig onto the animation's pose, then hides the rig and plays the animation.
 * End snaps the rig onto the animation's current pose, hides the animation, and can then start
 * another view.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    using System.Collections;

    [AddComponentMenu("")]
    public sealed class UAnimationControl : MonoBehaviour
    {
        //
        // serialized fields
        //

        [SerializeField]
        private UControls ctrls;
        [SerializeField]
        private Animation animat;

        //
        // internal fields
        //

        private UControlsSet m_EndView;

        /// <summary>
        /// When this is set, each enable restarts the sequence and treats the first move as
        /// instant.
        /// </summary>
        public bool playOnAwake;

        //
        // private fields
        //

        private bool isAwake = true;
        private Coroutine m_EndCor;
        private Coroutine m_BeginCor;

        //
        // Functions
        //

#region Unity methods

        void Awake()
        {
            // Stopping in Awake keeps the animation from running before Begin has moved the rig to
            // meet it.
            animat.Stop();
        }

        void OnEnable()
        {
            if (playOnAwake)
            {
                isAwake = true;
                Play();
            }
        }

#endregion

        public void Play()
        {
            UCoroutine.Stop(m_EndCor);
            UCoroutine.Stop(m_BeginCor);
            // Both coroutines are stopped first, so an earlier Stop cannot hide the animation
            // partway through this start.
            m_BeginCor = UCoroutine.Start(Begin());
        }

        public void Stop(UControlsSet view)
        {
            // The view is kept until End finishes, and End then plays it once.
            m_EndView = view;
            UCoroutine.Stop(m_BeginCor);
            m_EndCor = UCoroutine.Start(End());
        }

        IEnumerator Begin()
        {
            // The animation plays for one frame and then stops, which leaves its transform at the
            // pose it reached in that frame; the rig is aimed at that pose.
            animat.Play();
            yield return new WaitForEndOfFrame();
            animat.Stop();
            UControlsData data = new UControlsData();
            data.mode = ctrls.data.mode;
            // The euler x and y of the animated transform become the rig's vertical and horizontal
            // angles. The target is set distance units ahead along its forward axis, so the rig
            // keeps its current distance.
            data.angleVA = animat.transform.eulerAngles.x;
            data.angleHA = animat.transform.eulerAngles.y;
            data.distance = ctrls.data.distance;
            data.tgtPos = animat.transform.position +
                animat.transform.rotation * Vector3.forward * data.distance;
            // The limits are one unit wide from the rig's current values. For example, distance 10
            // gives limits of (10, 11).
            data.limitDis = new Vector2(ctrls.data.distance, ctrls.data.distance + 1);
            data.limitVA = new Vector2(ctrls.data.angleVA, ctrls.data.angleVA + 1);
            if (isAwake)    //暂时
            {
                // A time of zero is set only on the first run after an enable. Later runs keep the
                // time that a new UControlsData starts with.
                data.time = 0;
            }
            ctrls.MoveTo(data);
            while (ctrls.isAutoMoving)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            // The swap waits until the rig reports it has stopped moving, plus one more frame, so
            // the user view is not cut off mid-move.
            animat.gameObject.SetActive(true);
            ctrls.gameObject.SetActive(false);
            animat.Play();
            isAwake = false;
        }

        IEnumerator End()
        {
            // The blend back only runs while the animation is visible; otherwise the method goes
            // straight to the final swap.
            if (animat.gameObject.activeInHierarchy)
            {
                ctrls.gameObject.SetActive(true);
                // The rig is turned on but its dirCamera stays off, so the animation's camera
                // keeps rendering while the rig is placed.
                ctrls.dirCamera.gameObject.SetActive(false);
                yield return new WaitForEndOfFrame();
                animat.Stop();
                yield return new WaitForEndOfFrame();

                UControlsData data = new UControlsData();
                data.mode = ctrls.data.mode;
                data.angleVA = animat.transform.eulerAngles.x;
                data.angleHA = animat.transform.eulerAngles.y;
                data.distance = ctrls.data.distance;
                data.tgtPos = animat.transform.position +
                    animat.transform.rotation * Vector3.forward * data.distance;
                data.limitDis = new Vector2(ctrls.data.distance, ctrls.data.distance + 1);
                data.limitVA = new Vector2(ctrls.data.angleVA, ctrls.data.angleVA + 1);
                // A time of zero makes this move immediate, so the rig lands exactly on the
                // animation's last pose before the swap.
                data.time = 0;
                ctrls.MoveTo(data);
                while (ctrls.isAutoMoving)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
            ctrls.dirCamera.gameObject.SetActive(true);
            animat.gameObject.SetActive(false);
            if (m_EndView != null)
            {
                // Clearing the field after playing keeps a later End from playing the same view a
                // second time.
                m_EndView.Play();
                m_EndView = null;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
