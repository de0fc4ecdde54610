/*
 * Shows a text label at a fixed spot on the UI canvas, given as a fraction of canvas size.
 * OnEnable obtains a label from Manager.ui.label.Clone once and reuses it across later enables;
 * OnDisable only hides it.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    [AddComponentMenu("My Flying/Label 2D")]
    public sealed class Label2D : MonoBehaviour, ILabel
    {
        private MUILabel m_Label;
        [SerializeField]
        private Vector2 m_ViewPos = Vector2.zero;
        [SerializeField]
        private LabelMode m_Mode = LabelMode.Main;
        [SerializeField]
        private LabelDirection m_Dir = LabelDirection.Right;
        [SerializeField]
        private string m_Text = string.Empty;

        private void Awake()
        {
            if (string.IsNullOrEmpty(this.text))
            {
                // An empty text falls back to the GameObject's name.
                this.m_Text = base.name;
            }
        }

        private void OnDisable()
        {
            // The null check covers a disable that happens before any label was cloned.
            if (this.m_Label != null)
            {
                this.m_Label.Show(false);
            }
        }

        private void OnEnable()
        {
            if (this.m_Label == null)
            {
                this.m_Label = Manager.ui.label.Clone(this);
            }
            Vector2 sizeDelta = Manager.ui.canvasRectTransform.sizeDelta;
            // Placement is computed only when enabled: with a 1920×1080 canvas, m_ViewPos (0.5,
            // 0.25) gives (960, 270).
            this.m_Label.rectTransform.anchoredPosition3D = new Vector3(sizeDelta.x * this.m_ViewPos.x, sizeDelta.y * this.m_ViewPos.y, 0f);
            this.m_Label.Show(true);
        }

        public LabelMode mode
        {
            get
            {
                return this.m_Mode;
            }
            set
            {
                this.m_Mode = value;
            }
        }

        public LabelDirection direction
        {
            get
            {
                return this.m_Dir;
            }
            set
            {
                this.m_Dir = value;
            }
        }

        public string text
        {
            get
            {
                return this.m_Text;
            }
            set
            {
                this.m_Text = value;
            }
        }
    }
}
