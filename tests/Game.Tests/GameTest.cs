/*
 * Base class for the xunit tests that keeps each test apart from the others through a temporary
 * folder, a captured console and reset static state. The constructor picks the folder and points
 * GAME_CLOUD_PATH at its cloud subfolder once. It then calls NewInstall with "data", which resets
 * EngineLoop, points GAME_DATA_PATH at that subfolder and clears the game's static fields by
 * reflection; calling NewInstall again with another name starts over with the cloud folder kept.
 * Run advances the engine in fixed frames, and Dispose resets it, restores the console and deletes
 * the folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh engine and a fresh install for each test.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath;
        /// <summary>What the game and the stand-ins logged.</summary>
        protected readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected GameTest()
        {
            // The 32 hex digits of a new Guid make the folder unique for each test.
            dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(dataPath, "cloud"));
            NewInstall("data");
            Console.SetOut(log);
            // With an empty reader, any console read meets end of input at once.
            Console.SetIn(new StringReader(string.Empty));
            // A fixed seed makes random draws repeat from run to run.
            UnityEngine.Random.InitState(1);
        }

        /// <summary>A new install on this machine: an empty data folder, a new process's state, the same cloud.</summary>
        protected void NewInstall(string folder)
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dataPath, folder));
            ClearStatic(typeof(Data), "instance");
            ClearStatic(typeof(SA.Common.Pattern.Singleton<UM_GameServiceManager>), "instance");
            ((System.Collections.IList)typeof(Fader).Assembly.GetType("Later").GetField("queue", Hidden).GetValue(null)).Clear();
            ((System.Collections.IList)typeof(Fader).GetField("steps", Hidden).GetValue(null)).Clear();
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Main.shipAction = 0;
            Main.startShip = false;
            Main.isInitShip = true;
            Gun.guns = null;
            Item.items = null;
            Main.isStartDemo = Main.isTutorial = MainUI.isTutorial = Upgrade.isFinishTutorial = false;
            typeof(Upgrade).GetField("currSecondWait", Hidden).SetValue(null, 0L);
            typeof(Upgrade).GetField("currSecondWaitReward", Hidden).SetValue(null, 0L);
        }

        /// <summary>
        /// Matches only non-public static fields; a name that is missing, public or per-instance
        /// makes GetField return null and the SetValue call throw NullReferenceException.
        /// </summary>
        const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;

        static void ClearStatic(Type type, string field) { type.GetField(field, Hidden).SetValue(null, null); }

        public void Dispose()
        {
            EngineLoop.Reset();
            Console.SetOut(console);
            // An IOException while deleting is ignored and leaves the folder behind.
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }

        protected static void Run(float seconds)
        {
            // Steps 1/60 s per frame until the float sum reaches seconds: Run(0.5f) gives about 30
            // frames, give or take one from rounding, and zero or less gives none.
            for (float t = 0; t < seconds; t += 1f / 60f) EngineLoop.RunFrame(1f / 60f);
        }

        /// <summary>Whether a text of the scene reads exactly this.</summary>
        protected static bool Shows(string text)
        {
            foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.Text)))
                if (t.text == text) return true;
            return false;
        }

        protected static GameObject Make(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            // Without a parent the object stays a root; SetParent keeps its world pose, so it
            // stays at the origin either way.
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }
    }
}
