/*
 * Shows a text callout with a background and an arrow in one of four orientations, each kept as
 * its own UI set of text, background image and arrow. Clone copies this object and gives all four
 * sets the same text; each set's Init sizes its background and then hides the set. Clone then
 * shows one set chosen by the label's direction. In AutoH and AutoV mode, OnEnable hides the axis
 * that is not used, and LateUpdate switches between the two remaining sets whenever the anchored
 * position changes.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    [AddComponentMenu("")]
    sealed class MUILabel : MonoBehaviour
    {
        /// <summary>
        /// One orientation's visuals. The enabled property switches its text, arrow and background
        /// on or off together.
        /// </summary>
        [Serializable]
        internal class UI
        {
            public Text text;
            public Image background;
            public Image arrow;

            /// <summary>
            /// Starts true, so the first enabled = false in Init really hides all three components.
            /// </summary>
            bool m_Enabled = true;

            /// <summary>
            /// Sets the text, sizes the background to fit it, then hides the set. Callers turn on
            /// the one set they want afterwards.
            /// </summary>
            public void Init(string text)
            {
                this.text.text = text;
                UpdateImageWidth();
                enabled = false;
            }

            /// <summary>
            /// Estimates the size from the text instead of measuring the rendered glyphs. Width
            /// grows with the widest line's byte count and height with the number of lines. With
            /// fontSize 20, lineSpacing 1 and two lines whose longest is 10 bytes, width is 10 *
            /// 7.2 + 18 = 90 and height is 2 * (20 + 1 + 2) + 6 = 52.
            /// </summary>
            public void UpdateImageWidth()
            {
                // Split always returns at least one element, so Max below does not throw on empty
                // text.
                string[] strArr = text.text.Split('\n');
                // Counting bytes in the default encoding makes characters that encode to several
                // bytes widen the box more than single-byte ones.
                int length = strArr.Max(str => System.Text.Encoding.Default.GetByteCount(str));
                float width = length * (text.fontSize * 0.36f) + 18;
                float height = strArr.Length * (text.fontSize + text.lineSpacing + 2) + 6;
                RectTransform rectTransform = background.GetComponent<RectTransform>();
                rectTransform.sizeDelta = new Vector2(width, height);
            }

            public bool enabled
            {
                get
                {
                    return m_Enabled;
                }
                set
                {
                    // The components are only touched when the state actually changes, so
                    // LateUpdate can assign every frame without redundant work.
                    if (m_Enabled != value)
                    {
                        m_Enabled = value;
                        text.enabled = value;
                        arrow.enabled = value;
                        background.enabled = value;
                    }
                }
            }
        }

        [SerializeField]
        private UIPlayTween m_PlayTween;
        [SerializeField]
        private UI m_UpUI = new UI();
        [SerializeField]
        private UI m_DownUI = new UI();
        [SerializeField]
        private UI m_LeftUI = new UI();
        [SerializeField]
        private UI m_RightUI = new UI();

        /// <summary>
        /// Not serialized and so not copied by Instantiate. Awake fills it if it is unset, and
        /// Clone assigns it on the copy.
        /// </summary>
        [NonSerialized]
        public RectTransform rectTransform;
        /// <summary>
        /// Up, Down, Left and Right pin one set; AutoH and AutoV pick a side at runtime in
        /// LateUpdate.
        /// </summary>
        public LabelDirection direction = LabelDirection.Right;

        /// <summary>
        /// Last anchored x (AutoH) or y (AutoV) that was seen, so the side is only re-chosen after
        /// the label moves.
        /// </summary>
        float m_LastPos;

        void Awake()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
        }

        /// <summary>
        /// Seeds m_LastPos with the current position, so LateUpdate waits for the first move before
        /// choosing a side.
        /// </summary>
        void OnEnable()
        {
            if (direction == LabelDirection.AutoH)
            {
                m_LastPos = rectTransform.anchoredPosition.x;
                m_UpUI.enabled = false;
                m_DownUI.enabled = false;
            }
            if (direction == LabelDirection.AutoV)
            {
                m_LastPos = rectTransform.anchoredPosition.y;
                m_LeftUI.enabled = false;
                m_RightUI.enabled = false;
            }
        }

        /// <summary>
        /// Compares the position with half the canvas size. On a 1920-wide canvas in AutoH mode, an
        /// x of 1000 shows the Right set and an x of 900 shows the Left set.
        /// </summary>
        void LateUpdate()
        {
            Vector2 sizeDelta = Manager.ui.canvasRectTransform.sizeDelta;
            if (direction == LabelDirection.AutoH)
            {
                if (m_LastPos != rectTransform.anchoredPosition.x)
                {
                    if (rectTransform.anchoredPosition.x > sizeDelta.x * 0.5f)
                    {
                        m_RightUI.enabled = true;
                        m_LeftUI.enabled = false;
                    }
                    else
                    {
                        m_RightUI.enabled = false;
                        m_LeftUI.enabled = true;
                    }

                    m_LastPos = rectTransform.anchoredPosition.x;
                }
            }

            if (direction == LabelDirection.AutoV)
            {
                if (rectTransform == null)
                {
                    rectTransform = GetComponent<RectTransform>();
                }

                if (m_LastPos != rectTransform.anchoredPosition.y)
                {
                    if (rectTransform.anchoredPosition.y > sizeDelta.y * 0.5f)
                    {
                        m_UpUI.enabled = true;
                        m_DownUI.enabled = false;
                    }
                    else
                    {
                        m_UpUI.enabled = false;
                        m_DownUI.enabled = true;
                    }

                    m_LastPos = rectTransform.anchoredPosition.y;
                }
            }
        }

        /// <summary>
        /// Showing and hiding go entirely through m_PlayTween; the orientation sets are left as
        /// they are.
        /// </summary>
        public void Show(bool active)
        {
            m_PlayTween.Play(active);
        }

        /// <summary>
        /// Main-mode labels stay under this object's parent, while every other mode is placed under
        /// the room's RectTransform.
        /// </summary>
        public MUILabel Clone(ILabel label)
        {
            GameObject obj = Instantiate(gameObject);
            RectTransform rt = obj.GetComponent<RectTransform>();
            rt.CopyFrom(gameObject.GetComponent<RectTransform>());
            if (label.mode == LabelMode.Main)
            {
                obj.transform.SetParent(gameObject.transform.parent);
            }
            else
            {
                obj.transform.SetParent(Manager.ui.room.GetComponent<RectTransform>());
            }
            MUILabel ui = obj.GetComponent<MUILabel>();
            // All four sets get the text and end up hidden, so the switch below turns on exactly
            // one.
            ui.m_UpUI.Init(label.text);
            ui.m_DownUI.Init(label.text);
            ui.m_LeftUI.Init(label.text);
            ui.m_RightUI.Init(label.text);
            ui.direction = label.direction;
            ui.rectTransform = ui.GetComponent<RectTransform>();
            switch (ui.direction)
            {
                case LabelDirection.Up:
                    ui.m_UpUI.enabled = true;
                    break;
                case LabelDirection.Down:
                    ui.m_DownUI.enabled = true;
                    break;
                case LabelDirection.Left:
                    ui.m_LeftUI.enabled = true;
                    break;
                case LabelDirection.Right:
                    ui.m_RightUI.enabled = true;
                    break;
                // Any other direction, AutoH and AutoV included, starts with the Left set shown.
                default:
                    ui.m_LeftUI.enabled = true;
                    break;
            }
            return ui;
        }
    }
}
