/*
 * Serializable record of one room type, keyed by name. Data.Init fills its id, format, area and
 * browse count from the server and rebuilds buildList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 户型数据
    /// </summary>
    [Serializable]
    public sealed class RoomTypeData {
        /// <summary>
        /// Name is the key matched against server rows and against RoomData.roomTypeName.
        /// </summary>
        [SerializeField] string m_Name = string.Empty;
        [SerializeField] string m_ID = string.Empty;
        [SerializeField] string m_Format = string.Empty;
        [SerializeField] float m_Area = 0f;
        [SerializeField] int m_BrowseNumber = 0;
        /// <summary>
        /// Not serialized, so it is empty until Data.Init fills it with the filtered building
        /// copies.
        /// </summary>
        [NonSerialized] List<BuildData> m_BuildList = new List<BuildData>();

        public string name { get { return m_Name; } }
        public string id { get { return m_ID; } internal set { m_ID = value; } }
        /// <summary>
        /// 格局(如:三室两厅)
        /// </summary>
        public string format { get { return m_Format; } internal set { m_Format = value; } }
        public float area { get { return m_Area; } internal set { m_Area = value; } }
        public int browseNumber { get { return m_BrowseNumber; } set { m_BrowseNumber = value; } }
        /// <summary>
        /// 含有此户型房间的楼栋(只含此户型的单元与房间)
        /// </summary>
        public List<BuildData> buildList { get { return m_BuildList; } }
    }
}
