using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace VELNELIA.VALDEZO
{
    /// <summary>
    /// UI的基类
    /// </summary>
    [AddComponentMenu("")]
    abstract class MUITopbar : MonoBehaviour
    {
        /// <summary>
        /// 返回按钮
        /// </summary>
        public Button back;
        /// <summary>
        /// 标题
        /// </summary>
        public Text title;
        /// <summary>
        /// 初始化
        /// </summary>
        public IEnumerator Init()
        {
            back.onClick.AddListener(BackEvent);
            yield return UCoroutine.Start(OtherInit());
        }
        /// <summary>
        /// 其他的初始化
        /// </summary>
        protected abstract IEnumerator OtherInit();
        /// <summary>
        /// 返回事件
        /// </summary>
        protected abstract void BackEvent();
    }
}
