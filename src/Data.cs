/*
 * Holds the project's room types and buildings from an asset behind one static instance. Init must
 * run first. It stores the asset and overwrites matching room types and rooms with values from the
 * server's JSON replies. After waiting one frame, it rebuilds every room type's buildList. The
 * static lookups all read the stored instance, so they fail with a null reference before Init or
 * after Clear.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace VELNELIA.VALDEZO {

    /// <summary>
    /// 项目数据(Data包中的"Data"资源)。
    /// </summary>
    public sealed class Data : ScriptableObject {
        static Data m_Instance = null;

        [SerializeField] List<RoomTypeData> m_RoomTypes = new List<RoomTypeData>();
        [SerializeField] List<BuildData> m_Builds = new List<BuildData>();

        /// <summary>
        /// 初始化:用服务器的户型与房间数据覆盖资源中的数据,并整理每个户型的楼栋。
        /// </summary>
        /// <param name="asset">Data资源</param>
        /// <param name="roomTypeJson">loadModeInfo的返回(离线或请求出错时为空)</param>
        /// <param name="roomJson">loadRoomInfo的返回(离线或请求出错时为空)</param>
        public static IEnumerator Init(Data asset, string roomTypeJson, string roomJson) {
            m_Instance = asset;
            if (!string.IsNullOrEmpty(roomTypeJson)) {
                JsonData jd = JsonMapper.ToObject(roomTypeJson)["data"];
                for (int i = 0, count = jd.Count; i < count; i++) {
                    RoomTypeData type = GetRoomTypeData(jd[i]["name"].ToString());
                    // Server rows whose name has no room type in the asset are ignored; the asset
                    // decides which types exist.
                    if (type == null) { continue; }
                    type.id = jd[i]["id"].ToString();
                    type.format = jd[i]["format"].ToString();
                    // Decimals are parsed with the invariant culture so "85.5" reads as 85.5 on
                    // any device locale; the integers use the current culture.
                    type.area = float.Parse(jd[i]["area"].ToString(), CultureInfo.InvariantCulture);
                    type.browseNumber = int.Parse(jd[i]["browseNumber"].ToString());
                }
            }
            if (!string.IsNullOrEmpty(roomJson)) {
                JsonData jd = JsonMapper.ToObject(roomJson)["data"];
                for (int i = 0, count = jd.Count; i < count; i++) {
                    BuildData build = GetBuildData(jd[i]["buildName"].ToString());
                    // Lookup goes building, then unit, then room number; a miss at any level gives
                    // null and the row is skipped.
                    BuildData.Unit unit = build == null ? null : build.GetUnit(jd[i]["unitName"].ToString());
                    RoomData room = unit == null ? null : unit.GetRoomData(jd[i]["number"].ToString());
                    if (room == null) { continue; }
                    room.id = jd[i]["id"].ToString();
                    room.area = float.Parse(jd[i]["area"].ToString(), CultureInfo.InvariantCulture);
                    room.price = float.Parse(jd[i]["price"].ToString(), CultureInfo.InvariantCulture);
                    room.browseNumber = int.Parse(jd[i]["browseNumber"].ToString());
                    // bool.Parse accepts true or false in any letter case and throws on other
                    // text.
                    room.active = bool.Parse(jd[i]["active"].ToString());
                }
            }
            yield return null;
            m_Instance.m_RoomTypes.ForEach(type => {
                // Clearing first keeps a repeated Init from adding the same buildings again.
                type.buildList.Clear();
                m_Instance.m_Builds.ForEach(build => {
                    // Each type gets new BuildData and Unit containers holding only its own rooms,
                    // while the RoomData objects are shared, so values set above show in both.
                    // E.g. building "A" with unit "1" (types X and Y) and unit "2" (Y only) gives
                    // type X building "A" with unit "1" and its X rooms.
                    BuildData typeBuild = new BuildData(build.name);
                    build.units.ForEach(unit => {
                        List<RoomData> rooms = unit.rooms.Where(r => r.roomTypeName == type.name).ToList();
                        if (rooms.Count == 0) { return; }
                        BuildData.Unit typeUnit = new BuildData.Unit(unit.name);
                        typeUnit.rooms.AddRange(rooms);
                        typeBuild.units.Add(typeUnit);
                    });
                    // Buildings with no room of this type are left out of its list.
                    if (typeBuild.units.Count != 0) { type.buildList.Add(typeBuild); }
                });
            });
        }
        public static RoomTypeData GetRoomTypeData(string name) {
            // Returns the first room type whose name matches exactly, or null.
            return m_Instance.m_RoomTypes.Find(t => t.name == name);
        }
        public static List<RoomTypeData> GetAllRoomTypeData() {
            return m_Instance.m_RoomTypes;
        }
        public static BuildData GetBuildData(string name) {
            return m_Instance.m_Builds.Find(b => b.name == name);
        }
        public static void Clear() {
            m_Instance = null;
        }
    }
}
