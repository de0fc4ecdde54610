/*
 * Assigns the shared Global.font to the attached Text on Awake, in edit mode as well as play mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNELIA.VALDEZO
{
    [AddComponentMenu("")]
    [RequireComponent(typeof(Text)), ExecuteInEditMode]
    public sealed class MUIFontSet : MonoBehaviour
    {
        private void Awake()
        {
            GetComponent<Text>().font = Global.font;
        }
    }
}
