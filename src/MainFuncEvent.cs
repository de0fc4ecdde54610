/*
 * Switches one feature panel. Init hides its label group, and Active shows or hides the labels and
 * plays the linked camera view when the panel is turned on.
 */
using UnityEngine;

namespace VELNELIA.VALDEZO {
	using UView = UControlsSet;

	[AddComponentMenu("")]
	public sealed class MainFuncEvent : MonoBehaviour {

		public UView view {
			get { return m_View; }
			internal set { m_View = value; }
		}
		[SerializeField] internal GameObject m_LabelGroup;
		[SerializeField] UView m_View;

		public void Init() {
			if (m_LabelGroup != null) {
				m_LabelGroup.SetActive(false);
			}
		}
		public void Active(bool active) {
			if (m_LabelGroup != null) {
				m_LabelGroup.SetActive(active);
			}
			if (active) {
				m_View.Play();
			}
		}
		#region monobehaviour
		/// <summary>
		/// These context-menu entries only log a message.
		/// </summary>
		[ContextMenu("Remove Component")]
		void RemoveComponent() {
			Debug.Log("MainFuncEvent不能被移除。");
		}
		[ContextMenu("Copy Component")]
		void CopyComponent() {
			Debug.Log("MainFuncEvent不能被复制。");
		}
		#endregion
	}
}
