/*
 * Drives whole levels through the same entry points a player touches. StartLevel registers scene
 * loaders that only record a scene name in loaded, then builds the level. Play also presses Skip.
 * Each test then works the joysticks, HUD buttons and pooled objects, advances time with Run, and
 * asserts on hp, item counts, saved values or which objects are active. Hold, Hud and Spawn look
 * up static game objects, so they only work once a level has been built. Several tests call
 * NewInstall between two phases and build the level again to check a second case.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Playing a level (jobs 3, 4, 7-13, 22).</summary>
    public class LevelTests : GameTest
    {
        /// <summary>
        /// Name of the last scene whose registered loader ran, set only by the lambdas in
        /// StartLevel. Tests compare it with "main" or "level1" to see which scene a button asked
        /// for, and set it back to null before checking again.
        /// </summary>
        string loaded;

        /// <summary>
        /// Registers loaders for "main" and for this level's own scene name before the build. A
        /// restart or Home pressed inside the level then records its target in loaded instead of
        /// building a second scene. The Run of 0.1 s follows the build, so callers see the level
        /// after its first frames.
        /// </summary>
        Main StartLevel(int level)
        {
            EngineLoop.RegisterScene("main", () => loaded = "main");
            EngineLoop.RegisterScene("level" + level, () => loaded = "level" + level);
            Main main = LevelScene.Build(level);
            Run(0.1f);
            return main;
        }

        /// <summary>The landing is skipped with the Skip button, as a player would.</summary>
        Main Play(int level)
        {
            Main main = StartLevel(level);
            GameObject.Find("Skip").GetComponent<ButtonEvent>().skip();
            Run(2);
            return main;
        }

        /// <summary>Holds a stick as a thumb would; released sticks let the game slow time down.</summary>
        static void Hold(JoyStick stick)
        {
            // Only a press is sent, so the stick stays held through later Run calls until a test
            // sends OnPointerUp itself. The press position is fixed at (0, 100).
            stick.OnPointerDown(new PointerEventData { position = new Vector2(0, 100) });
        }

        static T Hud<T>(string path) where T : Component
        {
            // GameObject.Find and Transform.Find return null for a missing node, so a wrong path
            // fails with a NullReferenceException at GetComponent rather than with an assertion.
            return GameObject.Find("Game").transform.Find("Canvas/" + path).GetComponent<T>();
        }

        /// <summary>
        /// Takes an enemy from pool 0 and places it on the sphere of radius 20 around the origin,
        /// in the direction of up, with its up axis pointing out from the centre. For example, up =
        /// (0, 26, 0) puts it at (0, 20, 0). Callers pass a point near the player, which the
        /// walking test keeps between radius 19.5 and 21.5, so the enemy lands beside the player.
        /// setType(0) runs before the Enemy is returned, and the Enemy is read from a child of the
        /// pooled object.
        /// </summary>
        static Enemy Spawn(Vector3 up)
        {
            GameObject m = Main.pool.getEnemyPool(0);
            m.transform.position = up.normalized * 20f;
            m.transform.rotation = Quaternion.FromToRotation(Vector3.up, up);
            m.GetComponentInChildren<Enemy>().setType(0);
            return m.GetComponentInChildren<Enemy>();
        }

        [Fact]
        public void ShipLandsThePlayerAndTheSkipButtonDoesItAtOnce()
        {
            StartLevel(1);
            Assert.False(Main.getInstance().getCanvas().activeSelf);
            Assert.False(Main.p.getTransform().gameObject.activeSelf);
            Run(40);
            // The landing hides both the HUD canvas and the player. After 40 seconds both must be
            // shown.
            Assert.True(Main.getInstance().getCanvas().activeSelf);
            Assert.True(Main.p.getTransform().gameObject.activeSelf);

            // On a second install the level is played with Skip pressed: the HUD must already be
            // up and the Skip object gone.
            NewInstall("second");
            Play(1);
            Assert.True(Main.getInstance().getCanvas().activeSelf);
            Assert.Null(GameObject.Find("Skip"));
        }

        [Fact]
        public void PlayerWalksOverThePlanetAndItsShotsTakeAnEnemysHp()
        {
            Play(1);
            Vector3 start = Main.p.transform.position;
            Hold(Main.joyStickMove);
            // The move stick is held for one second and then released. The player must have moved
            // more than 5 units and still be 19.5 to 21.5 from the centre, so it follows the
            // planet's surface rather than walking off in a straight line.
            Run(1);
            Main.joyStickMove.OnPointerUp(new PointerEventData());
            Assert.True(Vector3.Distance(start, Main.p.transform.position) > 5);
            Assert.InRange(Main.p.transform.position.magnitude, 19.5f, 21.5f);

            // Spawn projects this point six units ahead of the player back onto radius 20.
            Enemy enemy = Spawn(Main.p.transform.position + Main.p.transform.forward * 6);
            // A pooled enemy set up again keeps one path handler.
            enemy.setType(0);
            Assert.Single(enemy.GetComponent<Pathfinding.Seeker>().pathCallback.GetInvocationList());
            int hp = enemy.getHp();
            // The shoot stick is held for two seconds, and the enemy ahead must have lost hp.
            Hold(Main.joyStickShoot);
            Run(2);
            Assert.True(enemy.getHp() < hp);
        }

        [Fact]
        public void EveryGunOfTheBarFiresAtItsTypeAndHurtsAnEnemy()
        {
            // Each of the five slots gets its own install, with gunUnlock saved as 6 before the
            // level is built. The slot's method is found by name through reflection: slot i calls
            // gun(i+1), so slot 3 calls gun4.
            for (int slot = 0; slot < 5; slot++)
            {
                NewInstall("slot" + slot);
                Rms.saveRMSInt("gunUnlock", 6);
                Play(1);
                ButtonEvent button = Hud<Transform>("MainGun/ListGun").GetChild(slot).GetComponent<ButtonEvent>();
                typeof(ButtonEvent).GetMethod("gun" + (slot + 1)).Invoke(button, null);
                Enemy enemy = Spawn(Main.p.transform.position + Main.p.child.forward * 4);
                int hp = enemy.getHp();
                Hold(Main.joyStickShoot);
                Run(2);
                Assert.True(enemy.getHp() < hp, "gun slot " + slot);
            }
            // A missile of the volley that flies beside every gun once three are unlocked,
            // launched as BulletMn launches it: once within reach of its target it explodes there.
            Hud<ButtonEvent>("MainGun/ListGun/0").gun1();
            Enemy target = Spawn(Main.p.transform.position + Main.p.child.forward * 10);
            target.scale = 2.5f;
            target.setType(0);
            // Child 49 of poolBullet2 is taken directly, so GetChild throws unless that pool holds
            // at least 50 children. The missile is activated and set up by hand: life, then
            // position one unit above the player, then heading, then setType(2).
            Bullet missile = GameObject.Find("poolBullet2").transform.GetChild(49).GetComponent<Bullet>();
            missile.gameObject.SetActive(true);
            missile.setLife(6);
            missile.transform.position = Main.p.transform.position + Main.p.transform.up;
            missile.transform.forward = Main.p.child.forward;
            missile.setType(2);
            // Runs up to 60 frames of 1/60 s, one simulated second in total, and stops early as
            // soon as the missile reports a target through getFollow.
            for (int i = 0; i < 60 && missile.getFollow() == null; i++) Run(1f / 60f);
            int targetHp = target.getHp();
            // Places the missile 1.5 units short of its target along its own forward. After one
            // more frame it must have deactivated and the target must have lost hp.
            missile.transform.position = missile.getFollow().position - missile.transform.forward * 1.5f;
            Run(1f / 60f);
            Assert.False(missile.gameObject.activeSelf);
            Assert.True(target.getHp() < targetHp);
        }

        [Fact]
        public void LevelRunsAt60FramesA55OnIPhoneWithoutVSync()
        {
            StartLevel(1);
            // The first build sets a 60 frame target with vSync off. With the platform set to
            // iPhone before a second build, the target must be 55.
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.vSyncCount);
            NewInstall("second");
            Application.platform = RuntimePlatform.IPhonePlayer;
            StartLevel(1);
            Assert.Equal(55, Application.targetFrameRate);
        }

        [Fact]
        public void GunBarSwitchesTheGunAndTheModelAndRefusesALockedSlot()
        {
            // Saving gunUnlock as 6 before the build opens slots 3 and 4. gun4 selects gun 4 and
            // gives the player a chainsaw, and gun5 selects gun 5.
            Rms.saveRMSInt("gunUnlock", 6);
            Play(1);
            Transform list = Hud<Transform>("MainGun/ListGun");
            list.GetChild(3).GetComponent<ButtonEvent>().gun4();
            Assert.Equal(4, Main.myGun);
            Assert.True(Main.p.chainsaw != null);
            list.GetChild(4).GetComponent<ButtonEvent>().gun5();
            Assert.Equal(5, Main.myGun);

            // Without that saved value, on a second install, pressing gun2 leaves Main.myGun at 0,
            // which shows the locked slot was refused.
            NewInstall("second");
            Play(1);
            list = Hud<Transform>("MainGun/ListGun");
            list.GetChild(1).GetComponent<ButtonEvent>().gun2();
            Assert.Equal(0, Main.myGun);
        }

        [Fact]
        public void ItemsAreSpentWithTheirCountsAndCooldownsBlockReuse()
        {
            // itemNum3 is saved as 2 so that a single energy use later leaves exactly 1.
            Rms.saveRMSInt("itemNum3", 2);
            Play(1);
            // Hp is lowered to 50 first so the cure has room to raise it.
            Main.p.setHp(50);
            ButtonEvent cure = Hud<ButtonEvent>("item/1");
            int cures = Item.getItem(1).getNum();
            // A new install gets five of each of the first three items.
            Assert.Equal(5, cures);
            cure.useHP();
            Assert.Equal(cures - 1, Item.getItem(1).getNum());
            Assert.True(Main.p.getHp() > 50);
            Main.p.setHp(50);
            // A second use 0.1 s later, still inside the cooldown, must leave the count unchanged.
            Run(0.1f);
            cure.useHP();
            Assert.Equal(cures - 1, Item.getItem(1).getNum());
            // The move stick stays held while waiting out the cooldown plus half a second, so the
            // game does not slow time during the wait. The third use must then succeed, and the
            // new count must also be saved under itemNum1.
            Hold(Main.joyStickMove);
            Run(Item.getItem(1).getCoolDown() + 0.5f);
            cure.useHP();
            Assert.Equal(cures - 2, Item.getItem(1).getNum());
            Assert.Equal(cures - 2, Rms.loadRMSInt("itemNum1"));

            int shields = Item.getItem(2).getNum();
            Hud<ButtonEvent>("item/2").useShield();
            Assert.Equal(shields - 1, Item.getItem(2).getNum());
            // With the shield active, a 30-point hit must leave hp unchanged.
            int hp = Main.p.getHp();
            Main.p.hitHp(30, Main.p.transform.position, Main.p.transform.rotation);
            Assert.Equal(hp, Main.p.getHp());

            // The grenade's stick, on a canvas scaled by 2, is pulled 100 from its base: past the
            // 70 at which its indicator hides.
            int grenades = Item.getItem(0).getNum();
            GameObject.Find("Game/Canvas").transform.localScale = Vector3.one * 2;
            JoyStick grenade = Hud<JoyStick>("item/0");
            Vector3 from = grenade.transform.GetChild(0).position;
            grenade.OnPointerDown(new PointerEventData { position = new Vector2(from.x + 100, from.y) });
            Run(0.1f);
            Assert.True(grenade.enoughDis());
            // Releasing the stick past that distance throws the grenade and spends one.
            grenade.OnPointerUp(new PointerEventData());
            Assert.Equal(grenades - 1, Item.getItem(0).getNum());

            Hud<ButtonEvent>("item/3").useEnergy();
            Assert.Equal(1, Item.getItem(3).getNum());
            // Five seconds after the energy item is used, the time scale must be below 0.5, even
            // though the move stick is still held.
            Run(5);
            Assert.True(Time.timeScale < 0.5f);
        }

        [Fact]
        public void WavesSpawnAndAKilledEnemyDropsCoinsThatTheMagnetPullsIn()
        {
            // The saved item 4 level and character level are raised before the build. Fifteen
            // seconds of walking must bring at least one wave enemy within a range of 1000.
            Rms.saveRMSInt("itemLevel4", 10);
            Rms.saveRMSInt("charLevel", 20);
            Play(1);
            Hold(Main.joyStickMove);
            Run(15);
            Assert.NotNull(Main.pool.getNearestEnemy(1000));
            float money = Main.getMoneyOnMap();
            // Each kill drops up to two coins, so a few kills drop some.
            for (int i = 0; i < 8; i++)
            {
                // Each of the eight enemies is placed two units ahead, given 0.1 s, then dealt a
                // 1000000 hit. Three seconds after the last one, the money on the map must have
                // grown.
                Enemy enemy = Spawn(Main.p.transform.position + Main.p.transform.forward * 2);
                Run(0.1f);
                enemy.hitHp(1000000, enemy.transform.position, enemy.transform.rotation);
            }
            Run(3);
            Assert.True(Main.getMoneyOnMap() > money);
        }

        [Fact]
        public void FallingRockLevelOpensOnePortalADifficultyStep()
        {
            // Level 13, with the player walking for seven seconds, must show exactly 5 +
            // Main.difficult active children under poolEffect1. At difficulty 0 that is 5, and at
            // difficulty 2 it would be 7.
            Play(13);
            Hold(Main.joyStickMove);
            Run(7);
            Transform portals = GameObject.Find("poolEffect1").transform;
            int open = 0;
            for (int i = 0; i < portals.childCount; i++)
                if (portals.GetChild(i).gameObject.activeSelf) open++;
            Assert.Equal(5 + Main.difficult, open);
        }

        [Fact]
        public void PauseResumeRestartAndHome()
        {
            Play(1);
            ButtonEvent pause = Hud<ButtonEvent>("Auto");
            // Pausing sets the time scale to 0.01, not 0, and shows a pause object. Resuming
            // restores 1, and the pause object is gone 0.1 s later.
            pause.pauseGame();
            Assert.Equal(0.01f, Time.timeScale);
            Assert.NotNull(GameObject.Find("pause"));
            GameObject.Find("pause").GetComponentInChildren<ButtonEvent>().resumeGame();
            Assert.Equal(1f, Time.timeScale);
            Run(0.1f);
            Assert.Null(GameObject.Find("pause"));

            // resetGame is seen only through loaded, set by the level1 loader that StartLevel
            // registered. No new scene is built.
            pause.resetGame();
            Run(1.5f);
            Assert.Equal("level1", loaded);
            // loaded is cleared here so the later check proves that Home set it.
            loaded = null;
            // The restarted level skips the landing.
            StartLevel(1);
            Assert.Null(GameObject.Find("Skip"));
            Assert.True(Main.getInstance().getCanvas().activeSelf);
            Hud<ButtonEvent>("Auto").home();
            Run(2);
            Assert.Equal("main", loaded);
        }


        [Fact]
        public void StoryIntroShowsItsLinesInTurnThenStartsTheTutorial()
        {
            // Both flags are set before level 0 is built.
            Main.isStartDemo = Main.isTutorial = true;
            StartLevel(0);
            Transform demo = GameObject.Find("Demo").transform;
            Run(1.5f);
            // At 1.5 s the first intro line fills the first text, while the second text and the
            // demo's second child are still hidden. Nine seconds later the second child must be
            // active.
            Assert.Equal(AllText.demo[0], demo.GetChild(0).GetChild(0).GetComponent<Text>().text);
            Assert.True(demo.GetChild(0).GetChild(0).gameObject.activeSelf);
            Assert.False(demo.GetChild(0).GetChild(1).gameObject.activeSelf);
            Assert.False(demo.GetChild(1).gameObject.activeSelf);
            Run(9);
            Assert.True(demo.GetChild(1).gameObject.activeSelf);
            // Waits in one-second steps, at most 60, until the saved demo value becomes 1.
            // isStartDemo must then be off, the Demo object gone 0.8 s later, and the first
            // tutorial text showing.
            for (int i = 0; i < 60 && Rms.loadRMSInt("demo") != 1; i++) Run(1);
            Assert.Equal(1, Rms.loadRMSInt("demo"));
            Assert.False(Main.isStartDemo);
            Run(0.8f);
            Assert.Null(GameObject.Find("Demo"));
            Assert.True(Shows(AllText.b0[0]));
        }

        [Fact]
        public void SkippingTheIntroMarksItSeen()
        {
            Main.isStartDemo = Main.isTutorial = true;
            StartLevel(0);
            // Skipping must save demo as 1 and remove the Demo object within five seconds.
            GameObject.Find("Demo/Skip").GetComponent<ButtonEvent>().skipDemo();
            Run(5);
            Assert.Equal(1, Rms.loadRMSInt("demo"));
            Assert.Null(GameObject.Find("Demo"));
        }

        [Fact]
        public void TutorialWalksItsStepsFromMovingToTheCure()
        {
            Main.isTutorial = true;
            StartLevel(0);
            // Each step's text must appear after its action: move for 2.5 s, shoot for 2 s and
            // wait 13 s, switch to gun 2, throw a bomb, then cure. Texts 2 and 3 pass during the
            // shooting wait and are not checked. Hp is set to 500 before the cure.
            Run(25);
            Assert.True(Shows(AllText.tut1[0]));
            Hold(Main.joyStickMove);
            Run(2.5f);
            Main.joyStickMove.OnPointerUp(new PointerEventData());
            Run(1.5f);
            Assert.True(Shows(AllText.tut1[1]));
            Hold(Main.joyStickShoot);
            Run(2);
            Main.joyStickShoot.OnPointerUp(new PointerEventData());
            Run(13);
            Assert.True(Shows(AllText.tut1[4]));
            Hud<ButtonEvent>("MainGun/ListGun/1").gun2();
            Run(1.5f);
            Assert.True(Shows(AllText.tut1[5]));
            Hud<ButtonEvent>("item/0").throwBomb();
            Run(1.5f);
            Assert.True(Shows(AllText.tut1[6]));
            Main.p.setHp(500);
            Hud<ButtonEvent>("item/1").useHP();
            Run(1.5f);
            Assert.True(Shows(AllText.tut1[7]));
        }

        [Fact]
        public void SkippingTheTutorialGoesToTheMenuAndResetsItsGuns()
        {
            Main.isTutorial = true;
            StartLevel(0);
            // In the tutorial level gun 3 is at level 15. After Skip the menu scene is requested,
            // the menu's tutorial flag is on, the level's is off, and guns 3 and 0 are back at
            // level 0.
            Assert.Equal(15, Gun.getGun(3).getLevel());
            GameObject.Find("Skip").GetComponent<ButtonEvent>().skip();
            Run(2);
            Assert.Equal("main", loaded);
            Assert.True(MainUI.isTutorial);
            Assert.False(Main.isTutorial);
            Assert.Equal(0, Gun.getGun(3).getLevel());
            Assert.Equal(0, Gun.getGun(0).getLevel());

            // Leaving by Home instead, the menu reloads gun 3 at its saved level, with that level's damage.
            NewInstall("home");
            Main.isTutorial = true;
            StartLevel(0);
            // Gun 3's damage is read while it is still at its tutorial level, then compared once
            // Scenes.Menu has built the menu in the same run.
            int tutorialDamage = Gun.getGun(3).getDame();
            Hud<ButtonEvent>("Auto").home();
            Run(2);
            Assert.Equal("main", loaded);
            Scenes.Menu();
            Run(1);
            Assert.Equal(0, Gun.getGun(3).getLevel());
            Assert.True(Gun.getGun(3).getDame() < tutorialDamage);
        }

        /// <summary>The menu's Play loads the level, as the game goes from one scene to the next.</summary>
        Main PlayFromTheMenu()
        {
            // Unlike StartLevel, this level1 loader really builds the level, so playerGame's scene
            // change yields a live Main. No "main" loader is registered here.
            EngineLoop.RegisterScene("level1", () => LevelScene.Build(1));
            Scenes.Menu();
            Run(1);
            GameObject.Find("Main").GetComponent<MainUI>().playerGame();
            Run(4);
            GameObject.Find("Skip").GetComponent<ButtonEvent>().skip();
            Run(2);
            return Main.getInstance();
        }

        [Fact]
        public void WinPaysCoinsTimesMissionsDoubledWithTheX2FlagAndRecordsThem()
        {
            Rms.saveRMSInt("shoot_x2money", 1);
            PlayFromTheMenu();
            // With 100 coins on the map and setCurrMaxTime called, 30 seconds of shooting must end
            // the level in a win.
            Main.addMoneyOnMap(100);
            Main.getInstance().setCurrMaxTime();
            Hold(Main.joyStickShoot);
            Run(30);
            Assert.True(Main.getInstance().end.activeSelf);
            Assert.True(Main.getInstance().end.GetComponent<EndGame>().isWin);
            Assert.NotNull(GameObject.Find("end"));
            // With no enemy left when the waves stop, all four missions are done.
            Assert.Equal(100 * 4 * 2, (int)Upgrade.totalMoney);
            Assert.Equal(1, Rms.loadRMSInt("missionComplete"));
            Assert.Equal(1, Rms.loadRMSInt("m0"));
            Assert.Equal(1, Rms.loadRMSInt("m3"));
            Assert.Equal(1, Rms.loadRMSInt("jumToNextLevel"));
        }

        [Fact]
        public void OnlyMissionsNotDoneBeforeEarnStarsThatOpenTheNextZone()
        {
            // Mission 0 of this zone is saved as already done. Results {1, 0, 0, 0} therefore add
            // no new mission and jumToNextLevel stays -1. Results {1, 1, 0, 0} add mission 1 and
            // set it to 1.
            Rms.saveRMSInt("mission0-0-0-0", 1);
            PlayFromTheMenu();
            EndGame end = Main.getInstance().end.GetComponent<EndGame>();
            end.setArrayWin(new[] { 1, 0, 0, 0 }, Mission.missionNameArray());
            Assert.Equal(-1, Rms.loadRMSInt("jumToNextLevel"));
            end.setArrayWin(new[] { 1, 1, 0, 0 }, Mission.missionNameArray());
            Assert.Equal(1, Rms.loadRMSInt("jumToNextLevel"));
        }

        [Fact]
        public void LossKeepsHalfTheCoinsAndRecordsNoMission()
        {
            PlayFromTheMenu();
            Main.addMoneyOnMap(100);
            // The lethal hit lands before the player's own Update in the frame, which dies only once.
            Main.p.hitHp(100000, Main.p.transform.position, Main.p.transform.rotation);
            // With 100 coins on the map, the loss must leave 50 in totalMoney, and both
            // missionComplete and jumToNextLevel must stay -1.
            Run(3);
            Assert.True(Main.getInstance().end.activeSelf);
            Assert.False(Main.getInstance().end.GetComponent<EndGame>().isWin);
            Assert.Equal(50, (int)Upgrade.totalMoney);
            Assert.Equal(-1, Rms.loadRMSInt("missionComplete"));
            Assert.Equal(-1, Rms.loadRMSInt("jumToNextLevel"));
        }
    }
}
