/*
 * Creates one trigger button per saved viewpoint by cloning a template button, and removes those
 * clones again on Unload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VELNELIA.VALDEZO
{
    /// <summary>
    /// 房间内的触发视角按钮
    /// </summary>
    [AddComponentMenu("")]
    class MUIRoomTrigger : MonoBehaviour
    {
        public MUIRoomTriggerButton button;
        private List<MUIRoomTriggerButton> m_Buttons = new List<MUIRoomTriggerButton>();

        /// <summary>
        /// 为每个视角克隆一个按钮
        /// </summary>
        public IEnumerator Load(UControlsSet[] views)
        {
            // One clone per frame, waiting for the end of each frame, so many viewpoints spread
            // their cost over several frames.
            for (int i = 0; i < views.Length; i++)
            {
                m_Buttons.Add(button.Clone(views[i]));
                yield return new WaitForEndOfFrame();
            }
        }
        /// <summary>
        /// 移除按钮
        /// </summary>
        public IEnumerator Unload()
        {
            // Destroys only the clones' game objects, never the template, and the coroutine then
            // finishes at once.
            m_Buttons.ForEach(b => Destroy(b.gameObject));
            m_Buttons.Clear();
            yield break;
        }
    }
}
