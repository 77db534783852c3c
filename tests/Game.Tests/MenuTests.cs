/*
 * Tests the menu scene built by Scenes.Menu. OpenMenu stores its MainUI in menu, OpenUpgrade opens
 * the upgrade screen from it, and UpgradeButton finds buttons on that screen. Tests save values
 * with Rms before opening the menu, call the same methods the buttons call, advance time with Run,
 * and check saved keys, static menu state, and which scene a registered loader wrote into loaded.
 * Timers that wait on the real clock are checked by saving a start time already far enough in the
 * past and then opening the menu again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu, its tutorial, the upgrade screen and the real-time timers (jobs 5, 6, 16, 23).</summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Set by OpenMenu; every test that uses menu calls OpenMenu first.
        /// </summary>
        MainUI menu;
        /// <summary>
        /// Written only by loaders the tests register. It stays null when no registered scene is
        /// loaded, which the locked-zone check relies on.
        /// </summary>
        string loaded;

        void OpenMenu()
        {
            // Scenes.Menu creates new prefabs, camera and menu objects on each call, and one
            // second then runs for the menu's start-up.
            menu = Scenes.Menu().GetComponent<MainUI>();
            Run(1);
        }

        Upgrade OpenUpgrade()
        {
            // Reads Upgrade from the static MainUI.charactor that goToChar fills, so it only works
            // once the menu is open.
            menu.goToChar();
            Run(1);
            return MainUI.charactor.GetComponent<Upgrade>();
        }

        static ButtonEvent UpgradeButton(string path)
        {
            // With adds a ButtonEvent when the node lacks one, because the built upgrade nodes
            // carry only Image, Text and Button. A wrong path makes Find return null and throws.
            return MainUI.charactor.transform.Find(path).gameObject.With<ButtonEvent>();
        }

        [Fact]
        public void MenuTutorialWalksItsStepsAndEndsWithPlay()
        {
            MainUI.isTutorial = true;
            OpenMenu();
            Assert.True(menu.transform.Find("Tutorial").gameObject.activeSelf);
            // Waits of 6.5 s separate the actions; Run(6.5f * 3) is 19.5 s. By the upgrade step
            // there must be at least 1000 coins.
            Run(6.5f);
            menu.levelUp();
            Run(6.5f * 3);
            OpenUpgrade();
            Assert.True(Upgrade.totalMoney >= 1000);
            Run(6.5f);
            // nextGunLevel is pressed twice, 6.5 s apart, and gun 0 must end at level 1.
            UpgradeButton("Panel/Detail/Update").nextGunLevel();
            Run(6.5f);
            UpgradeButton("Panel/Detail/Update").nextGunLevel();
            Run(0.5f);
            Assert.Equal(1, Gun.getGun(0).getLevel());
            UpgradeButton("Panel/Detail/Item").setTabItem();
            Run(0.5f);
            UpgradeButton("Panel/Back").backToMain();
            Run(1);
            Assert.True(Upgrade.isFinishTutorial);
            Assert.True(menu.transform.Find("Button/Play/focus").gameObject.activeSelf);
            // tutorial stays -1 until playerGame, which saves it as 1 and clears
            // MainUI.isTutorial.
            Assert.Equal(-1, Rms.loadRMSInt("tutorial"));
            menu.playerGame();
            Assert.False(MainUI.isTutorial);
            Assert.Equal(1, Rms.loadRMSInt("tutorial"));
        }

        [Fact]
        public void SkippingTheTutorialEndsItAndReloadsTheMenu()
        {
            EngineLoop.RegisterScene("main", () => loaded = "main");
            MainUI.isTutorial = true;
            OpenMenu();
            // skipTutorial saves tutorial as 1 at once, before any Run, and the menu scene must be
            // requested within a second.
            menu.gameObject.With<ButtonEvent>().skipTutorial();
            Assert.Equal(1, Rms.loadRMSInt("tutorial"));
            Run(1);
            Assert.Equal("main", loaded);
        }

        [Fact]
        public void MenuShowsZonesMissionsAndStarsAndPlaysOnlyUnlockedZones()
        {
            EngineLoop.RegisterScene("level1", () => loaded = "level1");
            // With star0-0-0 saved as 2, star child 1 is lit and child 2 is not. With
            // mission0-0-0-1 saved as 1, mission 1 shows white and mission 0 grey.
            Rms.saveRMSInt("star0-0-0", 2);
            Rms.saveRMSInt("mission0-0-0-1", 1);
            OpenMenu();
            Transform missions = menu.transform.Find("Decription/Mission");
            Assert.Equal(Mission.getMissionByIndex(0).getName(), missions.GetChild(0).GetComponent<Text>().text);
            Assert.Equal(Color.white, missions.GetChild(1).GetComponent<Text>().color);
            Assert.Equal(Color.grey, missions.GetChild(0).GetComponent<Text>().color);
            Transform stars = menu.transform.Find("Scroll/Panel/0/star/0");
            Assert.True(stars.GetChild(1).gameObject.activeSelf);
            Assert.False(stars.GetChild(2).gameObject.activeSelf);

            // levelUp moves to zone 1, which shows its lock, and pressing Play there must load
            // nothing within 5 s.
            menu.levelUp();
            Assert.Equal(1, MainUI.currLevel);
            Assert.True(menu.transform.Find("Scroll/Panel/0/lock").gameObject.activeSelf);
            menu.playerGame();
            Run(5);
            Assert.Null(loaded);

            // Back at zone 0, difficultUp saves difficult0-0 as 1. Playing then loads level1 with
            // Main.level 1 and Main.difficult 1, so zone 0 maps to level 1.
            menu.levelDown();
            menu.difficultUp();
            Assert.Equal(1, Rms.loadRMSInt("difficult0-0"));
            menu.playerGame();
            Run(4);
            Assert.Equal("level1", loaded);
            Assert.Equal(1, Main.level);
            Assert.Equal(1, Main.difficult);
        }

        [Fact]
        public void PageButtonsStepBetweenPlanetsWithinThePanel()
        {
            EngineLoop.RegisterScene("level1", () => loaded = "level1");
            // planet is saved as 1, all three zones of planet 0 are unlocked with 4 stars, and
            // zone 0 of planet 1 is unlocked. The menu opens on page 1 and shows the type 2
            // mission; page 0 shows type 0.
            Rms.saveRMSInt("planet", 1);
            for (int z = 0; z < 3; z++)
            {
                Rms.saveRMSInt("lockMap0-" + z, 1);
                Rms.saveRMSInt("star0-" + z + "-0", 4);
            }
            Rms.saveRMSInt("lockMap1-0", 1);
            OpenMenu();
            ScrollSnapRect scroll = menu.transform.Find("Scroll").GetComponent<ScrollSnapRect>();
            Text mission = menu.transform.Find("Decription/Mission").GetChild(0).GetComponent<Text>();
            Assert.Equal(1, MainUI.currPage);
            Assert.Equal(Mission.getMissionByType(2).getName(), mission.text);

            scroll.PreviousScreen();
            Assert.Equal(0, MainUI.currPage);
            Assert.Equal(AllText.planetName[0] + " " + AllText.planetLeve[0], menu.transform.Find("Button").GetComponent<Text>().text);
            Assert.Equal(Mission.getMissionByType(0).getName(), mission.text);
            // A second PreviousScreen on page 0 stays on page 0.
            scroll.PreviousScreen();
            Assert.Equal(0, scroll.getCurrPage());
            Assert.Equal(0, MainUI.currPage);

            scroll.NextScreen();
            Assert.Equal(1, MainUI.currPage);
            Assert.Equal(Mission.getMissionByType(2).getName(), mission.text);
            scroll.PreviousScreen();
            // Playing from page 0 loads level1 at difficulty 0.
            menu.playerGame();
            Run(4);
            Assert.Equal("level1", loaded);
            Assert.Equal(0, Main.difficult);
        }

        [Fact]
        public void LastMatchResultsBecomeStarsAndOpenTheNextZoneThenThePage()
        {
            // The saved results of a last match are applied when the menu opens. m0 and m2 give
            // star0-0-0 = 2 and record mission 2, zone 1 unlocks, and jumToNextLevel is reset to
            // -1.
            Rms.saveRMSInt("missionComplete", 1);
            Rms.saveRMSInt("m0", 1);
            Rms.saveRMSInt("m2", 1);
            Rms.saveRMSInt("jumToNextLevel", 1);
            OpenMenu();
            Run(5);
            Assert.Equal(2, Rms.loadRMSInt("star0-0-0"));
            Assert.Equal(1, Rms.loadRMSInt("mission0-0-0-2"));
            Assert.Equal(1, Rms.loadRMSInt("lockMap0-1"));
            Assert.Equal(-1, Rms.loadRMSInt("jumToNextLevel"));

            NewInstall("second");
            // With all three zones of planet 0 at 4 stars on difficulty 0 and 2 on difficulty 1,
            // jumToNextPage is saved as 1 as soon as the menu opens. Within 5 s the menu moves to
            // page 1, unlocks lockMap1-0 and logs the rate prompt.
            for (int z = 0; z < 3; z++)
            {
                Rms.saveRMSInt("lockMap0-" + z, 1);
                Rms.saveRMSInt("star0-" + z + "-0", 4);
                Rms.saveRMSInt("star0-" + z + "-1", 2);
            }
            OpenMenu();
            Assert.Equal(1, Rms.loadRMSInt("jumToNextPage"));
            Run(5);
            Assert.Equal(1, MainUI.currPage);
            Assert.Equal(1, Rms.loadRMSInt("lockMap1-0"));
            Assert.Contains("RateBox: rate prompt shown", log.ToString());
        }

        [Fact]
        public void GunUpgradePaysWaitsItsTimeAndFinishesAcrossARestart()
        {
            // Money is saved as a string.
            Rms.saveRMSString("money", "100000");
            OpenMenu();
            OpenUpgrade();
            ButtonEvent update = UpgradeButton("Panel/Detail/Update");
            // The price is charged at once, but the gun stays at level 0 while its wait runs.
            int price = Gun.getGun(0).getCurrPrice();
            update.nextGunLevel();
            Run(0.5f);
            Assert.Equal(100000 - price, (int)Upgrade.totalMoney);
            Assert.Equal(0, Gun.getGun(0).getLevel());

            // With a wait of W seconds, now - W - 1 puts the start one second past the end of the
            // wait. It is saved under "waitNew20", the key for gun 0.
            long started = Lib.getCurrDateTime() - Gun.getGun(0).getCurrSecondMustWait() - 1;
            Rms.saveRMSString("waitNew2" + 0, started.ToString());
            NewInstall("data");
            OpenMenu();
            Run(0.1f);
            // Opening the menu again completes the wait: gun 0 reaches level 1, gunLevel0 is
            // saved, and waitNew20 is emptied.
            Assert.Equal(1, Gun.getGun(0).getLevel());
            Assert.Equal(1, Rms.loadRMSInt("gunLevel0"));
            Assert.Equal(string.Empty, Rms.loadRMSString("waitNew2" + 0));
        }

        [Fact]
        public void FastFinishHpUpgradeAndItemsCostCoinsAndAreRefusedWithoutThem()
        {
            Rms.saveRMSString("money", "1000000");
            Rms.saveRMSInt("itemNum0", 2);
            OpenMenu();
            Upgrade upgrade = OpenUpgrade();
            ButtonEvent update = UpgradeButton("Panel/Detail/Update");
            update.nextGunLevel();
            Run(0.2f);
            float afterPrice = Upgrade.totalMoney;
            // A second press while the wait runs finishes it at once for more coins: gun 0 reaches
            // level 1 and money drops below its value after the first price.
            update.nextGunLevel();
            Run(0.2f);
            Assert.Equal(1, Gun.getGun(0).getLevel());
            Assert.True(Upgrade.totalMoney < afterPrice);

            int hpLevel = Player.getLevel();
            ButtonEvent hp = UpgradeButton("Panel/UpdateHp");
            // Two presses of the hp button, 0.2 s apart, must raise the player's level by exactly
            // one.
            hp.nextHpLevel();
            Run(0.2f);
            hp.nextHpLevel();
            Run(0.2f);
            Assert.Equal(hpLevel + 1, Player.getLevel());

            upgrade.setTabItem();
            // Grid slot 0 on the item tab selects item 0. Buying adds one to both the count and
            // itemNum0, and the Update button now raises the item's level.
            UpgradeButton("Panel/Scroll/Grid/0").selectGunUpdate();
            int count = Item.getItem(0).getNum();
            UpgradeButton("Panel/Detail/DetailItem/Buy").buyItem();
            Assert.Equal(count + 1, Item.getItem(0).getNum());
            Assert.Equal(count + 1, Rms.loadRMSInt("itemNum0"));
            int level = Item.getItem(0).getLevel();
            update.nextGunLevel();
            Assert.Equal(level + 1, Item.getItem(0).getLevel());

            // With money at 0, neither the upgrade nor the buy changes the item. Gun 1's upgrade
            // pressed without money must leave no wait running.
            Upgrade.setMoney(0);
            update.nextGunLevel();
            UpgradeButton("Panel/Detail/DetailItem/Buy").buyItem();
            Assert.Equal(level + 1, Item.getItem(0).getLevel());
            Assert.Equal(count + 1, Item.getItem(0).getNum());
            upgrade.setTabGun();
            UpgradeButton("Panel/Scroll/Grid/1").selectGunUpdate();
            update.nextGunLevel();
            Run(0.2f);
            Assert.True(Gun.getGun(1).getCurrSecondWait() <= 0);
        }
    }
}
