/*
 * Checks the rules that loading rests on: how Data.Init merges server JSON into the bundled Data
 * asset, how a new project version or a bundle of the wrong size makes the cache download again,
 * how AssetBundleManager copes with Init and Priority during a load, how UCoroutine runs its
 * queue, and that reopening room types rebuilds its list. LoadFromACopy serves an edited copy of
 * the sample project from a second WebServer for one Load.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using VELNELIA.VALDEZO;
using Xunit;

namespace Valdezo.Tests {

    /// <summary>The rules the jobs rest on.</summary>
    public class RuleTests : PlayerTest {

        /// <summary>
        /// Reads the Data asset from the sample project's bundle on disk; Unload(false) frees the
        /// bundle but keeps the asset already loaded.
        /// </summary>
        static Data LoadDataAsset() {
            AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(WebServer.DefaultDataPath, "1001/assetbundles/Data"));
            Data asset = bundle.LoadAsset<Data>("Data");
            bundle.Unload(false);
            return asset;
        }

        /// <summary>
        /// Steps Data.Init's enumerator to its end in one go, without frames, so each yield inside
        /// it simply continues.
        /// </summary>
        static void Init(Data asset, string modes, string rooms) {
            IEnumerator init = Data.Init(asset, modes, rooms);
            while (init.MoveNext()) { }
        }

        [Fact]
        public void DataInitOverlaysTheServerJsonAndGroupsRoomsByType() {
            // The modes JSON overlays type A with id 99 and names a type X that the asset lacks;
            // the rooms JSON overlays room 1-1-101 and names a room in building 9. Entries that
            // match nothing in the asset are dropped rather than added.
            Init(LoadDataAsset(),
                "{\"data\":[{\"id\":\"99\",\"name\":\"A\",\"format\":\"F\",\"area\":1.5,\"browseNumber\":7},{\"id\":\"98\",\"name\":\"X\",\"format\":\"F\",\"area\":1,\"browseNumber\":1}]}",
                "{\"data\":[{\"id\":\"r\",\"buildName\":\"1\",\"unitName\":\"1\",\"number\":\"101\",\"area\":2,\"price\":3,\"browseNumber\":4,\"active\":false}," +
                "{\"id\":\"q\",\"buildName\":\"9\",\"unitName\":\"1\",\"number\":\"101\",\"area\":2,\"price\":3,\"browseNumber\":4,\"active\":true}]}");
            RoomTypeData a = Data.GetRoomTypeData("A");
            Assert.Equal(new object[] { "99", "F", 1.5f, 7 }, new object[] { a.id, a.format, a.area, a.browseNumber });
            RoomData room = Data.GetBuildData("1").GetUnit("1").GetRoomData("101");
            Assert.Equal(new object[] { "r", 2f, 3f, 4, false }, new object[] { room.id, room.area, room.price, room.browseNumber, room.active });
            Assert.Null(Data.GetRoomTypeData("X"));
            Assert.Null(Data.GetBuildData("9"));

            // Building 3 under type C has a single unit, named 0, and every room under C is typed
            // C; room 1-1-101 reached through type A's list is the same object as through
            // Data.GetBuildData.
            BuildData c3 = Data.GetRoomTypeData("C").buildList.Single(b => b.name == "3");
            Assert.Equal("0", c3.units.Single().name);
            Assert.True(Data.GetRoomTypeData("C").buildList.All(b => b.units.All(u => u.rooms.All(r => r.roomTypeName == "C"))));
            Assert.Same(room, a.buildList.Single(b => b.name == "1").GetUnit("1").GetRoomData("101"));
            Assert.DoesNotContain(Data.GetRoomTypeData("B").buildList, b => b.name == "3");

            // Empty JSON leaves the asset's own values: browse count 41 for A and id 5001 for room
            // 1-1-101.
            Init(LoadDataAsset(), string.Empty, string.Empty);
            Assert.Equal(41, Data.GetRoomTypeData("A").browseNumber);
            Assert.Equal("5001", Data.GetBuildData("1").GetUnit("1").GetRoomData("101").id);
        }

        /// <summary>Loads from a server stand-in on a copy of the sample project, its project.json changed by replacing a text.</summary>
        void LoadFromACopy(string text, string replacement) {
            string data = Path.Combine(cache, "server");
            Directory.CreateDirectory(Path.Combine(data, "1001/assetbundles"));
            foreach (string file in Directory.GetFiles(Path.Combine(WebServer.DefaultDataPath, "1001/assetbundles"))) {
                File.Copy(file, Path.Combine(data, "1001/assetbundles", Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(data, "1001/project.json"), File.ReadAllText(Path.Combine(WebServer.DefaultDataPath, "1001/project.json")).Replace(text, replacement));
            using (WebServer server = new WebServer(data, 0)) {
                server.Start();
                // Points the project info at the new server's url; the server stays up only for
                // this Load.
                host.projectInfo = host.projectInfo.Replace(host.url, server.url);
                Load();
            }
        }

        [Fact]
        public void ANewVersionClearsTheCacheAndDownloadsAgain() {
            Load();
            string marker = Path.Combine(NetworkDataManager.cachePath, "marker");
            File.WriteAllText(marker, "old");
            Restart();
            LoadFromACopy("\"version\": \"1\"", "\"version\": \"2\"");
            // The new version clears the cache folder, marker included, and the config file then
            // starts with 2.
            Assert.False(File.Exists(marker));
            Assert.StartsWith("2,1,", File.ReadAllText(Directory.GetFiles(NetworkDataManager.cachePath).Single(f => !Path.GetFileName(f).All(char.IsLetter))));
        }

        [Fact]
        public void AServerErrorOnTheRoomTypesLeavesTheBundlesData() {
            // Renaming the modes key breaks the room type data from the server, yet the list still
            // shows type A with the bundle's browse count of 41.
            LoadFromACopy("\"modes\"", "\"unused\"");
            Run("send Manager Begin");
            Tap("RoomTypes");
            Assert.NotNull(Find("TypeList/Content/A"));
            Assert.Equal(41, Data.GetRoomTypeData("A").browseNumber);
        }

        [Fact]
        public void InitDuringABundleLoadLeavesTheBundleFreeToLoadAgain() {
            host.Start();
            AssetBundleBase b = null;
            // Waits until type B's bundle is cached but not yet loaded, then re-initialises the
            // manager with the same version and adds the bundle again; it must still finish within
            // 10 seconds.
            Assert.True(host.WaitUntil(() => Manager.main != null && (b = Manager.main.room["B"].assetBundle).beCached && !b.isDone, 30f));
            AssetBundleManager.Init(NetworkDataManager.version);
            AssetBundleManager.Add(b);
            Assert.True(host.WaitUntil(() => b.isDone, 10f));
        }

        [Fact]
        public void BundlesOfAWrongSizeLoadAgainAndEnteringARoomLoadsItsBundleFirst() {
            Load();
            string roomB = Path.Combine(NetworkDataManager.cachePath, "RoomB");
            long size = new FileInfo(roomB).Length;
            // Two extra bytes give RoomB the wrong size; on the next start it is downloaded again
            // to its first length.
            File.AppendAllText(roomB, "  ");
            Restart();
            host.Start();
            AssetBundleBase b = null;
            Assert.True(host.WaitUntil(() => Manager.main != null && (b = Manager.main.room["B"].assetBundle).beCached && !b.isDone, 30f));
            // After Priority(b), B is loaded by the time the download panel goes, while C is not.
            AssetBundleManager.Priority(b);
            Assert.True(host.WaitUntil(() => Manager.ui.download == null && !Manager.main.controls.isAutoMoving, 60f));
            Assert.True(b.isDone);
            Assert.Equal(size, new FileInfo(roomB).Length);
            Assert.False(Manager.main.room["C"].assetBundle.isDone);

            Run("send Manager Begin");
            Tap("RoomTypes");
            Tap("TypeList/Content/C");
            Tap("BuildList C/List/Content/3");
            Tap("0-101");
            Tap("Detail");
            // Entering room C loads its bundle within 10 seconds, while room A's bundle stays
            // unloaded.
            Assert.True(host.WaitUntil(() => Manager.main.room["C"].isDone, 10f));
            Assert.False(Manager.main.room["A"].assetBundle.isDone);
            Run("send Manager Unload");
            Assert.True(host.WaitUntil(() => EngineHost.quit, 10f));
            Assert.Contains("call makePauseUnity()", host.calls);
        }

        [Fact]
        public void UCoroutineRunsWhatIsAddedOneAfterAnother() {
            List<string> log = new List<string>();
            UCoroutine queue = new UCoroutine();
            queue.Add(() => Steps(log, "unload", 3));
            queue.Add(() => Steps(log, "load", 1));
            // Stop is called with null after both are added, and the queue must still run them in
            // order within 10 frames: 3 frames for unload and 1 for load.
            UCoroutine.Stop(null);
            for (int i = 0; i < 10; i++) { EngineHost.Frame(); }
            Assert.Equal(new[] { "unload start", "unload end", "load start", "load end" }, log);
        }

        [Fact]
        public void RoomTypesAgainAfterBackShowTheListOnce() {
            Load();
            Run("send Manager Begin");
            Tap("RoomTypes");
            Tap("TypeList/Content/B");
            Assert.True(Manager.main.room["B"].typeBox["1"].activeSelf);
            MUIMainRoomTypeToggle[] first = Manager.ui.main.roomType.list.content.GetComponentsInChildren<MUIMainRoomTypeToggle>();
            Tap("RoomType/Back");
            Assert.Equal(0f, Manager.ui.main.roomType.canvasGroup.alpha);
            Tap("RoomTypes");
            // Going back and reopening rebuilds the list: every toggle from the first opening is
            // destroyed, exactly 3 new ones exist, and type B's box is hidden again.
            Assert.All(first, t => Assert.True(t == null));
            Assert.Equal(3, Manager.ui.main.roomType.list.content.GetComponentsInChildren<MUIMainRoomTypeToggle>().Length);
            Assert.False(Manager.main.room["B"].typeBox["1"].activeSelf);
        }
    }
}
