/*
 * Serializable tree of a building's units and their rooms, looked up by exact name. Data.Init uses
 * GetUnit and GetRoomData to find rooms reported by the server, and also builds filtered copies of
 * this tree for each room type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 楼栋数据
    /// </summary>
    [Serializable]
    public sealed class BuildData {
        [SerializeField] string m_Name = string.Empty;
        [SerializeField] List<Unit> m_Units = new List<Unit>();

        public BuildData() { }
        internal BuildData(string name) { m_Name = name; }

        public string name { get { return m_Name; } }
        public List<Unit> units { get { return m_Units; } }
        /// <summary>
        /// 是否有可选的房间
        /// </summary>
        public bool active { get { return m_Units.Any(u => u.rooms.Any(r => r.active)); } }

        public Unit GetUnit(string name) {
            // Returns the first unit with exactly this name, or null.
            return m_Units.Find(u => u.name == name);
        }

        /// <summary>
        /// 单元数据
        /// </summary>
        [Serializable]
        public sealed class Unit {
            /// <summary>
            /// Defaults to "0", the same default RoomData uses for the unit name of buildings
            /// without units.
            /// </summary>
            [SerializeField] string m_Name = "0";
            [SerializeField] List<RoomData> m_Rooms = new List<RoomData>();

            public Unit() { }
            internal Unit(string name) { m_Name = name; }

            public string name { get { return m_Name; } }
            public List<RoomData> rooms { get { return m_Rooms; } }

            public RoomData GetRoomData(string number) {
                return m_Rooms.Find(r => r.number == number);
            }
        }
    }
}
