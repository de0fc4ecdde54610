/*
 * Drives the program through PlayerTest's host and checks scene components in the scenes it
 * builds, and tests the socket helpers on their own. The first test loads the project and plays
 * the camera animation back to the default view, then enters room 1-101 and checks what Size and
 * Wall draw. The second queues two coroutines on Loading and checks the curtain and input while
 * they run. The third round-trips packed structs and raw bytes between a SocketClient and a
 * loopback listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using VELNELIA.VALDEZO;
using Xunit;

namespace Valdezo.Tests {

    /// <summary>The scene components and the socket code, in the scenes the Player builds.</summary>
    public class ComponentTests : PlayerTest {

        [Fact]
        public void LightmapFontSizeCameraTargetAndAnimationControl() {
            Load();
            Assert.NotNull(LightmapSettings.lightmaps[0].lightmapFar);
            Assert.True(Global.font != null && Manager.ui.main.topbar.title.font == Global.font);

            UAnimationControl animation = UnityEngine.Object.FindObjectOfType<UAnimationControl>();
            animation.Play();
            host.Wait(1f);
            Assert.False(Manager.main.controls.gameObject.activeSelf);
            Transform fly = GameObject.Find("FlyCamera/Camera").transform;
            // One second into the animation the fly camera must face along (1,1,1) normalized, to
            // within 0.01.
            Assert.True(Vector3.Distance(Vector3.one.normalized, fly.forward) < 0.01f);
            animation.Stop(Manager.main.defaultView);
            host.Wait(2f);
            Assert.True(Manager.main.controls.gameObject.activeSelf);
            Assert.False(fly.gameObject.activeInHierarchy);

            Run("send Manager Begin");
            Tap("RoomTypes");
            Tap("TypeList/Content/A");
            Tap("BuildList A/List/Content/1");
            Tap("1-101");
            Tap("Detail");
            host.Wait(2f);
            Tap("Size");
            // Size draws through GL, and the test expects exactly 12 vertices in
            // EngineHost.glVertices; Wall must then leave none and remove every transform whose
            // name ends in Front.
            Assert.Equal(12, EngineHost.glVertices.Count);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextMesh>(), t => t.text == "4.2 m");
            Tap("Wall");
            Assert.Empty(EngineHost.glVertices);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.EndsWith("Front"));
        }

        [Fact]
        public void LoadingRunsItsQueueBehindTheCurtain() {
            Load();
            List<string> log = new List<string>();
            // Each step is a LoadDelegate yielding the Steps coroutine: a logs, waits 3 frames and
            // logs again, while b waits only 1.
            Func<string, int, Loading.LoadDelegate> step = (name, frames) => () => Steps(log, name, frames);
            Loading.Load(step("a", 3));
            Loading.Load(step("b", 1));
            Assert.False(Manager.ui.eventSystem.enabled);
            Assert.False(UControls.canCtrl);
            CanvasGroup curtain = Manager.ui.loading.GetComponent<CanvasGroup>();
            Assert.True(host.WaitUntil(() => log.Count > 0, 5f));
            Assert.Equal(1f, curtain.alpha);
            Assert.True(host.WaitUntil(() => !Loading.isLoading, 10f));
            Assert.Equal(0f, curtain.alpha);
            // b starts only after a ends, even though a is the longer one, so Loading runs its
            // queue one item at a time in the order given.
            Assert.Equal(new[] { "a start", "a end", "b start", "b end" }, log);
            Assert.True(Manager.ui.eventSystem.enabled);
            Assert.True(UControls.canCtrl);
        }

        /// <summary>
        /// Pack = 1 lays the struct out as 6 bytes, 4 for id and 2 for value, with no padding; the
        /// split and truncation checks below rest on that size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Message {
            public int id;
            public short value;
        }

        [Fact]
        public void SocketClientSendsPacksAndReceives() {
            // Port 0 lets the system pick a free port, which the client reads back from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            byte[] received = null;
            ManualResetEvent got = new ManualResetEvent(false);
            SocketClient client = new SocketClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, bytes => { received = bytes; got.Set(); });
            client.Connect();
            using (TcpClient peer = listener.AcceptTcpClient()) {
                Assert.True(SpinWait.SpinUntil(() => client.connected, 5000));
                byte[] packs = SocketTools.Pack(new Message { id = 7, value = 3 }).Concat(SocketTools.Pack(new Message { id = 8, value = -1 })).ToArray();
                client.Send(packs);
                byte[] buffer = new byte[packs.Length];
                // A stream read may return fewer bytes than asked for, so this loops until all 12
                // bytes of the two packs are in.
                for (int read = 0; read < buffer.Length;) { read += peer.GetStream().Read(buffer, read, buffer.Length - read); }
                List<Message> messages = SocketTools.SplitPack<Message>(buffer, 0);
                Assert.Equal(new[] { 7, 8 }, messages.Select(m => m.id));
                Assert.Equal(-1, messages[1].value);
                // Dropping the last byte leaves 11 bytes: one whole 6-byte message and 5 bytes
                // that SplitPack does not turn into a second one.
                Assert.Single(SocketTools.SplitPack<Message>(buffer.Take(buffer.Length - 1).ToArray(), 0));

                // These bytes reach the callback given to the SocketClient constructor, which
                // stores them and sets the event the test waits on.
                peer.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                Assert.True(got.WaitOne(5000));
                Assert.Equal(new byte[] { 1, 2, 3 }, received);
            }
            client.Close();
            listener.Stop();
        }
    }
}
