/*
 * Base class for xUnit scene tests. The constructor resets process-wide game globals, seeds
 * UnityEngine.Random and subscribes to Host.Logged before opening a Session that writes to output.
 * Dispose undoes the subscription, deletes the temporary prefs file and clears three environment
 * variables. Helpers load scenes, run commands, find objects and query the timed log. The assembly
 * attribute turns off parallel runs, since these globals would otherwise be shared between tests
 * running at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test plays with its own saved settings, from the first run's defaults, and records the log with the time since the scene loaded.</summary>
    public abstract class SceneTest : IDisposable
    {
        /// <summary>
        /// Entries pair Time.timeSinceLevelLoad with the logged line, in arrival order.
        /// </summary>
        protected readonly List<(float time, string line)> log = new List<(float, string)>();
        protected readonly StringWriter output = new StringWriter();
        protected Session session;
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no dashes) gives each test instance its own file.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        /// <summary>
        /// Kept in a field so that Dispose removes the same delegate instance it added.
        /// </summary>
        readonly Action<string> record;

        protected SceneTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Config.LoadConfig();
            Time.timeScale = 1;
            GameGlobal.curThemaIdx = 0;
            GameGlobal.curCharacterIdx = 0;
            GameGlobal.scoreMultiply = 1;
            GameGlobal.boosterGage = 0;
            GameGlobal.boosterCharge = false;
            GameGlobal.speed = 0;
            // A fixed seed makes random sequences repeat from run to run.
            UnityEngine.Random.source = new System.Random(1);
            record = line => log.Add((Time.timeSinceLevelLoad, line));
            Host.Logged += record;
            session = new Session(output);
        }

        public void Dispose()
        {
            Host.Logged -= record;
            File.Delete(prefs);
            // Cleared so that no value a test set carries into the next test.
            foreach (string setting in new[] { "UNITY_WWW_HOSTS", "FACEBOOK_USER", "FACEBOOK_FRIENDS" }) Environment.SetEnvironmentVariable(setting, null);
        }

        protected void Play(string scene) { session.Load(scene); }
        protected void Do(params string[] commands) { foreach (string c in commands) session.Execute(c); }
        protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
        /// <summary>
        /// First throws if no object has that name, and returns the first found if several do.
        /// </summary>
        protected static GameObject Named(string name) { return ((Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform))).First(t => t.gameObject.name == name).gameObject; }
        /// <summary>
        /// Matching is by prefix, so "Jump" also matches "Jumped".
        /// </summary>
        protected float[] Times(string line) { return log.Where(l => l.line.StartsWith(line)).Select(l => l.time).ToArray(); }
        protected bool Logged(string line) { return log.Any(l => l.line.StartsWith(line)); }
        /// <summary>What the next frame draws, after what the last command changed.</summary>
        protected string Screen() { session.Frame(); return string.Join("\n", Session.Screen()); }

        /// <summary>
        /// Port 0 makes the OS choose a free loopback port, which is read and then released.
        /// </summary>
        protected static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
