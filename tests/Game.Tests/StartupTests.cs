/*
 * Xunit tests that build a minimal start-up scene and drive the game loop through booting, cloud
 * save and restore, shop purchases, ads, the leaderboard and settings. Each fact seeds persistent
 * records through Rms, sets platform or network state on Application, runs simulated time with Run
 * and then asserts on the records, static flags, scene objects or log text left behind. NewInstall
 * switches to a fresh install partway through a test, so data can be written on one install and
 * read back on the next. Boot and OpenMenu are the shared set-up steps the facts call before
 * running time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Start-up, saving and the outside services (jobs 1, 2, 14, 15, 17-21).</summary>
    public class StartupTests : GameTest
    {
        /// <summary>
        /// Name of the last scene whose registered loader ran. It stays null until one does, so a
        /// null value means no scene has been loaded yet.
        /// </summary>
        string loaded;

        /// <summary>
        /// Builds the objects the Splash start-up path looks up: a Canvas with an Image, and a
        /// Splash with a Logos child holding three inactive Effect objects and an inactive Loading
        /// object. It also registers the two scenes and the LoadSave prefab.
        /// </summary>
        void Boot()
        {
            foreach (string scene in new[] { "level0", "main" })
            {
                // Each loader lambda captures its own copy of the scene name, so loading "main"
                // records "main" and not the last value in the loop.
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

        /// <summary>
        /// Opens the menu scene and runs one unit of time before returning its MainUI, so the menu
        /// has started before a test uses it.
        /// </summary>
        MainUI OpenMenu()
        {
            MainUI menu = Scenes.Menu().GetComponent<MainUI>();
            Run(1);
            return menu;
        }


        [Fact]
        public void NewInstallBootsStraightIntoTheStoryLevel()
        {
            // No demo or tutorial records exist, so start-up takes the new-install path to level0
            // and never creates the game service manager.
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
            // A stored 1 under "serviceOff" goes with Setting.isServiceOff being false, so this
            // record turns the service on. The settings test below shows the same pairing.
            Rms.saveRMSInt("serviceOff", 1);
            Boot();
            Run(6);
            // Sign-in happens first: after six units nothing is loaded yet, and the menu scene
            // only loads after six more.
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
            // The record turns the service on, but with no network the sign-in is skipped and boot
            // falls through to level0.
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
            // Entering the main menu while connected stores the progress in the cloud, and this
            // install's records are dropped by NewInstall below.
            menu.activeMain();
            Run(0.5f);

            NewInstall("second");
            Rms.saveRMSInt("serviceOff", 1);
            Boot();
            // Twelve units cover the sign-in, the restore and the scene load. LoadGame becomes 1
            // once the restore has succeeded.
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
            // The save packs every record, including the long string under waitReward, and writes
            // it while connected on the iPhone path.
            Data.getInstance().saveData();
            Run(0.1f);
            string[] saved = Directory.GetFiles(Rms.GetiPhoneDocumentsPath());

            NewInstall("second");
            Application.platform = RuntimePlatform.IPhonePlayer;
            // A fresh install reports -1 for a missing int record and null for a missing string
            // record.
            Assert.Equal(-1, Rms.loadRMSInt("charLevel"));
            Assert.Null(Rms.loadRMSString("waitReward"));
            UM_GameServiceManager.Instance.Connect();
            Run(0.1f);
            Data.getInstance().loadSaveData();
            Run(0.1f);
            Assert.True(Data.getInstance().isFinish);
            // After the restore the documents folder holds exactly one more file than the first
            // install had.
            Assert.Equal(saved.Length, Directory.GetFiles(Rms.GetiPhoneDocumentsPath()).Length - 1);
            Assert.Equal(7, Rms.loadRMSInt("charLevel"));
            Assert.Equal("63900000000", Rms.loadRMSString("waitReward"));
            Assert.Equal(1, Rms.loadRMSInt("LoadGame"));
        }
    
        /// <summary>
        /// Shop products sit as indexed children of Scroll/Panel, and each product's button is its
        /// first child. Index 0 is the 100 pack, 3 removes ads and 4 is the doubled-money product.
        /// </summary>
        ButtonEvent ShopButton(int product)
        {
            return MainUI.shop.transform.Find("Scroll/Panel").GetChild(product).GetChild(0).GetComponent<ButtonEvent>();
        }

        [Fact]
        public void ShopPurchasesAreUnpaidUnlessApprovedAndTheFirstBuyBonusComesOnce()
        {
            MainUI menu = OpenMenu();
            menu.goToShop();
            Run(1);
            // The client approves nothing by default, so this purchase shows the InApp overlay,
            // removes it and grants nothing.
            ShopButton(0).buy();
            Assert.NotNull(GameObject.Find("InApp"));
            Run(0.2f);
            Assert.Null(GameObject.Find("InApp"));
            Assert.Equal(0, (int)Upgrade.totalMoney);
            Assert.Equal(-1, Rms.loadRMSInt("more1"));

            UM_InAppPurchaseManager.Client.ApproveNextPurchase("shoot_nap100");
            ShopButton(0).buy();
            Run(0.2f);
            // The first approved pack gives 200000 and the second gives 100000. That means 100000
            // per pack, plus a one-time bonus of 100000 on the first buy. The total is persisted
            // as the string "300000".
            Assert.Equal(200000, (int)Upgrade.totalMoney);
            UM_InAppPurchaseManager.Client.ApproveNextPurchase("shoot_nap100");
            ShopButton(0).buy();
            Run(0.2f);
            Assert.Equal(300000, (int)Upgrade.totalMoney);
            Assert.Equal("300000", Rms.loadRMSString("money"));

            Assert.True(ShopButton(3).GetComponent<Button>().enabled);
            UM_InAppPurchaseManager.Client.ApproveNextPurchase("shoot_ads");
            ShopButton(3).buy();
            Run(0.2f);
            Assert.True(InApp.alreadyRemoveAds);
            Assert.Equal(1, Rms.loadRMSInt("shoot_ads"));
            // Once ads are removed, the remove-ads button is disabled so it cannot be bought
            // again.
            Assert.False(ShopButton(3).GetComponent<Button>().enabled);
        }

        [Fact]
        public void RestoreFindsNothingAndOfflineTheShopOnlyHints()
        {
            MainUI menu = OpenMenu();
            menu.goToShop();
            Run(1);
            // The restore shows the overlay, but no purchase is found, so the doubled-money flag
            // stays false.
            ShopButton(4).restorePurchase();
            Assert.NotNull(GameObject.Find("InApp"));
            Run(0.2f);
            Assert.Null(GameObject.Find("InApp"));
            Assert.False(InApp.alreadyX2Money);

            Application.internetReachability = NetworkReachability.NotReachable;
            // When offline, buying never opens the overlay. The internet hint shows instead and no
            // record is written.
            ShopButton(4).buy();
            Assert.Null(GameObject.Find("InApp"));
            Run(2);
            Assert.True(Shows(AllText.internet));
            Assert.Equal(-1, Rms.loadRMSInt("shoot_x2money"));
        }

        [Fact]
        public void RewardedVideoGrantsCoinsOnceACooldown()
        {
            MainUI menu = OpenMenu();
            menu.goToChar();
            Run(1);
            Upgrade upgrade = MainUI.charactor.GetComponent<Upgrade>();
            upgrade.showVideoReward();
            Run(0.2f);
            int reward = (int)Upgrade.totalMoney;
            // One reward falls between 2000 and 6999 and starts a cooldown stored in waitReward. A
            // second request during the cooldown leaves the total unchanged.
            Assert.InRange(reward, 2000, 6999);
            Assert.NotEmpty(Rms.loadRMSString("waitReward"));
            upgrade.showVideoReward();
            Run(0.2f);
            Assert.Equal(reward, (int)Upgrade.totalMoney);
        }

        [Fact]
        public void EveryFourthMenuEntryShowsAnInterstitialUnlessAdsWereRemoved()
        {
            // Setting the count to 3 makes this menu entry the fourth, which triggers the
            // interstitial. While it shows, the menu music is muted and an Admob object exists
            // until about 15 units have passed.
            ButtonEvent.deadCount = 3;
            OpenMenu();
            Assert.Contains("Ads: interstitial shown", log.ToString());
            Assert.Equal(0f, GameObject.Find("Main Camera").GetComponent<AudioSource>().volume);
            Assert.NotNull(GameObject.Find("Admob"));
            Run(15);
            Assert.Null(GameObject.Find("Admob"));

            NewInstall("second");
            // With the remove-ads record set, the same fourth entry shows no interstitial.
            Rms.saveRMSInt("shoot_ads", 1);
            ButtonEvent.deadCount = 3;
            OpenMenu();
            Assert.Null(GameObject.Find("Admob"));
        }

        [Fact]
        public void LeaderboardListsTheSubmittedStarTotalAndKeepsTheBest()
        {
            Rms.saveRMSInt("serviceOff", 1);
            Rms.saveRMSInt("star0-0-0", 3);
            UM_GameServiceManager.Instance.Connect();
            Run(0.1f);
            MainUI menu = OpenMenu();
            // Opening the menu reports the star total from the star records, here 3 from the one
            // level record.
            Assert.Contains("Analytics event: Star count | star= 3", log.ToString());
            menu.gotoTop();
            Run(0.5f);
            Transform rows = MainUI.top.transform.GetChild(0);
            Assert.Equal("3", rows.GetChild(0).GetChild(1).GetComponent<Text>().text);
            // Row 0 and row 1 both show the submitted total of 3, and row 1 carries the signed-in
            // player's name.
            Assert.Equal("3", rows.GetChild(1).GetChild(1).GetComponent<Text>().text);
            Assert.Equal(UM_GameServiceManager.Instance.Player.Name, rows.GetChild(1).GetChild(0).GetComponent<Text>().text);

            // Submitting a lower score leaves the stored best at 3.
            LeaderBoard.submitScore(1);
            Run(0.1f);
            Assert.Equal(3, UM_GameServiceManager.Instance.GetCurrentPlayerScore(LeaderBoard.leaderBoard_Id, UM_TimeSpan.ALLTIME, UM_CollectionType.GLOBAL).LongScore);
        }

        [Fact]
        public void SettingsSwitchSoundMusicLanguageAndService()
        {
            MainUI menu = OpenMenu();
            menu.gotToSetting();
            Run(0.1f);
            Setting setting = MainUI.setting.GetComponent<Setting>();
            setting.soundOff();
            Assert.True(Setting.isSoundOff);
            Assert.Equal(1, Rms.loadRMSInt("soundOff"));
            setting.soundOn();
            // Turning sound back on clears the record to the missing value -1 rather than storing
            // 0.
            Assert.Equal(-1, Rms.loadRMSInt("soundOff"));
            setting.musicOff();
            Assert.False(GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled);
            Assert.Equal(1, Rms.loadRMSInt("musicOff"));

            int language = AllText.language;
            setting.changeLanguage();
            Assert.NotEqual(language, AllText.language);
            string money = AllText.money;
            // Re-running AllText's static initializer must give the same money text. This shows
            // the text table is built from the current language choice.
            typeof(AllText).TypeInitializer.Invoke(null, null);
            Assert.Equal(money, AllText.money);
            setting.changeLanguage();
            Assert.Equal(language, AllText.language);

            Application.internetReachability = NetworkReachability.NotReachable;
            // When offline, turning the service on is refused and it stays off.
            setting.serviceOn();
            Assert.True(Setting.isServiceOff);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            setting.serviceOn();
            Run(0.1f);
            Assert.False(Setting.isServiceOff);
            Assert.True(UM_GameServiceManager.Instance.IsConnected);
            Assert.Equal(1, Rms.loadRMSInt("serviceOff"));
            // Turning the service off disconnects at once and clears the record to -1.
            setting.serviceOff();
            Assert.False(UM_GameServiceManager.Instance.IsConnected);
            Assert.Equal(-1, Rms.loadRMSInt("serviceOff"));
        }
    }
}
