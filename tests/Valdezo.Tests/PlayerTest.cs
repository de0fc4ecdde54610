using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using VELNELIA.VALDEZO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valdezo.Tests {

    /// <summary>
    /// Runs the program as the start does (stubs/Player's Host: its scenes, the server stand-in on 127.0.0.1,
    /// the native app's answers), with fixed frame steps and a fresh cache.
    /// </summary>
    public abstract class PlayerTest : IDisposable {
        protected Host host;
        /// <summary>
        /// A fresh cache folder per test, deleted on Dispose.
        /// </summary>
        protected readonly string cache = Path.Combine(Path.GetTempPath(), "valdezo-test-" + Guid.NewGuid().ToString("N"));

        protected PlayerTest() {
            EngineHost.Reset();
            EngineHost.temporaryCachePath = cache;
            // 30 fixed frames per game second, which the tests' angle and wait checks count on.
            Time.captureFramerate = 30;
            host = new Host();
        }

        public virtual void Dispose() {
            // Unload runs while the Manager and host still exist; Reset comes after.
            Unload();
            EngineHost.Reset();
            host.Dispose();
            if (Directory.Exists(cache)) { Directory.Delete(cache, true); }
        }

        /// <summary>Starts the program and waits until the project is loaded and the download panel gone.</summary>
        protected void Load() {
            host.Start();
            // On timeout the assert message is the host's shown text.
            Assert.True(host.WaitUntil(() => Manager.instance != null && Manager.ui.download == null && Manager.main != null && Manager.main.outMesh.isDone && !Manager.main.controls.isAutoMoving, 60f), host.Show());
        }

        /// <summary>A fresh start of the program on the same cache (the app opened again).</summary>
        protected void Restart() {
            // Keeps the host and the cache; clears recorded calls so counts start from zero.
            Unload();
            EngineHost.Reset();
            EngineHost.temporaryCachePath = cache;
            Time.captureFramerate = 30;
            host.calls.Clear();
        }

        /// <summary>The native app ends the session: Manager.Unload clears the project and quits.</summary>
        void Unload() {
            if (Manager.instance != null) {
                Run("send Manager Unload");
                host.WaitUntil(() => EngineHost.quit, 10f);
            }
        }

        protected string Run(string command) {
            return host.Execute(command);
        }

        protected void Tap(string path) {
            string answer = Run("tap " + path);
            Assert.StartsWith("tapped", answer);
            // Waits 1.5 s for the tap's transitions.
            host.Wait(1.5f);
        }

        protected static string[] Texts() {
            return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy && t.enabled && Visible(t.transform)).Select(t => t.text).ToArray();
        }

        protected static bool Visible(Transform t) {
            for (; t != null; t = t.parent) {
                CanvasGroup cg = t.GetComponent<CanvasGroup>();
                // Any ancestor CanvasGroup at alpha 0 hides the text.
                if (cg != null && cg.alpha <= 0f) { return false; }
            }
            return true;
        }

        /// <summary>A coroutine that logs its start, waits the given frames and logs its end.</summary>
        protected static IEnumerator Steps(List<string> log, string name, int frames) {
            log.Add(name + " start");
            // Each null yields one frame.
            for (int i = 0; i < frames; i++) { yield return null; }
            log.Add(name + " end");
        }

        protected static GameObject Find(string path) {
            return Host.Find(path);
        }
    }
}
