/*
 * Drives the main function bar: four toggles switch their scene features on and off, and the panel
 * slides and fades in or out. Init must run before the toggles are used, since it wires every
 * listener. Any toggle turned off returns the camera to the default view. Turning on the room-type
 * toggle hides this bar and the top bar, shows the room-type panel, and queues that panel's Load
 * or Unload on a shared coroutine queue. PlayAnimation separately spreads or collapses the grid of
 * buttons.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    sealed class MUIMainFunc : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public Toggle introButton;
        public Toggle supportsButton;
        public Toggle roadsButton;
        public Toggle roomTypeButton;
        public Toggle unactiveButton;
        public GridLayoutGroup grid;
        public CanvasGroup gridCanvasGroup;

        UCoroutine coroutine = new UCoroutine();
        Coroutine m_PlayAnimationCoroutine;
        [SerializeField]
        AnimationCurve m_GridCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        public void PlayAnimation(bool forward)
        {
            // Stops any running grid animation first, so two runs never fight over spacing and
            // alpha.
            UCoroutine.Stop(m_PlayAnimationCoroutine);
            m_PlayAnimationCoroutine = UCoroutine.Start(Internal_PlayAnimation(forward));
        }

        public void Show(bool value)
        {
            if (!value)
            {

                // Hiding fades alpha to 0 over 0.3 s and only stops catching clicks once the fade
                // ends.
                UITweenAlphaCG.Begin(gameObject, 0.3f, 0.0f).onFinishedEvent += delegate
                {
                    canvasGroup.blocksRaycasts = false;
                };
            }
            else
            {
                // Clicks are accepted at once on show, and the finished handler on the returned
                // tween is cleared, so a raycast-disabling callback from Show(false) does not
                // remain on it.
                canvasGroup.blocksRaycasts = true;
                UITweenAlphaCG.Begin(gameObject, 0.3f, 1.0f).onFinishedEvent = null;
                Vector3 pos = gameObject.transform.localPosition;
                // The panel is moved 100 units right, then offset by -100 over 0.3 s, so it slides
                // in from the right and ends where it started.
                pos.x = pos.x + 100;
                gameObject.transform.localPosition = pos;
                UITweenOffset.Begin(gameObject, 0.3f, new Vector3(-100, 0, 0));
            }
        }

        IEnumerator Internal_PlayAnimation(bool forward)
        {
            // Raycasts are enabled up front in both directions and disabled only after a full
            // backward run.
            gridCanvasGroup.blocksRaycasts = true;

            float factor = 0.0f;
            // Starting from the current alpha and spacing lets a reversal mid-run continue
            // smoothly instead of jumping.
            float curAlpha = gridCanvasGroup.alpha, tgtAlpha = 1.0f;
            Vector2 curV2 = grid.spacing, tgtV2 = new Vector2(0, 0);

            if (!forward)
            {
                tgtAlpha = 0.0f;
                tgtV2 = new Vector2(0, -172);
            }

            // Clamp01 makes factor reach exactly 1, so the exact comparison ends the loop.
            while (factor != 1)
            {
                // Runs for about 0.4 s; at 0.1 s per frame, factor goes 0.25, 0.5, 0.75, 1.
                factor += Time.deltaTime / 0.4f;
                factor = Mathf.Clamp01(factor);

                float value = m_GridCurve.Evaluate(factor);

                // Spacing follows the eased curve, while alpha below moves linearly with the raw
                // factor.
                grid.spacing = (1 - value) * curV2 + value * tgtV2;
                gridCanvasGroup.alpha = Mathf.Lerp(curAlpha, tgtAlpha, factor);
                yield return new WaitForEndOfFrame();
            }

            if (!forward)
            {
                gridCanvasGroup.blocksRaycasts = false;
            }
        }

        public IEnumerator Init()
        {
            // The default-view handler is registered before the per-button handlers on each of the
            // four toggles.
            introButton.onValueChanged.AddListener(UnActiveEvent);
            supportsButton.onValueChanged.AddListener(UnActiveEvent);
            roadsButton.onValueChanged.AddListener(UnActiveEvent);
            roomTypeButton.onValueChanged.AddListener(UnActiveEvent);

            introButton.onValueChanged.AddListener(IntroBtnEvent);
            supportsButton.onValueChanged.AddListener(SupportsBtnEvent);
            roadsButton.onValueChanged.AddListener(RoadsBtnEvent);
            roomTypeButton.onValueChanged.AddListener(RoomTypeBtnEvent);

            roomTypeButton.onValueChanged.AddListener((bool b) =>
            {
                // Resets the room-type panel's selection before its content is queued to load or
                // unload.
                Manager.ui.main.roomType.unActiveAll.isOn = true;
                if (b)
                    coroutine.Add(Manager.ui.main.roomType.Load);
                else
                    coroutine.Add(Manager.ui.main.roomType.Unload);
            });
            yield return new WaitForEndOfFrame();
        }

        void IntroBtnEvent(bool active)
        {
            Manager.main.intro.Active(active);
        }

        void SupportsBtnEvent(bool active)
        {
            Manager.main.supports.Active(active);
        }

        void RoadsBtnEvent(bool active)
        {
            Manager.main.roads.Active(active);
        }

        void RoomTypeBtnEvent(bool active)
        {
            Manager.main.roomType.Active(active);
            if (active)
            {
                // Only activation swaps panels; turning the toggle off does not restore this bar
                // or the top bar.
                Show(false);
                Manager.ui.main.roomType.Show(true);
                Manager.ui.main.topbar.Show(false);
            }
        }

        void UnActiveEvent(bool state)
        {
            // Only the off transition matters here; turning a toggle on returns early.
            if (state)
                return;
            Manager.main.defaultView.Play();
        }
    }
}
