/*
 * Keeps a UI label over a world object's projected screen position. OnEnable clones the label once
 * and picks a camera by m_Mode: the main controls' camera for Main, otherwise the camera of the
 * room named by Manager.activeRoomTypeName. Update projects the transform each frame, moves the
 * label there and toggles its visibility when the object leaves or re-enters the view.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    [AddComponentMenu("My Flying/Label 3D")]
    public sealed class Label3D : MonoBehaviour, ILabel
    {
        private MUILabel m_Label;
        private Transform trans;
        private Camera cam;
        [SerializeField]
        private LabelMode m_Mode = LabelMode.Main;
        [SerializeField]
        private LabelDirection m_Dir = LabelDirection.Right;
        [SerializeField]
        private string m_Text = string.Empty;
        private Vector3 m_LabelPos = Vector3.zero;
        /// <summary>
        /// Viewport bounds, 0 to 1 on both axes, used to decide visibility.
        /// </summary>
        private Rect m_View = new Rect(0f, 0f, 1f, 1f);
        /// <summary>
        /// Last visibility sent to the label, so Show is called only when it changes.
        /// </summary>
        private bool m_Show = true;

        private void Awake()
        {
            this.trans = base.transform;
            if (string.IsNullOrEmpty(this.text))
            {
                this.m_Text = base.name;
            }
        }

        private void OnDisable()
        {
            if (this.m_Label != null)
            {
                this.m_Label.Show(false);
            }
        }

        private void OnEnable()
        {
            try
            {
                if (this.m_Label == null)
                {
                    this.m_Label = Manager.ui.label.Clone(this);
                }
                this.m_Label.Show(true);
                if (this.m_Mode == LabelMode.Main)
                {
                    this.cam = Manager.main.controls.dirCamera;
                }
                else
                {
                    this.cam = Manager.main.room[Manager.activeRoomTypeName].controls.controls.dirCamera;
                }
            }
            catch
            {
            }
        }

        private void Update()
        {
            if (this.m_Label != null && this.cam != null)
            {
                Vector2 sizeDelta = Manager.ui.canvasRectTransform.sizeDelta;
                Vector3 position = this.cam.WorldToViewportPoint(this.trans.position);
                this.m_LabelPos = new Vector3(sizeDelta.x * position.x, sizeDelta.y * position.y, 0f);
                // The rect test uses only x and y, so z > 0 is checked separately to hide objects
                // behind the camera, whose projection can still land inside the rect.
                bool visible = this.m_View.Contains(position) && (position.z > 0f);
                if (this.m_Show != visible)
                {
                    this.m_Show = visible;
                    this.m_Label.Show(this.m_Show);
                }
                // Position is updated even while hidden, so the label appears in the right place
                // when it becomes visible again.
                this.m_Label.rectTransform.anchoredPosition3D = this.m_LabelPos;
            }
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
