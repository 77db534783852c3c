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

        protected GameTest()
        {
            EngineLoop.Reset();
            dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dataPath, "data"));
            Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(dataPath, "cloud"));
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }

        protected static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 1f / 60f) EngineLoop.RunFrame(1f / 60f);
        }

        protected static GameObject Make(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }
    }
}
