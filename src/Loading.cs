/*
 * Runs queued loading coroutines one after another behind a loading screen, with UI events and
 * controls disabled. Load appends to a shared list and starts processing only when none is
 * running; Internal_Load works through the list, clears it, fades the screen out and unloads
 * unused assets before re-enabling input.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public static class Loading
    {
        private static List<LoadDelegate> m_List = new List<LoadDelegate>();
        private static bool m_IsLoading = false;

        public static bool isLoading
        {
            get
            {
                return m_IsLoading;
            }
        }

        public static void Load(LoadDelegate loadEvent)
        {
            m_List.Add(loadEvent);
            if (!m_IsLoading)
            {
                UCoroutine.Start(Internal_Load());
            }
        }

        private static IEnumerator Internal_Load()
        {
            Manager.ui.eventSystem.enabled = false;
            UControls.canCtrl = false;
            m_IsLoading = true;
            yield return UCoroutine.Start(Manager.ui.loading.Play(true));
            int i = 0;
            // Count is re-read each pass, so entries added by Load during this loop run in the
            // same pass.
            while (i < m_List.Count)
            {
                yield return UCoroutine.Start(m_List[i]());
                i++;
                yield return new WaitForEndOfFrame();
            }
            m_List.Clear();
            yield return UCoroutine.Start(Manager.ui.loading.Play(false));
            // Entries queued during the fade-out start another full round before assets are
            // unloaded.
            if (m_List.Count > 0)
            {
                yield return UCoroutine.Start(Internal_Load());
            }
            AsyncOperation ao = Resources.UnloadUnusedAssets();
            yield return ao;
            if (m_List.Count > 0)
            {
                yield return UCoroutine.Start(Internal_Load());
            }
            m_IsLoading = false;
            UControls.canCtrl = true;
            Manager.ui.eventSystem.enabled = true;
        }

        public delegate IEnumerator LoadDelegate();
    }
}
