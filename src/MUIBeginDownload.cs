/*
 * Runs the panel that starts a download: a back button, a begin button, a progress slider with
 * percent text, a busy animation and an offline notice. OnEnable hooks the buttons, hides the
 * optional elements and starts the progress-bar and scaling coroutines; OnDisable removes the same
 * listeners and stops both. Pressing begin checks version and connectivity, then either asks to
 * retry or calls Manager.BeginLoad and shows progress. Hide fades the panel out and destroys it.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    internal sealed class MUIBeginDownload : MonoBehaviour
    {
        public Button back;
        public Button beginLoad;
        public CanvasGroup canvasGroup;
        public Slider progress;
        public CanvasGroup progressBar;
        public Text progressLabel;
        public GameObject animat;
        public GameObject offlineLabel;
        public CanvasScaler canvasScaler;
        private Coroutine m_ProgressCor;
        private Coroutine m_ScaleCor;

        private void BackOnClickEvent()
        {
            Manager.instance.End();
            Manager.ui.main.func.unactiveButton.isOn = true;
        }

        private void BeginLoadOnClickEvent()
        {
            UCoroutine.Start(Internal_BeginLoadOnClickEvent());
        }

        private IEnumerator CheckScale()
        {
            while (true)
            {
                // Scales the UI against a 750-pixel reference height: a 1500-pixel screen gives
                // factor 2. Rechecked every third frame so resolution changes are picked up.
                this.canvasScaler.scaleFactor = Screen.height / 750f;
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
        }

        public IEnumerator Hide()
        {
            float factor = 0f;
            float time = 0.5f;
            // Clamp01 makes the factor reach exactly 1, ending the loop after about 0.5 s; at 60
            // fps that is about 30 frames.
            while (factor != 1f)
            {
                factor += Time.deltaTime / time;
                factor = Mathf.Clamp01(factor);
                this.canvasGroup.alpha = Mathf.Lerp(1f, 0f, factor);
                yield return new WaitForEndOfFrame();
            }
            // Destroys the panel's whole GameObject once it is fully transparent.
            DestroyImmediate(base.gameObject);
        }

        private IEnumerator Internal_BeginLoadOnClickEvent()
        {
            yield return UCoroutine.Start(NetworkDataManager.CheckVersionAndInternet(Manager.projectID));
            if (NetworkDataManager.offline)
            {
                Manager.DisplayDialog("网络错误,是否重试？", "重试", "取消");
                while (true)
                {
                    // Polls the dialog each frame: -1 means no answer yet; 0 shows the begin
                    // button again; 1 starts a fresh check in a new coroutine and ends this one.
                    switch (Manager.DisplayDialogReturn())
                    {
                        case -1:
                            yield return new WaitForEndOfFrame();
                            break;

                        case 0:
                            this.Show(true, false, false, false);
                            yield break;

                        case 1:
                            UCoroutine.Start(Internal_BeginLoadOnClickEvent());
                            yield break;
                    }
                }
            }
            Manager.BeginLoad();
            this.Show(false, true, true, false);
        }

        private void OnDisable()
        {
            // Removal works with a new UnityAction because delegates for the same method on the
            // same instance compare equal.
            this.back.onClick.RemoveListener(new UnityAction(this.BackOnClickEvent));
            this.beginLoad.onClick.RemoveListener(new UnityAction(this.BeginLoadOnClickEvent));
            UCoroutine.Stop(this.m_ProgressCor);
            UCoroutine.Stop(this.m_ScaleCor);
        }

        private void OnEnable()
        {
            this.back.onClick.AddListener(new UnityAction(this.BackOnClickEvent));
            this.beginLoad.onClick.AddListener(new UnityAction(this.BeginLoadOnClickEvent));
            this.offlineLabel.SetActive(false);
            this.beginLoad.gameObject.SetActive(false);
            this.progress.gameObject.SetActive(false);
            this.animat.SetActive(false);
            this.m_ProgressCor = UCoroutine.Start(this.ShowProgressBar());
            this.m_ScaleCor = UCoroutine.Start(this.CheckScale());
        }

        public void Progress(float progress)
        {
            this.progress.value = progress;
            // Percent text is rounded: 0.456 shows 46%.
            this.progressLabel.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100f));
        }

        public void Show(bool beginLoad, bool progress, bool animat, bool offlineLabel)
        {
            this.beginLoad.gameObject.SetActive(beginLoad);
            this.progress.gameObject.SetActive(progress);
            this.animat.SetActive(animat);
            this.offlineLabel.SetActive(offlineLabel);
        }

        /// <summary>
        /// Moves progressBar alpha from 1 toward 0 by one frame's share of a 0.2 s fade, then waits
        /// for end of frame.
        /// </summary>
        private IEnumerator ShowProgressBar()
        {
            float factor = 0f;
            float time = 0.2f;
            if (factor != 1f)
            {
                factor += Time.deltaTime / time;
                factor = Mathf.Clamp01(factor);
                this.progressBar.alpha = Mathf.Lerp(1f, 0f, factor);
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
