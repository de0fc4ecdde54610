/*
 * Lazily creates a hidden singleton MonoBehaviour on its own GameObject the first time instance is
 * read.
 */
namespace VELNELIA.VALDEZO
{
    using UnityEngine;

    [AddComponentMenu("")]
    internal class UCoroutineObject : MonoBehaviour
    {
        private static UCoroutineObject m_Instance;

        public static UCoroutineObject instance
        {
            get
            {
                Init();
                return m_Instance;
            }
        }

        private static void Init()
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("UCoroutine").AddComponent<UCoroutineObject>();
                // Hidden from the hierarchy, not editable and never saved with the scene or in the
                // editor.
                m_Instance.gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSaveInEditor | HideFlags.NotEditable | HideFlags.DontSave;
            }
        }

        private void LateUpdate()
        {
            if (m_Instance != this)
            {
                // Removes any extra copy; only the component is destroyed, not its GameObject.
                Destroy(this);
            }
        }
    }
}
