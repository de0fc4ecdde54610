/*
 * Topbar of a room type's info view. SetValue fills the title and a view count behind a fixed
 * label. The back button, wired in Awake, hides the room type panel, unchecks its button, and
 * shows the function panel and topbar again.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    class MUIMainRoomTypeInfoTopbar : MonoBehaviour
    {
        public Text title;
        public Text browseNumber;
        public Button back;

        private void Awake()
        {
            back.onClick.AddListener(BackOnClickEvent);
        }

        void BackOnClickEvent()
        {
            Manager.ui.main.func.Show(true);
            Manager.ui.main.roomType.Show(false);
            Manager.ui.main.func.roomTypeButton.isOn = false;
            Manager.ui.main.topbar.Show(true);
        }

        public void SetValue(string title, string browseNumber)
        {
            this.title.text = title;
            this.browseNumber.text = "浏览：" + browseNumber;
        }
    }
}
