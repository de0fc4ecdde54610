/*
 * Sets up the main screen's top bar with the project name and browse count and binds the back
 * button, which ends the manager session and switches on the function bar's unactiveButton.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    sealed class MUIMainTopbar : MonoBehaviour
    {
        #region = Field =
        public Text title;
        public Button back;
        public Text browseNumber;
        public UIPlayTween playTween;
        #endregion
        #region = Methods =
        /// <summary>
        /// 显示状态
        /// </summary>
        public void Show(bool value)
        {
            // The flag is inverted before it reaches the tween, so Show(true) calls Play(false).
            playTween.Play(!value);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public IEnumerator Init()
        {
            title.text = Manager.projectName;
            back.onClick.AddListener(BackOnClickEvent);
            browseNumber.text = "浏览：" + Manager.ui.projectScanCount;
            yield return null;
            yield break;
        }
        private void BackOnClickEvent()
        {
            Manager.instance.End();
            Manager.ui.main.func.unactiveButton.isOn = true;
        }
        #endregion
    }
}
