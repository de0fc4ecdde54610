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
            Text component = GetComponent<Text>();
            component.font = Global.font;
        }
    }
}
