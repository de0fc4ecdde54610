/*
 * Runs each job of the program end to end: a test starts it through PlayerTest, drives it with
 * host commands (send, tap, net, drag, pinch, scroll, key) and taps on scene paths, then checks
 * Manager's state, shown texts and the native app calls recorded in host.calls. With
 * Time.captureFramerate at 30, host.Frames(30) is one second of game time, which the tests use to
 * measure the idle camera turn of 5 degrees a second.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using VELNELIA.VALDEZO;
using Xunit;

namespace Valdezo.Tests {

    /// <summary>One test a job, from the start as the Player joins the program.</summary>
    public class JobTests : PlayerTest {

        /// <summary>
        /// The wait watches the download panel as it goes: full records that its label reached 100%
        /// at some point before the panel went away.
        /// </summary>
        [Fact]
        public void LoadProjectLoadsTheSampleProject() {
            host.Start();
            bool full = false;
            Assert.True(host.WaitUntil(() => {
                full |= Manager.ui.download != null && Manager.ui.download.progressLabel.text == "100%";
                return Manager.ui.download == null;
            }, 60f));
            Assert.True(full);
            Assert.Equal("VALDEZO 示例楼盘", Manager.ui.main.topbar.title.text);
            Assert.Equal("浏览：120", Manager.ui.main.topbar.browseNumber.text);
            host.Wait(2f);
            float angle = Manager.main.controls.data.angleHA;
            host.Frames(30);
            // Two seconds after loading, the camera turns by itself: 30 frames at 30 a second add
            // 5 degrees to angleHA, checked to one decimal.
            Assert.Equal(angle + 5f, Manager.main.controls.data.angleHA, 1);
            // The one cache file whose name is not all letters holds the config; its first field
            // follows the project version, so it starts with 1,1, here and with 2,1, after the
            // version change in RuleTests.
            string config = Directory.GetFiles(NetworkDataManager.cachePath).Single(f => !Path.GetFileName(f).All(char.IsLetter));
            Assert.StartsWith("1,1,", File.ReadAllText(config));
        }

        /// <summary>
        /// Restart keeps the cache from the first Load, so with the server stopped the download
        /// panel shows its offline label and the program still reaches the main view.
        /// </summary>
        [Fact]
        public void SecondStartWithTheServerStoppedLoadsFromTheCache() {
            Load();
            Restart();
            host.server.Stop();
            host.Start();
            Assert.True(host.WaitUntil(() => Manager.ui.download != null && Manager.ui.download.offlineLabel.activeSelf, 10f));
            Assert.True(host.WaitUntil(() => Manager.ui.download == null && Manager.main != null, 30f));
        }

        [Fact]
        public void WithoutNetworkTheBeginLoadButtonAsksAndRetries() {
            // With only a carrier network the program waits at the BeginLoad button, and
            // Manager.main stays null.
            Run("net carrier");
            host.Start();
            Assert.True(host.WaitUntil(() => Manager.ui.download.beginLoad.gameObject.activeSelf, 10f));
            Assert.True(Manager.main == null);

            Run("net none");
            host.server.Stop();
            Run("tap BeginLoad");
            // With no network and the server down, BeginLoad asks the native app through a
            // displayDialog call whose text starts with 网络错误; answering 0 brings the button back.
            Assert.True(host.WaitUntil(() => host.calls.Any(c => c.StartsWith("call displayDialog(网络错误")), 10f));
            Run("send Manager DisplayDialogReturn 0");
            Assert.True(host.WaitUntil(() => Manager.ui.download.beginLoad.gameObject.activeSelf, 5f));

            Run("tap BeginLoad");
            // The second tap brings the recorded calls to two; answering 1 once the server and
            // wifi are back lets the load run through to the main view.
            Assert.True(host.WaitUntil(() => host.calls.Count == 2, 10f));
            host.server.Start();
            Run("net wifi");
            Run("send Manager DisplayDialogReturn 1");
            Assert.True(host.WaitUntil(() => Manager.ui.download == null && Manager.main != null, 60f));
        }

        /// <summary>
        /// Begin turns the screen to landscape and shows the UI; End turns it back to portrait,
        /// hides the UI and calls unityBack, as the topbar's Back button does.
        /// </summary>
        [Fact]
        public void BeginAndEndShowAndHideTheUI() {
            Load();
            Run("send Manager Begin");
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.Equal(1f, Manager.ui.canvasGroup.alpha);
            Manager first = Manager.instance;
            // A second Manager must not replace the first: Manager.instance stays the same and the
            // UI stays shown.
            new GameObject("Manager 2").AddComponent<Manager>();
            host.Frames(2);
            Assert.Same(first, Manager.instance);
            Assert.Equal(1f, Manager.ui.canvasGroup.alpha);
            float angle = Manager.main.controls.data.angleHA;
            host.Wait(1f);
            // While begun, the camera does not turn by itself; after End and a 2 second wait it
            // turns 5 degrees in 30 frames again.
            Assert.Equal(angle, Manager.main.controls.data.angleHA);

            Run("send Manager End");
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
            Assert.Equal(0f, Manager.ui.canvasGroup.alpha);
            Assert.Contains("call unityBack()", host.calls);
            host.Wait(2f);
            angle = Manager.main.controls.data.angleHA;
            host.Frames(30);
            Assert.Equal(angle + 5f, Manager.main.controls.data.angleHA, 1);

            Run("send Manager Begin");
            Tap("Topbar/Back");
            Assert.Equal(2, host.calls.Count(c => c == "call unityBack()"));
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        /// <summary>
        /// Each tab moves the camera during Tap's 1.5 second wait (Intro to distance 150, Supports
        /// to a vertical angle of 60, None to distance 120), and each tab's labels replace the
        /// last.
        /// </summary>
        [Fact]
        public void IntroSupportsAndRoadsShowTheirLabelsAndViews() {
            Load();
            Run("send Manager Begin");
            Tap("Intro");
            Assert.Contains("项目简介", host.Show());
            Assert.Equal(150f, Manager.main.controls.data.distance, 1);
            Tap("Supports");
            string shown = host.Show();
            Assert.Contains("学校", shown);
            Assert.DoesNotContain("项目简介", shown);
            Assert.Equal(60f, Manager.main.controls.data.angleVA, 1);
            Tap("Roads");
            Assert.Contains("主干道", host.Show());
            Tap("None");
            Assert.DoesNotContain("主干道", host.Show());
            Assert.Equal(120f, Manager.main.controls.data.distance, 1);
        }

        /// <summary>Room types, type A, building 1, room 1-1-101.</summary>
        void ChooseRoom() {
            Load();
            Run("send Manager Begin");
            Tap("RoomTypes");
            Tap("TypeList/Content/A");
            Tap("BuildList A/List/Content/1");
            Tap("1-101");
        }

        [Fact]
        public void RoomTypesBuildingsAndRoomsChooseARoom() {
            Load();
            Run("send Manager Begin");
            Tap("RoomTypes");
            Assert.Equal(new[] { "A", "B", "C" }, new[] { "A", "B", "C" }.Where(n => Find("TypeList/Content/" + n) != null));
            Tap("TypeList/Content/C");
            Assert.NotNull(Find("BuildList C/List/Content/3"));
            Assert.True(Data.GetBuildData("3").active);
            Assert.True(Manager.main.room["C"].typeBox["3"].activeSelf);
            Tap("TypeList/Content/A");
            Assert.Null(Find("BuildList C/List/Content/3"));
            // Choosing type A hides type C's building list again, along with its box on building
            // 3.
            Assert.False(Manager.main.room["C"].typeBox["3"].activeSelf);
            Tap("BuildList A/List/Content/2");
            Assert.Equal("待定", Find("RoomList A-2/List/Content/1-101/Price").GetComponent<UnityEngine.UI.Text>().text);
            Tap("BuildList A/List/Content/1");
            Tap("1-101");
            Assert.Contains("1号楼1单元101 / 三室两厅 / 约128.5平米 / 约186.5万", Texts());
            // Choosing the room moves the camera rig to near (-51, 3, 0) and gives building 1
            // exactly one child whose name starts with Box.
            Assert.True(Vector3.Distance(new Vector3(-51f, 3f, 0f), Manager.main.controls.transform.position) < 0.1f);
            Assert.Equal(1, Manager.main.outMesh.build["1"].GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Box")));
        }

        [Fact]
        public void DetailOpensTheRoomAndCountsTheView() {
            ChooseRoom();
            Tap("Detail");
            host.Wait(3f);
            Assert.True(Manager.main.room["A"].gameObject.activeSelf);
            Assert.False(Manager.main.gameObject.activeSelf);
            // Each opening of the room counts a view: 24 on the first Detail and 25 after going
            // back and opening it again.
            Assert.Contains("浏览：24", Texts());
            Tap("RoomTopbar/Back");
            host.Wait(2f);
            Assert.True(Manager.main.gameObject.activeSelf);
            Tap("Detail");
            host.Wait(3f);
            Assert.Contains("浏览：25", Texts());
        }

        [Fact]
        public void InTheRoomSizeWallWalkPlanAndShare() {
            ChooseRoom();
            Tap("Detail");
            host.Wait(3f);
            Room room = Manager.main.room["A"];
            Tap("Size");
            Assert.True(room.sizeObject.activeSelf);
            Assert.Contains("4.2 m", host.Show());
            room.controls.controls.data.angleVA = 50f;
            host.Wait(1f);
            Assert.DoesNotContain("4.2 m", host.Show());
            Tap("Wall");
            Assert.True(room.wall.activeSelf);
            Assert.False(room.sizeObject.activeSelf);
            Tap("Walk");
            Assert.Equal(UControlMode.Walk, room.controls.controls.data.mode);
            Assert.True(room.controls.outCamera.gameObject.activeSelf);
            // supportsGyroscope is not set here, as VRGlassesOpenAndClose sets it, and the VR
            // button answers tap blocked.
            Assert.StartsWith("tap blocked", Run("tap OpenVRGlass/Open"));
            Tap("Triggers/主卧");
            Assert.True(Vector3.Distance(new Vector3(-54f, 4.6f, 2f), room.controls.controls.transform.position) < 0.1f);
            Run("key W 1");
            // The trigger places the walker at (-54, 4.6, 2); one second of W must leave x between
            // -53.7 and -53.3, so 0.3 to 0.7 units further along.
            Assert.InRange(room.controls.controls.transform.position.x, -53.7f, -53.3f);
            Tap("Plan");
            Assert.Contains("call openPlan(11)", host.calls);
            Assert.Null(Find("Triggers/主卧"));
            Tap("Walk");
            Tap("Share");
            // Share switches every room function off through unActiveAll and puts the camera back
            // into Orbit mode.
            Assert.True(Manager.ui.room.func.unActiveAll.isOn);
            Assert.Equal(UControlMode.Orbit, room.controls.controls.data.mode);
        }
    
        [Fact]
        public void VRGlassesOpenAndClose() {
            EngineHost.supportsGyroscope = true;
            ChooseRoom();
            Tap("Detail");
            host.Wait(3f);
            Tap("Walk");
            UControls rig = Manager.main.room["A"].controls.controls;
            Tap("OpenVRGlass/Open");
            Assert.NotNull(Manager.ui.room.vrGlass.vrGlass);
            Assert.False(rig.gameObject.activeSelf);
            Assert.Equal(0f, Manager.ui.room.canvasGroup.alpha);
            Tap("CloseLeft");
            Assert.True(rig.gameObject.activeSelf);
            // This compares with == rather than Assert.Null, so the check goes through
            // UnityEngine.Object's equality operator.
            Assert.True(Manager.ui.room.vrGlass.vrGlass == null);
            Assert.Equal(1f, Manager.ui.room.canvasGroup.alpha);
        }

        [Fact]
        public void TheCameraFollowsTouchesKeysAndTurnsByItselfAgain() {
            Load();
            Run("send Manager Begin");
            UControlsData data = Manager.main.controls.data;
            float angle = data.angleHA;
            Run("drag 200 0");
            // A drag of 200 pixels turns the camera by 200 × 360 / 1334 × 4, about 215.9 degrees;
            // DeltaAngle compares the two angles modulo 360.
            Assert.Equal(0f, Mathf.DeltaAngle(angle + 200f * 360f / 1334f * 4f, data.angleHA), 1);
            Run("drag 0 -1000");
            // A long upward drag ends exactly at a vertical angle of 85, pinching 600 gives
            // distance 30, one scroll step from there gives 80, and UpArrow with 10 gives 200.
            Assert.Equal(85f, data.angleVA);
            Run("pinch 600");
            Assert.Equal(30f, data.distance);
            Run("scroll -1");
            Assert.Equal(80f, data.distance, 1);
            Run("key UpArrow 10");
            Assert.Equal(200f, data.distance);
            host.Wait(1f);
            Assert.Equal(200f, Manager.main.controls.dirCamera.transform.localPosition.magnitude, 0);
            // The compass dial's z angle follows the rig's y angle plus 180, compared modulo 360
            // to one decimal.
            Assert.Equal(0f, Mathf.DeltaAngle(Manager.main.controls.transform.eulerAngles.y + 180f, Manager.ui.main.compass.eulerAngles.z), 1);

            Run("send Manager End");
            host.Wait(2f);
            // A drag after End holds off the idle turn: angleHA stays put for 2.5 seconds, and it
            // turns 5 degrees in 30 frames once 5 seconds have passed.
            Run("drag 10 0");
            angle = data.angleHA;
            host.Wait(2.5f);
            Assert.Equal(angle, data.angleHA);
            host.Wait(2.5f);
            angle = data.angleHA;
            host.Frames(30);
            Assert.Equal(angle + 5f, data.angleHA, 1);
        }

        [Fact]
        public void ReloadStartsAgainAndUnloadQuits() {
            Load();
            Manager first = Manager.instance;
            Run("send Manager Reload");
            // Reload destroys the first Manager, so its reference compares equal to null, and it
            // loads the project again under a new instance.
            Assert.True(host.WaitUntil(() => first == null && Manager.instance != null && Manager.ui.download == null && Manager.main != null, 60f));
            Run("send Manager Unload");
            Assert.True(host.WaitUntil(() => EngineHost.quit, 10f));
            Assert.Contains("call makePauseUnity()", host.calls);
            Assert.Equal(string.Empty, Manager.projectID);
        }
    }
}
