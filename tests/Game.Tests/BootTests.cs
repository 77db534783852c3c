using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BootTests : GameTest
    {
        string loaded;

        void BuildBoot()
        {
            foreach (string scene in new[] { "level0", "main" })
            {
                string name = scene;
                EngineLoop.RegisterScene(name, () => loaded = name);
            }
            var loadSave = new GameObject("LoadSave");
            loadSave.AddComponent<LoadSave>();
            EngineLoop.RegisterAsset("prefabs/LoadSave", loadSave);
            Make("Image", Make("Canvas").transform).AddComponent<Image>();
            var splash = Make("Splash");
            splash.AddComponent<Splash>();
            var logos = Make("Logos", splash.transform);
            for (int i = 0; i < 3; i++) Make("Effect" + i, logos.transform).SetActive(false);
            Make("Loading", splash.transform).SetActive(false);
        }

        [Fact]
        public void NewInstallGoesToTheStoryLevel()
        {
            BuildBoot();
            Run(6);
            Assert.Equal("level0", loaded);
            Assert.True(Main.isStartDemo);
        }

        [Fact]
        public void ReturningPlayerWithTheServiceOnSignsInThenGoesToTheMenu()
        {
            Rms.saveRMSInt("demo", 1);
            Rms.saveRMSInt("tutorial", 1);
            Rms.saveRMSInt("serviceOff", 1);
            BuildBoot();
            Run(6);
            Assert.Null(loaded);
            Assert.True(UM_GameServiceManager.Instance.IsConnected);
            Run(6);
            Assert.Equal("main", loaded);
        }
    }
}
