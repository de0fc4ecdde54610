/*
 * Scene component for one building that exposes, read-only, the saved viewpoint for the building
 * and the parent object of its model, both set in the inspector.
 */
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 楼栋
    /// </summary>
    [AddComponentMenu("")]
    public sealed class Build : MonoBehaviour {
        [SerializeField] UControlsSet m_View;
        [SerializeField] GameObject m_Mesh;

        /// <summary>
        /// 楼栋视角
        /// </summary>
        public UControlsSet view { get { return m_View; } }
        /// <summary>
        /// 楼栋模型的父物体
        /// </summary>
        public GameObject mesh { get { return m_Mesh; } }
    }
}
