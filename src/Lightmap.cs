/*
 * Restores a baked lightmap assignment on a MeshRenderer when enabled. OnEnable writes the stored
 * index and scale-offset to the renderer, then, for a non-negative index, puts the stored far and
 * near textures into that slot of the global LightmapSettings.lightmaps array, growing it as
 * needed. SetLightmapData copies only the two textures, not the index or scale-offset.
 */
namespace VELNELIA.VALDEZO
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    [AddComponentMenu("My Flying/Lightmap"), RequireComponent(typeof(MeshRenderer))]
    public class Lightmap : MonoBehaviour
    {
        [SerializeField]
        private Texture2D m_Far;
        [SerializeField]
        private Texture2D m_Near;
        /// <summary>
        /// -1 leaves the renderer without a lightmap slot and skips the global array.
        /// </summary>
        [SerializeField]
        private int m_Index = -1;
        /// <summary>
        /// Scale in x and y, offset in z and w, applied to the renderer's lightmap UVs.
        /// </summary>
        [SerializeField]
        private Vector4 m_ScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        private void OnEnable()
        {
            MeshRenderer meshRenderer = base.GetComponent<MeshRenderer>();
            meshRenderer.lightmapIndex = this.index;
            meshRenderer.lightmapScaleOffset = this.scaleOffset;
            if (this.index < 0)
            {
                return;
            }
            List<LightmapData> list = LightmapSettings.lightmaps.ToList();
            // Pads with empty entries: index 3 with one existing entry adds three, giving four.
            while (this.index >= list.Count)
            {
                list.Add(new LightmapData());
            }
            LightmapData data = list[this.index];
            data.lightmapFar = this.far;
            data.lightmapNear = this.near;
            // The edited list is assigned back as a new array so the global change takes effect.
            LightmapSettings.lightmaps = list.ToArray();
        }

        public void SetLightmapData(LightmapData data)
        {
            this.m_Far = data.lightmapFar;
            this.m_Near = data.lightmapNear;
        }

        public Texture2D far
        {
            get
            {
                return this.m_Far;
            }
            set
            {
                this.m_Far = value;
            }
        }

        public Texture2D near
        {
            get
            {
                return this.m_Near;
            }
            set
            {
                this.m_Near = value;
            }
        }

        public Vector4 scaleOffset
        {
            get
            {
                return this.m_ScaleOffset;
            }
            set
            {
                this.m_ScaleOffset = value;
            }
        }

        public int index
        {
            get
            {
                return this.m_Index;
            }
            set
            {
                this.m_Index = value;
            }
        }
    }
}
