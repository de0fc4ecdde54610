/*
 * Serializable record of one room. It holds identity keys set in the asset and values the server
 * may overwrite. It also holds the placement of the room-type model and the viewpoint for that
 * room.
 */
using System;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 房间数据
    /// </summary>
    [Serializable]
    public sealed class RoomData {
        [SerializeField] string m_ID = string.Empty;
        /// <summary>
        /// Number, building name, unit name and room-type name have no setters; they are the keys
        /// Data.Init matches server rows against and groups rooms by type with.
        /// </summary>
        [SerializeField] string m_Number = string.Empty;
        [SerializeField] string m_BuildName = string.Empty;
        [SerializeField] string m_UnitName = "0";
        [SerializeField] string m_RoomTypeName = string.Empty;
        /// <summary>
        /// Area and price of 0 mean not yet fixed; server rows overwrite them together with id,
        /// browse count and active through the internal setters.
        /// </summary>
        [SerializeField] float m_Area = 0f;
        [SerializeField] float m_Price = 0f;
        [SerializeField] int m_BrowseNumber = 0;
        [SerializeField] bool m_Active = false;
        [SerializeField] Vector3 m_Position = Vector3.zero;
        [SerializeField] Vector3 m_EulerAngle = Vector3.zero;
        /// <summary>
        /// Scale defaults to one so a room without a set scale leaves the model at its natural
        /// size.
        /// </summary>
        [SerializeField] Vector3 m_Scale = Vector3.one;
        [SerializeField] Vector3 m_View = Vector3.zero;

        /// <summary>
        /// 房间ID
        /// </summary>
        public string id { get { return m_ID; } internal set { m_ID = value; } }
        /// <summary>
        /// 房号
        /// </summary>
        public string number { get { return m_Number; } }
        /// <summary>
        /// 楼栋名
        /// </summary>
        public string buildName { get { return m_BuildName; } }
        /// <summary>
        /// 单元名(没有单元的楼栋为"0")
        /// </summary>
        public string unitName { get { return m_UnitName; } }
        /// <summary>
        /// 所属户型名
        /// </summary>
        public string roomTypeName { get { return m_RoomTypeName; } }
        /// <summary>
        /// 面积(0为待定)
        /// </summary>
        public float area { get { return m_Area; } internal set { m_Area = value; } }
        /// <summary>
        /// 价格(万,0为待定)
        /// </summary>
        public float price { get { return m_Price; } internal set { m_Price = value; } }
        /// <summary>
        /// 浏览量
        /// </summary>
        public int browseNumber { get { return m_BrowseNumber; } set { m_BrowseNumber = value; } }
        /// <summary>
        /// 是否激活(可选)
        /// </summary>
        public bool active { get { return m_Active; } internal set { m_Active = value; } }
        /// <summary>
        /// 户型模型在此房间的位置
        /// </summary>
        public Vector3 position { get { return m_Position; } }
        /// <summary>
        /// Rotation of the room-type model in Euler degrees, used with position and scale.
        /// </summary>
        public Vector3 eulerAngle { get { return m_EulerAngle; } }
        public Vector3 scale { get { return m_Scale; } }
        /// <summary>
        /// 视角(x:纵向角度,y:横向角度,z:距离)
        /// </summary>
        public Vector3 view { get { return m_View; } }
    }
}
