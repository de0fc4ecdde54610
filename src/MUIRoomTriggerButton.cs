/*
 * A button cloned from a template for one UControlsSet view. It takes the view's name as its label
 * and object name. Switching it on plays that view, and its checkmask follows the toggle state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    class MUIRoomTriggerButton : MonoBehaviour
    {
        public Toggle button;
        public Text text;
        [System.NonSerialized]
        public UControlsSet view;
        public GameObject checkmask;

        public MUIRoomTriggerButton Clone(UControlsSet view)
        {
            var go = Instantiate(this.gameObject);
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();
            RectTransform crt = go.GetComponent<RectTransform>();
            crt.SetParent(rt.parent);
            crt.CopyFrom(rt);

            var clone = go.GetComponent<MUIRoomTriggerButton>();
            // The view is not serialized, so it is set here on the clone after instantiation.
            clone.view = view;
            clone.text.text = view.name;
            go.name = view.name;
            go.SetActive(true);
            // The listener goes on the clone, not the template, so the template's toggle stays
            // unbound.
            clone.button.onValueChanged.AddListener(clone.ButtonOnToggleChange);
            return clone;
        }
        void ButtonOnToggleChange(bool state)
        {
            // Switching off plays nothing; it only hides the checkmask.
            if (state)
            {
                view.Play();
            }
            checkmask.SetActive(state);
        }
    }

}
