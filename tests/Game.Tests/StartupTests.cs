using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Start-up, saving and the outside services (jobs 1, 2, 14, 15, 17-21).</summary>
    public class StartupTests : GameTest
    {
        string loaded;

        void Boot()
        {
            foreach (string scene in new[] { "level0", "main" })
            {
                string name = scene;
                EngineLoop.RegisterScene(name, () => loaded = name);
            }
            Scenes.Prefab("prefabs/LoadSave", g => g.AddComponent<LoadSave>());
            Make("Image", Make("Canvas").transform).AddComponent<Image>();
            var splash = Make("Splash");
            splash.AddComponent<Splash>();
            var logos = Make("Logos", splash.transform);
            for (int i = 0; i < 3; i++) Make("Effect" + i, logos.transform).SetActive(false);
            Make("Loading", splash.transform).SetActive(false);
        }

        MainUI OpenMenu()
        {
            MainUI menu = Scenes.Menu().GetComponent<MainUI>();
            Run(1);
            return menu;
        }

        static bool Shows(string text)
        {
            foreach (Text t in Object.FindObjectsOfType(typeof(Text)))
                if (t.text == text) return true;
            return false;
        }

        [Fact]
        public void NewInstallBootsStraightIntoTheStoryLevel()
        {
            Boot();
            Run(6);
            Assert.Equal("level0", loaded);
            Assert.True(Main.isStartDemo && Main.isTutorial);
            Assert.False(UM_GameServiceManager.HasInstance);
        }

        [Fact]
        public void ReturningPlayerWithTheServiceOnSignsInBeforeTheMenu()
        {
            Rms.saveRMSInt("demo", 1);
            Rms.saveRMSInt("tutorial", 1);
            Rms.saveRMSInt("serviceOff", 1);
            Boot();
            Run(6);
            Assert.Null(loaded);
            Assert.True(UM_GameServiceManager.Instance.IsConnected);
            Run(6);
            Assert.Equal("main", loaded);
            // No snapshot in the cloud: the restore is tried again on the next start.
            Assert.Equal(-1, Rms.loadRMSInt("LoadGame"));
        }

        [Fact]
        public void OfflineBootSkipsTheSignIn()
        {
            Rms.saveRMSInt("serviceOff", 1);
            Application.internetReachability = NetworkReachability.NotReachable;
            Boot();
            Run(6);
            Assert.Equal("level0", loaded);
            Assert.False(UM_GameServiceManager.HasInstance);
        }

        [Fact]
        public void ProgressSavedOnOneInstallComesBackOnANewOne()
        {
            Rms.saveRMSInt("serviceOff", 1);
            Rms.saveRMSInt("gunUnlock", 5);
            Rms.saveRMSString("money", "4321");
            UM_GameServiceManager.Instance.Connect();
            MainUI menu = OpenMenu();
            menu.activeMain();
            Run(0.5f);

            NewInstall("second");
            Rms.saveRMSInt("serviceOff", 1);
            Boot();
            Run(12);
            Assert.Equal(5, Rms.loadRMSInt("gunUnlock"));
            Assert.Equal("4321", Rms.loadRMSString("money"));
            Assert.Equal(1, Rms.loadRMSInt("LoadGame"));
            Assert.Equal("level0", loaded);
        }

        [Fact]
        public void GameCenterSavePacksEveryRecordAndTheRestoreWritesThemBack()
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            Rms.saveRMSInt("serviceOff", 1);
            Rms.saveRMSInt("charLevel", 7);
            Rms.saveRMSString("waitReward", "63900000000");
            Setting.isServiceOff = false;
            UM_GameServiceManager.Instance.Connect();
            Data.getInstance().saveData();
            Run(0.1f);
            string[] saved = Directory.GetFiles(Rms.GetiPhoneDocumentsPath());

            NewInstall("second");
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Equal(-1, Rms.loadRMSInt("charLevel"));
            Assert.Null(Rms.loadRMSString("waitReward"));
            UM_GameServiceManager.Instance.Connect();
            Run(0.1f);
            Data.getInstance().loadSaveData();
            Run(0.1f);
            Assert.True(Data.getInstance().isFinish);
            Assert.Equal(saved.Length, Directory.GetFiles(Rms.GetiPhoneDocumentsPath()).Length - 1);
            Assert.Equal(7, Rms.loadRMSInt("charLevel"));
            Assert.Equal("63900000000", Rms.loadRMSString("waitReward"));
            Assert.Equal(1, Rms.loadRMSInt("LoadGame"));
        }
    }
}
