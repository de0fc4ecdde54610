/*
 * Sets the portrait canvas's browse label and its scale factor from the screen height, and shows
 * or hides the canvas by switching its alpha and raycast blocking together.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    class MUIPortrait : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public CanvasScaler canvasScaler;
        public Text browseNumber;

        /// <summary>
        /// 初始化
        /// </summary>
        public IEnumerator Init()
        {
            browseNumber.text = "浏览：" + Manager.ui.projectScanCount;
            //设置CanvasScaler
            canvasScaler.scaleFactor = (float)Screen.height / 750;
            yield return null;
        }
        /// <summary>
        /// 显示状态
        /// </summary>
        public void Show(bool active)
        {
            // Alpha and raycasts always change together, so the hidden canvas does not catch
            // input.
            if (active)
            {
                canvasGroup.alpha = 1f;
                canvasGroup.blocksRaycasts = true;
            }
            else
            {
                canvasGroup.alpha = 0f;
                canvasGroup.blocksRaycasts = false;
            }
        }
    }
}
