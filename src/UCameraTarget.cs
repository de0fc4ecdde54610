/*
 * Aims this object's transform at a point stored as an offset, and refreshes the aim at the end of
 * every frame while enabled. It uses two hidden helper transforms. The pivot sits next to this
 * object under the same parent and copies its local position. The target is a child of the pivot
 * placed at m_Target. Because the pivot never rotates, turning this object to face the target does
 * not move the target.
 */
namespace VELNELIA.VALDEZO 
{
    using UnityEngine;

    using System.Collections;

    [ExecuteInEditMode]                                             //Support Mode: Run in Editor
    [AddComponentMenu("")]
    public sealed class UCameraTarget : MonoBehaviour
    {
        //
        // public fields
        //

        public Vector3 target {
            // Both setters write the point to the helper and copy its local position back into
            // m_Target. Without that copy, the next Refresh would overwrite the new point with the
            // old offset.
            get { return m_TgtTrans.position; }
            set {
                m_TgtTrans.position = value;
                m_Target = m_TgtTrans.localPosition;
            }
        }

        public Vector3 localTarget {
            get { return m_TgtTrans.localPosition; }
            set {
                m_TgtTrans.localPosition = value;
                m_Target = m_TgtTrans.localPosition;
            }
        }

        //
        // internal fields
        //

        [HideInInspector]
        [SerializeField]
        internal Transform m_ScrTrans;
        [HideInInspector]
        [SerializeField]
        internal Transform m_TgtTrans;

        //
        // serialized fields
        //
        [SerializeField]
        private Vector3 m_Target = Vector3.one;

        //
        // private fields
        //

        private Coroutine m_UpdateRefreshCor;

        //
        // private functions
        //

        #region Functions

        private void CheckTrans()
        {
            // The helpers are created only when missing, so calling this again from Refresh
            // rebuilds any helper that was destroyed.
            if (m_ScrTrans == null)
            {
                m_ScrTrans = new GameObject("m_ScrTrans").transform;
                m_ScrTrans.parent = transform.parent;
                m_ScrTrans.localPosition = transform.localPosition;
                m_ScrTrans.localEulerAngles = Vector3.zero;
                m_ScrTrans.localScale = Vector3.one;
                m_ScrTrans.hideFlags = HideFlags.HideInHierarchy;
            }
            if (m_TgtTrans == null)
            {
                m_TgtTrans = new GameObject("m_TgtTrans").transform;
                m_TgtTrans.parent = m_ScrTrans;
                // The target starts at the serialized offset, which is Vector3.one unless it was
                // changed, in the pivot's unrotated local space.
                m_TgtTrans.localPosition = m_Target;
                m_TgtTrans.localEulerAngles = Vector3.zero;
                m_TgtTrans.localScale = Vector3.one;
                m_TgtTrans.hideFlags = HideFlags.HideInHierarchy;
            }
        }

        #endregion

        #region Unity methods

        void Awake()
        {
            CheckTrans();
        }

        void OnEnable()
        {
            // The refresh loop runs only between OnEnable and OnDisable, so a disabled component
            // keeps its last rotation.
            m_UpdateRefreshCor = UCoroutine.Start(UpdateRefresh());
        }

        void OnDisable()
        {
            UCoroutine.Stop(m_UpdateRefreshCor);
        }

        void OnDestroy()
        {
            if (m_ScrTrans != null)
            {
                // Destroying the pivot also removes the target, because the target is its child.
                DestroyImmediate(m_ScrTrans.gameObject);
            }
        }

        IEnumerator UpdateRefresh()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                Refresh();
            }
        }

        void Refresh()
        {
            CheckTrans();
            // The pivot is moved under this object's current parent, so copying localPosition
            // gives the same world position after this object has been reparented.
            if (transform.parent != m_ScrTrans.parent)
            {
                m_ScrTrans.parent = transform.parent;
            }
            m_ScrTrans.localPosition = transform.localPosition;
            m_TgtTrans.localPosition = m_Target;
            // Example: with no parent, this object at the origin and m_Target at (1,1,1), the
            // object turns to look along (1,1,1), diagonally up and to the right and forward.
            transform.rotation = Quaternion.LookRotation(m_TgtTrans.position - m_ScrTrans.position);
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(m_ScrTrans.position, m_TgtTrans.position);
            // The line and icon appear only while the object is selected, showing where it is
            // aimed.
            Gizmos.DrawIcon(m_TgtTrans.position, "Prefab Icon", false);
        }

        #endregion
    }
}
