/*
 * Drives the level-select screen. It loads saved progress into static jagged arrays indexed by
 * page (planet) and level (zone), then shows lock, star, difficulty and mission state for the
 * selected entry. From here it launches a level or switches to the shop, upgrade, leaderboard and
 * setting screens. Start calls init, which reads persisted values, builds the arrays in initArray,
 * and then either animates an unlock through the ElockPage coroutine or jumps straight to the
 * saved entry. Update runs the tutorial stages, fades the music once play is pressed and ticks gun
 * and upgrade timers. Most state is static, so it outlives this component and is readable through
 * members such as getCurrMissionByIndex.
 */
using System.Collections;
using System.Collections.Generic;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;
using SA.Analytics.Google;
/// <summary>
/// Expects to sit on an object with a Canvas, since init reads its worldCamera. It also needs
/// children named Button, Decription and Scroll/Panel, plus a last child that init uses as the
/// tutorial overlay.
/// </summary>
public class MainUI : MonoBehaviour
{
    /// <summary>
    /// Set true at the end of init and false when the shop or upgrade screen replaces this one.
    /// </summary>
    public static bool isShow = false;
    /// <summary>
    /// Set by playerGame. While it holds, Update shrinks the buttons and description each frame and
    /// skips growing the button group back.
    /// </summary>
    public static bool isStart = false;
    /// <summary>
    /// When true, init shows the last child as an overlay and pins the selection to page 0, level
    /// 0. It is cleared by stopTutorial and playerGame.
    /// </summary>
    public static bool isTutorial = false;

    /// <summary>
    /// Both fields are set to Scroll/Panel in init. Its children are indexed by page number, and
    /// child 2 of each page holds the three difficulty star rows.
    /// </summary>
    Transform listMap, planetTrans;

    /// <summary>
    /// Hint bubble created once from the Dialog prefab in init. The tutorial shifts its parent
    /// RectTransform around the screen.
    /// </summary>
    TextMove dialog;

    public static Camera c;

    /// <summary>
    /// Description panel. Child 1 holds the four mission rows, and its Info child supplies the text
    /// assigned to info.
    /// </summary>
    Transform Decription;
    Text info;

    /// <summary>
    /// Selected level within the page. It starts from the saved zone key of the saved page and is
    /// clamped to 0 when negative.
    /// </summary>
    public static int currLevel = 0;
    public static int currPage = 0;

    //  big array save map
    public static bool[][] lockMap;
    /// <summary>
    /// difficult[page][level] holds the chosen difficulty, 0 to 2. It indexes the third dimension
    /// of star and mission, and also spriteDifficult.
    /// </summary>
    public static int[][] difficult;
    /// <summary>
    /// star[page][level][difficulty] is the best star count reached, kept in memory and under the
    /// star keys.
    /// </summary>
    public static int[][][] star;
    /// <summary>
    /// mission[page][level][difficulty][slot] is 1 once that mission slot is done.
    /// </summary>
    public static int[][][][] mission;
    /// <summary>
    /// Last selected level of each page, read from the zone keys. setStar and the monster display
    /// use it for pages other than the selected one.
    /// </summary>
    public static int[] lastLevel;

    /// <summary>
    /// Only its length is used, to keep index within 0 to 5 when the A and D keys change it.
    /// </summary>
    public static string[] mapName = { "Map0", "Map1", "Map2", "Map3", "Map4", "Map5" };

    /// <summary>
    /// Maps page and level to a scene number. playerGame loads "level" plus this value, and
    /// setAllMissionByLevel picks missions from it. Row lengths (3 to 5) decide how many levels a
    /// page has, and initArray sizes every per-page array from them. A value of -1 marks an entry
    /// with no scene, which shows decription10 text instead.
    /// </summary>
    public static int[][] levelPlanet =
    {
                        new [] {1 , 9, 24},
                        new [] {0 , 4, 15 },
                        new [] {2 , 5, 6, 17 },
                        new [] {3 , 7, 26 },

                        new [] { 27, 10, 8},
                        new [] { 28, 12 , 13 },
                        new [] {11 , 14, 29 },

                        new [] { 20,21, 22, 23, 25 },

                        new [] { 16, 18, 19 },
                        new [] { -1, -1, -1 },
                        new [] { -1, -1, -1}
        };

    /// <summary>
    /// The four mission results loaded in init when the missionComplete key is 1. Each consumer
    /// applies them once and then sets this back to null.
    /// </summary>
    public static int[] missionComplete = null;

    /// <summary>
    /// starRequire[p - 1] is the total star count needed to open page p. For example, page 1 needs
    /// getTotalStar() of at least 15 and page 2 needs 40.
    /// </summary>
    public static int[] starRequire = { 15, 40, 70, 100, 160, 190, 240, 290, -1, -1 };

    /// <summary>
    /// Highlight that setStarFocus moves under the star row of the current difficulty. It is found
    /// by the name focus on first use.
    /// </summary>
    Transform starFocus;
    int count2 = -1;

    Transform button, descrip;
    /// <summary>
    /// stepTut advances once per tutorial stage so each hint is set only once. timeTut counts
    /// seconds inside a stage. The already flags mark the stages completed, in order.
    /// </summary>
    int stepTut = 0;
    float timeTut = 0;
    bool alreadyPlanet = false, alreadyZone = false, alreadyDifficult = false, alreadyInfo = false, alreadyMission = false, alreadyUpdate = false;

    /// <summary>
    /// Shared screens created from prefabs in init only while the static is still null, so a
    /// repeated init on a live instance does not duplicate them.
    /// </summary>
    public static GameObject shop;
    public static GameObject charactor;
    public static GameObject setting;
    public static GameObject top;
    /// <summary>
    /// Found by the name Main. It is hidden while the shop or upgrade screen shows and reactivated
    /// by IClose.
    /// </summary>
    public static GameObject main;
    public float index = 0;

    int count1 = 0;

    AudioSource music;
    public static SoundMn sound;
    bool isStopMusic = false;
    /// <summary>
    /// Second child image of the Setting button. Update enables it when an upgrade or gun needs
    /// attention, and activeMain hides it again.
    /// </summary>
    Image imgNew;

    /// <summary>
    /// Normal, Hard and Expert sprites indexed by difficulty 0 to 2, loaded only while the array is
    /// null.
    /// </summary>
    public static Sprite[] spriteDifficult = null;

    /// <summary>
    /// Pending unlock animations. They are stored as keys so they survive a scene load. checkUnlock
    /// sets the page flag, init reads both flags, and ElockPage clears both.
    /// </summary>
    public static bool jumToNextLevel = false;
    public static bool jumToNextPage = false;
    public static int pageToJump;

    public void Awake()
    {
        // Starts the fade and resource loading before Start runs init.
        Fader.Instance.FadeOut(1);
        LoadResources.init();
    }
    /// <summary>
    /// Updates only page id: it shows the lock icon when lockMap[id][level] is locked, otherwise
    /// the star icon. During the tutorial the star icon is left hidden.
    /// </summary>
    public void checkLockMap(int id, int level)
    {
        for (int i = 0; i < lockMap.Length; i++)
        {
            if (i == id)
            {
                if (lockMap[i][level] == true)
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(true);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(false);
                }
                else
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(false);

                    if (isTutorial == false)
                    {
                        listMap.GetChild(i).Find("star").gameObject.SetActive(true);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Finds the first page whose level 0 is locked (pre) and decides whether to queue its animated
    /// unlock. Example: pages 0 and 1 are fully open, page 2 level 0 is locked, page 1's last level
    /// has a star, and the total is 45. Then pre is 2, 45 &gt;= starRequire[1] = 40, so page 2 is
    /// queued. If no page is locked, pre stays 0 and nothing happens.
    /// </summary>
    void checkUnlock()
    {
        bool unlockPage = true;
        int pre = 0;
        for (int i = 0; i < lockMap.Length; i++)
        {
            if (lockMap[i][0] == true)
            {
                pre = i;
                break;
            }
        }
        if (pre - 1 >= 0)
        {
            //lock previous level
            if (pre - 1 <= lockMap.Length - 1)
            {
                for (int i = 0; i < lockMap[pre - 1].Length; i++)
                {
                    if (lockMap[pre - 1][i] == true)
                    {
                        unlockPage = false;
                    }
                }


            }
            //check pre star
            int isStar = 0;
            // Only the last level of the previous page is checked, across all three difficulties;
            // a star at any difficulty is enough.
            for (int i = 0; i < star[pre - 1][lockMap[pre - 1].Length - 1].Length; i++)
            {
                if (star[pre - 1][lockMap[pre - 1].Length - 1][i] != 0)
                {
                    isStar = 1;
                    break;
                }

            }
            if (isStar == 0)
            {
                unlockPage = false;
            }

            // All four conditions must hold. The flag and page are both saved so init can start
            // ElockPage after the next scene load.
            if (unlockPage == true && getTotalStar() >= starRequire[pre - 1] && lockMap[pre][0] == true && lockMap[pre - 1][levelPlanet[pre - 1].Length - 1] == false)
            {
                jumToNextPage = true;
                pageToJump = pre;
                Rms.saveRMSInt("pageToJump", pre);
                Rms.saveRMSInt("jumToNextPage", 1);
            }

        }
    }

    /// <summary>
    /// Refreshes every page, judging each by lockMap at that page's lastLevel. Locked pages show
    /// the lock icon and tint all LinkMaterial materials black. Unlocked pages show the star icon
    /// and white materials.
    /// </summary>
    public void checkLockMap()
    {
        for (int i = 0; i < lockMap.Length; i++)
        {
            if (i == currPage)
            {
                if (lockMap[i][lastLevel[i]] == true)
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(true);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(false);
                    //select lock
                    Material[] mat = listMap.GetChild(i).GetComponent<LinkMaterial>().material;
                    for (int y = 0; y < mat.Length; y++)
                    {
                        mat[y].color = Color.black;
                    }
                }
                else
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(false);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(true);

                    //select unlock
                    Material[] mat = listMap.GetChild(i).GetComponent<LinkMaterial>().material;
                    for (int y = 0; y < mat.Length; y++)
                    {
                        mat[y].color = Color.white;
                    }
                }
                // The current page skips the monster toggle below, so its monster keeps whatever
                // state it has.
                continue;
            }

            if (lockMap[i][lastLevel[i]] == true)
            {
                listMap.GetChild(i).Find("lock").gameObject.SetActive(true);
                listMap.GetChild(i).Find("star").gameObject.SetActive(false);
                // Other locked pages also hide their monster model, and unlocked ones show it.
                listMap.GetChild(i).Find("boneUI/ground/monster").gameObject.SetActive(false);
                {
                    //select lock
                    Material[] mat = listMap.GetChild(i).GetComponent<LinkMaterial>().material;
                    for (int y = 0; y < mat.Length; y++)
                    {
                        mat[y].color = Color.black;
                    }
                }
            }
            else
            {
                listMap.GetChild(i).Find("lock").gameObject.SetActive(false);
                listMap.GetChild(i).Find("star").gameObject.SetActive(true);
                {
                    //select unlock
                    listMap.GetChild(i).Find("boneUI/ground/monster").gameObject.SetActive(true);
                    Material[] mat = listMap.GetChild(i).GetComponent<LinkMaterial>().material;
                    for (int y = 0; y < mat.Length; y++)
                    {
                        mat[y].color = Color.white;
                    }
                }
            }

        }
    }
    void Start()
    {
        init();
    }
    /// <summary>
    /// Steps run in a fixed order. Dialog and saved purchase flags load first, then the UI lookups,
    /// then initArray. Every later step here (setDifficult, checkLockMap, the monster loop,
    /// checkUnlock) indexes the arrays initArray builds. The method ends by choosing between the
    /// animated unlock and an immediate jump to the saved entry.
    /// </summary>
    void init()
    {

        if (dialog == null)
        {
            dialog = Lib.loadGameObj(Lib.loadResource("prefabs/Dialog")).GetComponentInChildren<TextMove>();
        }

        Setting.init();
        Ads.initAdmob();

        InApp.init();

        Time.timeScale = 1;

        // Each purchase flag is true only when its saved key holds exactly 1; any other stored
        // value reads as false.
        InApp.alreadyX2Time = Rms.loadRMSInt("shoot_x2time") == 1 ? true : false;
        InApp.alreadyRemoveAds = Rms.loadRMSInt("shoot_ads") == 1 ? true : false;
        InApp.alreadyX2Money = Rms.loadRMSInt("shoot_x2money") == 1 ? true : false;

        InApp.alreadyMore1 = Rms.loadRMSInt("more1") == 1 ? true : false;
        InApp.alreadyMore2 = Rms.loadRMSInt("more2") == 1 ? true : false;
        InApp.alreadyMore3 = Rms.loadRMSInt("more3") == 1 ? true : false;

        InApp.alreadyAuto = Rms.loadRMSInt("autoShootTrue") == 1 ? true : false;

        button = transform.Find("Button");

        if (spriteDifficult == null)
        {
            spriteDifficult = new Sprite[3];
            spriteDifficult[0] = Resources.Load("UI/Main/Normal", typeof(Sprite)) as Sprite;
            spriteDifficult[1] = Resources.Load("UI/Main/Hard", typeof(Sprite)) as Sprite;
            spriteDifficult[2] = Resources.Load("UI/Main/Expert", typeof(Sprite)) as Sprite;
        }

        // A negative saved planet is clamped to 0. The saved zone of that page then becomes
        // currLevel, with negatives also clamped to 0.
        int maxPlanet = Rms.loadRMSInt("planet");
        if (maxPlanet < 0)
        {
            maxPlanet = 0;
        }
        currPage = maxPlanet;

        currLevel = Rms.loadRMSInt("zone" + maxPlanet);

        if (currLevel < 0)
        {
            currLevel = 0;
        }

        // Money is stored as a string. A null or empty value is treated as 0 before parsing.
        string temp = Rms.loadRMSString("money");
        if (temp == null || temp == string.Empty)
        {
            temp = "0";
        }
        Upgrade.setMoney(int.Parse(temp));
        Decription = transform.Find("Decription");
        info = Decription.Find("Info").GetComponentInChildren<Text>();
        planetTrans = transform.Find("Scroll").Find("Panel");

        listMap = transform.Find("Scroll").Find("Panel");

        Gun.initGun();
        Item.initItem();
        for (int i = 0; i < Gun.guns.Count; i++)
        {
            // A gun counts as unlocked unless its gunUnlockNew key is exactly -1.
            if (Rms.loadRMSInt("gunUnlockNew" + Gun.guns[i].getID()) == -1)
            {
                Gun.guns[i].isUnlock = false;
            }
            else
            {
                Gun.guns[i].isUnlock = true;
            }
        }

        // main and the camera c are only assigned inside this null check, together with creating
        // the Upgrade screen.
        if (charactor == null)
        {
            charactor = Lib.loadGameObj(Lib.loadResource("prefabs/Upgrade"));
            main = GameObject.Find("Main");
            charactor.SetActive(false);
            charactor.name = "Upgrade";
            c = GetComponent<Canvas>().worldCamera;
        }

        if (top == null)
        {
            top = Lib.loadGameObj(Lib.loadResource("prefabs/Top"));
            top.SetActive(false);
            top.name = "Top";
        }
        if (shop == null)
        {
            shop = Lib.loadGameObj(Lib.loadResource("prefabs/Shop"));
            shop.name = "Shop";
            shop.SetActive(false);
        }
        if (setting == null)
        {
            setting = Lib.loadGameObj(Lib.loadResource("prefabs/Setting"));
            setting.SetActive(false);
        }
        //  hide tutorial
        if (isTutorial == true)
        {
            // The last child of this transform serves as the tutorial overlay and is active only
            // while isTutorial holds.
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
        }

        // Must run before setDifficult and checkLockMap, which index the arrays it builds.
        initArray();

        // The tutorial forces page 0, level 0 at difficulty 0 in memory only; none of this is
        // saved here.
        if (isTutorial == true)
        {
            maxPlanet = 0;
            currLevel = 0;
            difficult[0][0] = 0;
        }

        setDifficult(maxPlanet, currLevel, 0);
        checkLockMap();

        // For each page, shows only the monster child whose index equals that page's lastLevel.
        // Pages without a monster path are skipped.
        for (int i = 0; i < listMap.childCount; i++)
        {
            Transform tr = listMap.GetChild(i).Find("boneUI/ground/monster");

            if (tr != null)
            {
                for (int j = 0; j < tr.childCount; j++)
                {
                    if (j == lastLevel[i])
                    {
                        tr.GetChild(j).gameObject.SetActive(true);
                    }
                    else
                    {
                        tr.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }

        isStart = false;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 60;
        }
        sound = GetComponent<SoundMn>();

        GameObject soun = GameObject.Find("Sound");
        music = Camera.main.GetComponent<AudioSource>();
        // SoundAudioSources gets one slot per child of the Sound object, filled in child order.
        sound.SoundAudioSources = new AudioSource[soun.transform.childCount];
        for (int i = 0; i < soun.transform.childCount; i++)
        {
            sound.SoundAudioSources[i] = soun.transform.GetChild(i).GetComponent<AudioSource>();
        }

        bool isWindows = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;

        // Outside the Windows editor and player, the first object named Canvas is deactivated.
        if (isWindows == false && GameObject.Find("Canvas") != null)
        {
            GameObject.Find("Canvas").SetActive(false);
        }

        // Level arrows start in the right state. Left hides at level 0 and right at the page's
        // last level; page 2 has four levels, so right hides at currLevel 3.
        if (currLevel == 0)
        {
            Transform left = transform.Find("Button/left");
            if (left != null)
            {
                left.gameObject.SetActive(false);
            }
        }

        if (currLevel == levelPlanet[maxPlanet].Length - 1)
        {
            Transform right = transform.Find("Button/right");
            if (right != null)
            {
                right.gameObject.SetActive(false);
            }
        }

        if (isTutorial == true)
        {
            setTutorial();
        }

        Debug.Log("rms= " + Rms.loadRMSInt("missionComplete"));

        // Results of the last played level. Keys m0 to m3 are copied into missionComplete, with a
        // stored -1 turned into 0. The keys are then reset to -1 so a later init does not apply
        // them again. seStarRMS records the star count from these results.
        if (Rms.loadRMSInt("missionComplete") == 1)
        {
            missionComplete = new int[4];
            for (int i = 0; i < 4; i++)
            {
                missionComplete[i] = Rms.loadRMSInt("m" + i);
                if (missionComplete[i] == -1)
                {
                    missionComplete[i] = 0;
                }
                Rms.saveRMSInt("m" + i, -1);
            }

            seStarRMS(missionComplete[0], missionComplete[1], missionComplete[2], missionComplete[3]);
        }

        // Runs after the new stars are recorded so they count toward starRequire.
        checkUnlock();

        isShow = true;
        Upgrade.isShow = false;

        // A saved 1 means an unlock animation was queued before the scene loaded.
        jumToNextLevel = Rms.loadRMSInt("jumToNextLevel") == 1;
        jumToNextPage = Rms.loadRMSInt("jumToNextPage") == 1;
        if (jumToNextPage)
        {
            pageToJump = Rms.loadRMSInt("pageToJump");
        }
        if (pageToJump < 0)
        {
            pageToJump = 0;
        }
        // With a pending unlock, the main buttons start at zero scale, and Update grows them back
        // only after ElockPage clears both flags. jumToNextLevel opens the next level of the saved
        // page; jumToNextPage opens level 0 of pageToJump.
        if (jumToNextLevel)
        {
            button.transform.localScale = Vector3.zero;
            unlockPage(maxPlanet, currLevel + 1);
        }
        else if (jumToNextPage)
        {
            button.transform.localScale = Vector3.zero;
            unlockPage(pageToJump, 0);

        }
        else
        {
            // Without an unlock, the scroll goes straight to the saved entry. Any pending mission
            // results are then merged and their key cleared.
            jumToPageNow(maxPlanet, currLevel);

            if (missionComplete != null)
            {
                setMission(missionComplete[0], missionComplete[1], missionComplete[2], missionComplete[3]);
                missionComplete = null;

                Rms.saveRMSInt("missionComplete", -1);
            }

            // Counts visits to this screen. Without the ad purchase, every fourth visit loads the
            // Admob prefab, sets its live time to 15, shows it and mutes the main camera's music.
            if (InApp.alreadyRemoveAds == false)
            {
                ButtonEvent.deadCount++;
                if (ButtonEvent.deadCount == 4)
                {
                    ButtonEvent.deadCount = 0;
                    GameObject admob = Lib.loadGameObj(Lib.loadResource("prefabs/Admob"));
                    admob.name = "Admob";
                    admob.GetComponent<Admob>().setTimeLive(15);
                    admob.GetComponent<Admob>().showInternalAdmob();


                    GameObject cam = GameObject.Find("Main Camera");
                    if (cam != null && cam.GetComponent<AudioSource>() != null)
                    {
                        cam.GetComponent<AudioSource>().volume = 0;
                    }
                }
            }
        }



        imgNew = button.Find("Setting").GetChild(1).GetComponent<Image>();
        imgNew.enabled = false;

        // The m0 to m3 keys are cleared on every path, including the unlock paths.
        for (int i = 0; i < 4; i++)
        {
            Rms.saveRMSInt("m" + i, -1);
        }

        // The same total star count goes to the leaderboard and to an analytics event.
        LeaderBoard.submitScore(getTotalStar());
        Manager.Client.SendEventHit("Star count", " star= " + getTotalStar(), "FPS COUNT", getTotalStar(), false);
    }
    /// <summary>
    /// Re-shows this screen and saves Data. It also hides the marker so Update can evaluate it
    /// again.
    /// </summary>
    public void activeMain()
    {
        gameObject.SetActive(true);
        Data.getInstance().saveData();
        imgNew.enabled = false;
    }

    /// <summary>
    /// Reads one mission flag (index 0 to 3) for the selected page and level at that entry's
    /// current difficulty. It is only valid after initArray has run.
    /// </summary>
    public static int getCurrMissionByIndex(int index)
    {
        return mission[currPage][currLevel][difficult[currPage][currLevel]][index];
    }
    /// <summary>
    /// Rebuilds every progress array from saved keys, sized by levelPlanet. Stored values at or
    /// below 0 become 0, except that missions only map negatives to 0 and lockMap reads them as
    /// locked.
    /// </summary>
    void initArray()
    {
        lastLevel = new int[levelPlanet.Length];

        for (int i = 0; i < lastLevel.Length; i++)
        {
            int id = Rms.loadRMSInt("zone" + i);
            if (id < 0)
            {
                lastLevel[i] = 0;

            }
            else
            {
                lastLevel[i] = id;
            }
        }
        //lockmap
        lockMap = new bool[levelPlanet.Length][];
        for (int i = 0; i < lockMap.Length; i++)
        {
            lockMap[i] = new bool[levelPlanet[i].Length];
            for (int j = 0; j < lockMap[i].Length; j++)
            {
                int id = Rms.loadRMSInt("lockMap" + i + "-" + j);
                // Only a saved value above 0 unlocks, and setLockMap writes 1.
                if (id <= 0)
                {
                    lockMap[i][j] = true;
                }
                else
                {
                    lockMap[i][j] = false;
                }
            }
        }
        // Page 0 level 0 is always open, so there is always a playable starting level.
        lockMap[0][0] = false;

        difficult = new int[levelPlanet.Length][];

        for (int i = 0; i < lockMap.Length; i++)
        {
            difficult[i] = new int[levelPlanet[i].Length];
            for (int j = 0; j < difficult[i].Length; j++)
            {
                int id = Rms.loadRMSInt("difficult" + i + "-" + j);
                if (id <= 0)
                {
                    difficult[i][j] = 0;
                }
                else
                {
                    difficult[i][j] = id;
                }
            }
        }

        //    star
        star = new int[levelPlanet.Length][][];
        for (int i = 0; i < star.Length; i++)
        {
            star[i] = new int[levelPlanet[i].Length][];
            for (int j = 0; j < star[i].Length; j++)
            {
                // One best star count per difficulty, so three per level.
                star[i][j] = new int[3];
                for (int k = 0; k < 3; k++)
                {
                    int id = Rms.loadRMSInt("star" + i + "-" + j + "-" + k);
                    if (id <= 0)
                    {
                        star[i][j][k] = 0;
                    }
                    else
                    {
                        star[i][j][k] = id;
                    }
                }
            }
        }

        //  mission
        mission = new int[levelPlanet.Length][][][];
        for (int i = 0; i < mission.Length; i++)
        {
            mission[i] = new int[levelPlanet[i].Length][][];
            for (int j = 0; j < mission[i].Length; j++)
            {
                // Indexed by difficulty. Entries 0 to 2 each get four mission flags, matching the
                // range difficult can take.
                mission[i][j] = new int[4][];

                for (int y = 0; y < 3; y++)
                {
                    mission[i][j][y] = new int[4];
                    for (int z = 0; z < 4; z++)
                    {
                        int id = Rms.loadRMSInt("mission" + i + "-" + j + "-" + y + "-" + z);
                        if (id < 0)
                        {
                            mission[i][j][y][z] = 0;
                        }
                        else
                        {
                            mission[i][j][y][z] = id;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prepares the tutorial: shifts the dialog 100 units left, deactivates Button children from
    /// index 1 on and zero-scales all of them except child 2. It also zero-scales every Decription
    /// child so updateTutorial can grow them stage by stage.
    /// </summary>
    void setTutorial()
    {
        RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - 100, rt.anchoredPosition.y);

        for (int i = 1; i < button.childCount; i++)
        {
            if (i != 2)
            {
                button.GetChild(i).localScale = Vector3.zero;
            }
            button.GetChild(i).gameObject.SetActive(false);
        }
        descrip = transform.Find("Decription");
        for (int i = 0; i < descrip.childCount; i++)
        {
            descrip.GetChild(i).localScale = Vector3.zero;
        }

        for (int i = 0; i < planetTrans.GetChild(0).GetChild(2).childCount; i++)
        {
            planetTrans.GetChild(0).GetChild(2).localScale = Vector3.zero;

        }
    }
    /// <summary>
    /// Star container (child 2) of the current page.
    /// </summary>
    Transform getCurrStar()
    {
        return planetTrans.GetChild(currPage).GetChild(2);
    }
    /// <summary>
    /// Called once per frame. It moves the scale vector toward one at 5 units per second; from zero
    /// the distance is about 1.73, so a full grow takes roughly 0.35 seconds before it snaps to
    /// one.
    /// </summary>
    void scaleToOne(Transform tr)
    {
        if (tr.localScale.x < 1)
        {
            tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one, 5 * Time.deltaTime);
        }
        else
        {
            tr.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Shrinks the same way, but snaps to zero once x is 0.1 or less.
    /// </summary>
    void scaleToZero(Transform tr)
    {
        if (tr.localScale.x > 0.1f)
        {
            tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.zero, 5 * Time.deltaTime);
        }
        else
        {
            tr.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Hides the dialog for empty or null text and shows it otherwise. The text and time are passed
    /// to setText in both cases.
    /// </summary>
    public void setHint(string hint, float maxTime)
    {
        Debug.Log("set hit = " + hint);
        if (hint == string.Empty || hint == null)
        {
            dialog.hide();
        }
        else
        {
            dialog.show();
        }
        dialog.setText(hint, maxTime);
    }
    /// <summary>
    /// Returns early while dialog has not been created yet.
    /// </summary>
    public void setHint(string hint)
    {
        if (dialog == null)
        {
            return;
        }

        if (hint == string.Empty || hint == null)
        {
            dialog.hide();
        }
        else
        {
            dialog.show();
        }
        dialog.setText(hint);
    }

    /// <summary>
    /// Runs each frame during the tutorial as a chain of stages: planet, zone, info, difficulty,
    /// mission, upgrade, then a play prompt. Each stage sets its hint once, guarded by stepTut.
    /// Most stages advance after six seconds through timeTut. The zone stage instead waits for
    /// levelUp to set alreadyZone, and the upgrade stage waits for IToChar to set alreadyUpdate.
    /// </summary>
    void updateTutorial()
    {
        if (alreadyPlanet == false)
        {

            if (stepTut == 0)
            {
                setHint(AllText.tut2[0]);
                stepTut++;

                // Page 0's star rows stay hidden until the mission stage turns them back on.
                planetTrans.GetChild(0).GetChild(2).gameObject.SetActive(false);

            }

            timeTut += Time.deltaTime;
            if (timeTut > 6)
            {
                timeTut = 0;
                alreadyPlanet = true;
            }

        }
        else if (alreadyZone == false)
        {

            scaleToOne(button.GetChild(1));

            if (stepTut == 1)
            {
                // Page scrolling stays disabled until the upgrade stage re-enables it.
                transform.Find("Scroll").Find("Next").GetComponent<UnityEngine.UI.Button>().enabled = false;
                transform.Find("Scroll").Find("Pre").GetComponent<UnityEngine.UI.Button>().enabled = false;
                jumToPage(0, 0);
                setHint(AllText.tut2[1]);
                stepTut++;
                button.gameObject.SetActive(true);
                button.GetChild(1).gameObject.SetActive(true);

                button.GetChild(1).GetChild(0).gameObject.SetActive(true);
            }
        }
        else if (alreadyInfo == false)
        {

            scaleToOne(descrip.GetChild(2));

            if (stepTut == 2)

            {
                setHint(AllText.tut2[2]);
                stepTut++;

                button.GetChild(1).GetChild(0).gameObject.SetActive(false);

            }
            timeTut += Time.deltaTime;
            if (timeTut > 6)
            {
                timeTut = 0;
                alreadyInfo = true;
            }

        }
        else if (alreadyDifficult == false)
        {

            scaleToOne(descrip.GetChild(0));

            if (stepTut == 3)
            {
                // This stage uses the second-to-last tut2 entry.
                setHint(AllText.tut2[AllText.tut2.Length - 2]);
                stepTut++;
            }

            timeTut += Time.deltaTime;
            if (timeTut > 6)
            {
                // stepTut goes back to 3 because the mission stage below also waits for 3 before
                // showing its hint.
                stepTut = 3;
                timeTut = 0;
                alreadyDifficult = true;
            }
        }
        else if (alreadyMission == false)
        {
            scaleToOne(descrip.GetChild(1));

            if (stepTut == 3)
            {
                planetTrans.GetChild(0).GetChild(2).gameObject.SetActive(true);
                setHint(AllText.tut2[3]);
                stepTut++;
                jumToPage(0, 0);

            }
            timeTut += Time.deltaTime;
            if (timeTut > 6)
            {
                timeTut = 0;
                alreadyMission = true;
                // Buttons from index 3 up are activated here and grown in the next stage.
                for (int i = 3; i < button.childCount; i++)
                {
                    button.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        else if (alreadyUpdate == false)
        {

            for (int i = 3; i < button.childCount; i++)
            {

                scaleToOne(button.GetChild(i));

            }




            if (stepTut == 4)
            {
                setHint(AllText.tut2[4]);
                stepTut++;
                // Highlights the Setting button, which opens the upgrade screen through goToChar,
                // and moves the dialog up 300.
                button.Find("Setting").GetChild(0).gameObject.SetActive(true);
                RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + 300);

                transform.Find("Scroll").Find("Next").GetComponent<UnityEngine.UI.Button>().enabled = true;
                transform.Find("Scroll").Find("Pre").GetComponent<UnityEngine.UI.Button>().enabled = true;
            }

        }
        else if (Upgrade.isFinishTutorial == true)
        {
            if (stepTut == 5)
            {
                stepTut++;

                RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x - 150, rt.anchoredPosition.y);
                setHint(AllText.tut3[0]);
                button.Find("Play").Find("focus").gameObject.SetActive(true);

                Image img = button.Find("Rank").GetComponent<Image>();
                img.color = new Color(img.color.r, img.color.g, img.color.b, 0.5f);

                Image img1 = button.Find("Shop").GetComponent<Image>();
                img1.color = new Color(img1.color.r, img1.color.g, img1.color.b, 0.5f);

                img.GetComponent<Button>().enabled = false;
                img1.GetComponent<Button>().enabled = false;
            }

        }
    }

    /// <summary>
    /// Clears both tutorial flags, empties the Main hint and stores 1 under the tutorial key.
    /// </summary>
    public void stopTutorial()
    {
        Debug.Log("stop tutorial");
        isTutorial = false;
        Main.isTutorial = false;
        Main.setHint(string.Empty);

        Rms.saveRMSInt("tutorial", 1);
    }

    //  update
    void Update()
    {
        if (isStart)
        {
            hideAllButtion();
        }
        if (isStopMusic)
        {
            // Dividing by timeScale makes the fade follow real time; at timeScale 1 the volume
            // drops by 1 per second.
            music.volume -= Time.deltaTime / Time.timeScale;
            if (music.volume < 0)
            {
                music.volume = 0;
            }
        }

        // The marker is only evaluated while hidden, so once enabled it stays on until activeMain
        // hides it.
        if (imgNew.enabled == false)
        {
            if (Upgrade.getCharHpRefresh() == true)
            {
                imgNew.enabled = true;
            }

            if (Gun.guns != null)
            {
                for (int i = 0; i < Gun.guns.Count; i++)
                {
                    if (Gun.guns[i].isRefresh == true || Gun.guns[i].isUnlock)
                    {
                        imgNew.enabled = true;
                        break;
                    }
                }
            }


        }
        Rms.update();

        // Grows the button group back only when no level is starting and no unlock is pending.
        if (isStart == false && jumToNextLevel == false && jumToNextPage == false)
        {
            if (button.transform.localScale != Vector3.one)
            {
                scaleToOne(button);
                if (Mathf.Abs(button.transform.localScale.x) < 0.01f)
                {
                    button.transform.localScale = Vector3.one;
                }
            }

        }


        // A and D step index down and up, kept within the range of mapName.
        if (Input.GetKeyUp(KeyCode.A))
        {
            index--;
            if (index < 0)
            {
                index = 0;
            }
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            index++;
            if (index > mapName.Length - 1)
            {
                index = mapName.Length - 1;
            }
        }

        if (Input.GetKeyUp(KeyCode.V))
        {
            count1++;
            count2 = 0;
            if (count1 > lockMap[count1].Length - 1)
            {
                count1 = 0;
            }
            unlockPage(1, count2);
            setMission(1, 0, 1, 1);

        }
        if (isTutorial == true)
        {
            updateTutorial();
        }


        // Gun and Upgrade timers tick every frame while this screen is active.
        Gun.UpdateAll();
        Upgrade.updateHpTimeUpgrade();
        Upgrade.updateTimeReward();
    }
    /// <summary>
    /// Runs between the fade in and fade out. It waits one frame, swaps the upgrade and main
    /// screens for the shop, and re-enables the Shop button that goToShop disabled.
    /// </summary>
    IEnumerator IToShop()
    {
        yield return null;
        charactor.SetActive(false);
        shop.SetActive(true);
        main.SetActive(false);
        button.Find("Shop").GetComponent<Button>().enabled = true;
        isShow = false;
    }
    public void goToShop()
    {
        sound.PlaySound(15);
        clickEff(button.Find("Shop").transform);

        // The button stays disabled during the fade, so repeated taps cannot queue more
        // transitions.
        button.Find("Shop").GetComponent<Button>().enabled = false;
        Fader.Instance.FadeIn(0.5f).StartCoroutine(this, IToShop()).FadeOut(0.5f);
    }
    /// <summary>
    /// Without internet it only shows a hint. If the game service is missing or disconnected, it
    /// tries to connect unless the service is turned off in Setting. When the service is off, it
    /// shows a platform-specific login hint and opens the setting screen instead of the
    /// leaderboard.
    /// </summary>
    public void gotoTop()
    {
        sound.PlaySound(15);
        clickEff(button.Find("Rank").transform);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            setHint(AllText.internet, 5);
            return;
        }

        if (!SA.Common.Pattern.Singleton<UM_GameServiceManager>.HasInstance || !SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            if (Setting.isServiceOff == false)
            {
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
            }
        }

        if (Setting.isServiceOff == true)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                setHint(AllText.loginPlayGame, 4);
            }
            else
            {
                setHint(AllText.loginGameCenter, 4);
            }

            clickEff(button.Find("Tool").transform);
            setting.SetActive(true);
            return;
        }

        top.SetActive(true);
        top.GetComponentInChildren<LeaderBoard>().init();
    }

    /// <summary>
    /// Opens the upgrade screen and calls its init. In the tutorial it sets alreadyUpdate, which
    /// moves updateTutorial on to its final stage, and it re-enables the Setting button that
    /// goToChar disabled.
    /// </summary>
    IEnumerator IToChar()
    {
        yield return null;
        charactor.SetActive(true);
        main.SetActive(false);
        charactor.GetComponent<Upgrade>().init();
        isShow = false;
        if (isTutorial == true)
        {
            alreadyUpdate = true;
            button.Find("Setting").GetChild(0).gameObject.SetActive(false);
            setHint(string.Empty);
        }
        transform.Find("Button/Setting").GetComponent<Button>().enabled = true;

    }
    /// <summary>
    /// Spawns the glow prefab at tr's position. Parenting and zeroing localPosition place it on tr,
    /// and unparenting afterwards keeps that world position while detaching it from tr.
    /// </summary>
    public static void clickEff(Transform tr)
    {
        GameObject glow = Lib.loadGameObj(Lib.loadResource("prefabs/glow"));
        glow.transform.parent = tr;
        glow.transform.localPosition = Vector3.zero;
        glow.transform.SetParent(null);
    }
    public void gotToSetting()
    {
        sound.PlaySound(15);
        clickEff(button.Find("Tool").transform);

        setting.SetActive(true);
    }
    public void goToChar()
    {
        sound.PlaySound(15);

        clickEff(button.Find("Setting").transform);
        // Disabled during the fade so repeated taps cannot queue more transitions.
        transform.Find("Button/Setting").GetComponent<Button>().enabled = false;
        Fader.Instance.FadeIn(0.3f).StartCoroutine(this, IToChar()).FadeOut(0.3f);
    }
    /// <summary>
    /// After the fade-in, hides this screen and shows main.
    /// </summary>
    IEnumerator IClose()
    {
        yield return null;
        gameObject.SetActive(false);
        main.SetActive(true);
        sound.PlaySound(15);
    }
    public void close()
    {
        Fader.Instance.FadeIn(0.5f).StartCoroutine(this, IClose()).FadeOut(0.5f);
    }
    /// <summary>
    /// Reactivates Button and, if present, direct children named left and right.
    /// </summary>
    void showAllButton()
    {
        transform.Find("Button").gameObject.SetActive(true);

        Transform tr = transform.Find("left");
        if (tr != null)
        {
            tr.gameObject.SetActive(true);
        }
        tr = transform.Find("right");
        if (tr != null)
        {
            tr.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sums every star count over all pages, levels and difficulties, ignoring non-positive
    /// entries. For example, one level with 3 on Normal and 2 on Hard gives 5.
    /// </summary>
    public static int getTotalStar()
    {
        int total = 0;

        for (int i = 0; i < star.Length; i++)
        {
            for (int j = 0; j < star[i].Length; j++)
            {
                for (int y = 0; y < star[i][j].Length; y++)
                {
                    if (star[i][j][y] > 0)
                    {
                        total += star[i][j][y];
                    }
                }
            }
        }


        return total;

    }
    public void setRetMapName()
    {
        setNameMap(currPage, currLevel);
    }
    /// <summary>
    /// Fills the title and info text for page p, level lv, then refreshes difficulty, stars and
    /// missions. An unlocked level shows its description. A locked later level names the previous
    /// level to finish. A locked level 0 shows either how many stars are still missing or which
    /// last level of the previous page to finish; for example, page 1 with 10 total stars shows 15
    /// - 10 = 5 more. Page 0 level 0 is never locked, so p - 1 is at least 0 in that branch.
    /// </summary>
    public void setNameMap(int p, int lv)
    {
        string temstr = string.Empty;

        if (levelPlanet[p][lv] != -1)
        {
            if (lockMap[p][lv] == false)
            {
                temstr = AllText.planetName[p] + " " + AllText.planetLeve[lv];
                info.text = AllText.description[p][lv];
            }
            else if (lv != 0)
            {
                temstr = AllText.planetName[p] + " " + AllText.planetLeve[lv];
                info.text = AllText.hoanthanh + AllText.planetName[p] + " " + AllText.planetLeve[lv - 1] + AllText.deunlock;
            }
            else
            {
                temstr = AllText.planetName[p] + " " + AllText.planetLeve[lv];
                string temStr1 = AllText.getMore + (starRequire[p - 1] - getTotalStar()) + AllText.starPoinUnlock;
                string temStr2 = AllText.hoanthanh + AllText.planetName[p - 1] + " " + AllText.planetLeve[levelPlanet[p - 1].Length - 1] + AllText.deunlock;
                if ((starRequire[p - 1] - getTotalStar()) > 0)
                {
                    info.text = temStr1;
                }
                else
                {
                    info.text = temStr2;
                }

            }
        }
        else
        {
            info.text = AllText.decription10[0];
            temstr = AllText.decription10[0];
        }

        // The title goes into the first Text found under Button.
        transform.Find("Button").GetComponentInChildren<Text>().text = temstr;

        Transform tr = planetTrans.Find(p + "/boneUI/ground/monster");

        // Way 0 only redraws the difficulty widget, without changing the value.
        setDifficult(p, lv, 0);
        setStar();
        setMission();
    }

    void unlockPage(int p, int lv)
    {
        StartCoroutine(ElockPage(p, lv));
    }
    /// <summary>
    /// Unlocks in memory and saves 1, the value initArray reads as open.
    /// </summary>
    void setLockMap(int p, int lv)
    {
        lockMap[p][lv] = false;
        Rms.saveRMSInt("lockMap" + p + "-" + lv, 1);
    }
    /// <summary>
    /// Plays the unlock sequence. It hides the arrows, applies pending mission results and shows
    /// the still-locked entry for two seconds. It then selects and unlocks the entry, waits two
    /// more seconds, clears the page's LinkMaterial, plays a sound and refreshes the icons and
    /// arrows. It ends by showing the rating box after a page unlock and clearing both pending
    /// flags, which lets Update grow the buttons back.
    /// </summary>
    IEnumerator ElockPage(int p, int lv)
    {
        Transform left = transform.Find("Button/left");
        if (left != null)
        {
            left.gameObject.SetActive(false);
        }
        Transform right = transform.Find("Button/right");
        if (right != null)
        {
            right.gameObject.SetActive(false);
        }

        if (missionComplete != null)
        {
            Debug.Log("khac null");

            setMission(missionComplete[0], missionComplete[1], missionComplete[2], missionComplete[3]);
            missionComplete = null;

            Rms.saveRMSInt("missionComplete", -1);
        }

        // Runs while the entry is still locked, so the info shows the locked text during the first
        // wait.
        setNameMap(p, lv);


        yield return new WaitForSeconds(2);

        // setStar, reached through jumToPage, reads lastLevel, so the new level must be stored
        // first.
        lastLevel[p] = lv;

        jumToPage(p, lv);
        // jumToPage still sees the entry as locked. The second setNameMap after this unlock shows
        // its unlocked text.
        setLockMap(p, lv);






        setNameMap(p, lv);

        yield return new WaitForSeconds(2);

        listMap.GetChild(p).GetComponent<LinkMaterial>().clear();

        sound.PlaySound(52);
        checkLockMap(p, lv);
        lockArrow(p, lv);

        if (jumToNextPage)
        {
            PaperPlaneTools.RateBox.Instance.Show();
        }

        jumToNextPage = false;
        jumToNextLevel = false;
        Rms.saveRMSInt("jumToNextPage", -1);
        Rms.saveRMSInt("jumToNextLevel", -1);
    }

    /// <summary>
    /// Hides left on level 0 and right on the last level of page p, and shows them otherwise.
    /// </summary>
    public void lockArrow(int p, int lv)
    {
        Transform left = transform.Find("Button/left");
        if (left != null)
        {
            if (lv == 0)
            {
                left.gameObject.SetActive(false);
            }
            else
            {
                left.gameObject.SetActive(true);
            }
        }
        Transform right = transform.Find("Button/right");
        if (right != null)
        {
            if (lv == levelPlanet[p].Length - 1)
            {
                right.gameObject.SetActive(false);
            }
            else
            {
                right.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Moves the scroll through ToPageNow and redraws without saving the zone key; init uses it at
    /// start-up.
    /// </summary>
    void jumToPageNow(int p, int lv)
    {
        GetComponentInChildren<ScrollSnapRect>().ToPageNow(p, lv);

        setNameMap(p, lv);
        checkLockMap(p, lv);
        lockArrow(p, lv);
    }
    /// <summary>
    /// Moves the scroll through ToPage, redraws, and saves lv as the zone of page p.
    /// </summary>
    public void jumToPage(int p, int lv)
    {
        GetComponentInChildren<ScrollSnapRect>().ToPage(p, lv);

        setNameMap(p, lv);
        checkLockMap(p, lv);
        lockArrow(p, lv);

        Rms.saveRMSInt("zone" + p, lv);
    }
    //  next->
    public void levelUp()
    {
        // Moving right ends the tutorial's zone stage.
        if (isTutorial == true)
        {
            alreadyZone = true;
        }
        // Clamped at the page's last level. lastLevel always follows, but the zone key is saved
        // only for an unlocked level, so a locked level is not restored on the next start.
        currLevel++;
        if (currLevel > levelPlanet[currPage].Length - 1)
        {
            currLevel = levelPlanet[currPage].Length - 1;
        }
        lastLevel[currPage] = currLevel;
        if (lockMap[currPage][currLevel] == false)
        {
            Rms.saveRMSInt("zone" + currPage, currLevel);
        }

        setNameMap(currPage, currLevel);
        reloadZone(currPage);

        sound.PlaySound(15);

        checkLockMap(currPage, currLevel);

        Transform left = transform.Find("Button/left");
        if (left != null)
        {
            left.gameObject.SetActive(true);
        }

        if (currLevel == levelPlanet[currPage].Length - 1)
        {
            Transform right = transform.Find("Button/right");
            if (right != null)
            {
                right.gameObject.SetActive(false);
            }
        }
        setDifficult(currPage, currLevel, 0);

    }

    /// <summary>
    /// Reparents the focus highlight to the star row of the current difficulty and resets it to
    /// that row's origin at scale one.
    /// </summary>
    void setStarFocus()
    {
        if (starFocus == null)
        {
            starFocus = transform.Find("focus");
        }

        starFocus.SetParent(planetTrans.GetChild(currPage)
            .GetChild(2)
            .GetChild(difficult[currPage][currLevel])
            .transform);
        starFocus.transform.localPosition = Vector3.zero;
        starFocus.transform.localScale = Vector3.one;


    }

    /// <summary>
    /// For every page, shows the first n of four star icons in each difficulty row, where n is the
    /// star count at that page's lastLevel. For example, 2 stars on Hard shows icons 0 and 1 in row
    /// 1.
    /// </summary>
    void setStar()
    {

        //  set star
        for (int p = 0; p < levelPlanet.Length; p++)
        {
            Transform tr = planetTrans.GetChild(p).GetChild(2);

            for (int j = 0; j < 3; j++)
            {
                int temp = star[p][lastLevel[p]][j];
                for (int y = 0; y < 4; y++)
                {
                    {
                        if (y < temp)
                        {
                            tr.GetChild(j).GetChild(y).gameObject.SetActive(true);
                        }
                        else
                        {
                            tr.GetChild(j).GetChild(y).gameObject.SetActive(false);
                        }
                    }
                }
            }

        }
        setStarFocus();
    }

    /// <summary>
    /// Chooses the four missions for a scene number taken from levelPlanet. For -1 it makes no
    /// call, so Mission keeps its current set; any number not listed gets the default set.
    /// </summary>
    public static void setAllMissionByLevel(int lv)
    {
        switch (lv)
        {
            case 1:
                Mission.setAllMisson(0, 6, 2, 1);
                break;
            case 9:
                Mission.setAllMisson(0, 7, 2, 1);
                break;
            case 24:
                Mission.setAllMisson(0, 7, 2, 1);
                break;
            case 0:
                Mission.setAllMisson(2, 7, 1, 4);
                break;
            case 4:
                Mission.setAllMisson(9, 2, 5, 6);
                break;
            case 15:
                Mission.setAllMisson(0, 7, 10, 2);
                break;
            case 2:
                Mission.setAllMisson(0, 7, 1, 8);
                break;
            case 5:
                Mission.setAllMisson(4, 7, 8, 1);
                break;
            //  crazy
            case 6:
                Mission.setAllMisson(10, 2, 5, 1);
                break;
            //  crazy
            case 17:
                Mission.setAllMisson(7, 2, 6, 11);
                break;

            //  Power up
            case 3:
                Mission.setAllMisson(0, 4, 2, 1);
                break;
            //  Power up
            case 7:
                Mission.setAllMisson(10, 6, 2, 1);
                break;
            //  Power up
            case 26:
                Mission.setAllMisson(0, 10, 2, 1);
                break;
            //  Trap
            case 8:
                Mission.setAllMisson(0, 7, 8, 1);
                break;
            //  Trap
            case 10:
                Mission.setAllMisson(10, 2, 7, 5);
                break;
            //  Trap
            case 27:
                Mission.setAllMisson(6, 8, 7, 1);
                break;
            //  mine 12
            case 12:
                Mission.setAllMisson(6, 2, 7, 1);
                break;
            //  mine 13
            case 13:
                Mission.setAllMisson(7, 2, 4, 1);
                break;
            //  mine 28
            case 28:
                Mission.setAllMisson(6, 8, 4, 1);
                break;
            //  Weapon
            case 11:
                Mission.setAllMisson(7, 2, 10, 1);
                break;
            //  Weapon
            case 14:
                Mission.setAllMisson(7, 2, 10, 5);
                break;
            //  Weapon
            case 29:
                Mission.setAllMisson(7, 2, 10, 1);
                break;
            //garbage
            case 20:
                Mission.setAllMisson(7, 10, 2, 1);
                break;
            //garbage
            case 21:
                Mission.setAllMisson(7, 10, 2, 1);
                break;
            //garbage
            case 22:
                Mission.setAllMisson(7, 10, 2, 1);
                break;
            //garbage
            case 23:
                Mission.setAllMisson(7, 10, 2, 1);
                break;
            //relaxing
            case 25:
                Mission.setAllMisson(2, 10, 5, 1);
                break;
            //boss
            case 16:
                Mission.setAllMisson(8, 6, 4, 1);
                break;
            //boss
            case 18:
                Mission.setAllMisson(8, 6, 4, 1);
                break;
            //boss
            case 19:
                Mission.setAllMisson(8, 6, 4, 5);
                break;

            case -1:
                break;
            default:
                Mission.setAllMisson(0, 2, 1, 4);
                break;
        }
    }
    /// <summary>
    /// Shows the four missions of the selected entry. Text is white for a completed flag at the
    /// current difficulty and grey otherwise. Entries of -1 show placeholder text and the first
    /// mission sprite.
    /// </summary>
    void setMission()
    {
        {
            setAllMissionByLevel(levelPlanet[currPage][currLevel]);

            Transform tr = Decription.GetChild(1);
            for (int i = 0; i < 4; i++)
            {
                int temp = mission[currPage][currLevel][difficult[currPage][currLevel]][i];
                if (temp == 1)
                {
                    tr.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                }
                else
                {
                    tr.GetChild(i).GetComponentInChildren<Text>().color = Color.grey;
                }
                if (levelPlanet[currPage][currLevel] != -1)
                {
                    tr.GetChild(i).GetComponentInChildren<Text>().text = Mission.getMissionByIndex(i).getName();
                    tr.GetChild(i).GetComponentInChildren<Image>().sprite = Mission.getMissionByIndex(i).getImg();
                }
                else
                {
                    tr.GetChild(i).GetComponentInChildren<Text>().text = AllText.decription10[0];
                    tr.GetChild(i).GetComponentInChildren<Image>().sprite = LoadResources.spriteMission[0];
                }
            }
        }
    }
    /// <summary>
    /// Counts how many of the four missions are done after a play, combining saved flags with the
    /// new results m1 to m4 (1 means done). The count goes to setStar(int). For example, saved
    /// 1,0,0,0 and results 0,1,1,0 give 3. Nothing is written to the mission keys here.
    /// </summary>
    void seStarRMS(int m1, int m2, int m3, int m4)
    {
        int numOfStar = 0;
        int i1 = 0, i2 = 0, i3 = 0, i4 = 0;
        if (m1 == 0)
        {
            i1 = 0;
        }
        if (m2 == 0)
        {
            i2 = 0;
        }
        if (m3 == 0)
        {
            i3 = 0;
        }
        if (m4 == 0)
        {
            i4 = 0;
        }

        if ((mission[currPage][currLevel][difficult[currPage][currLevel]][0] == 0 && m1 == 1) ||
            mission[currPage][currLevel][difficult[currPage][currLevel]][0] == 1)
        {
            i1 = 1;


        }

        if ((mission[currPage][currLevel][difficult[currPage][currLevel]][1] == 0 && m2 == 1) ||
            mission[currPage][currLevel][difficult[currPage][currLevel]][1] == 1)
        {
            i2 = 1;
        }

        if ((mission[currPage][currLevel][difficult[currPage][currLevel]][2] == 0 && m3 == 1) ||
            mission[currPage][currLevel][difficult[currPage][currLevel]][2] == 1)
        {

            i3 = 1;

        }

        if ((mission[currPage][currLevel][difficult[currPage][currLevel]][3] == 0 && m4 == 1) ||
            mission[currPage][currLevel][difficult[currPage][currLevel]][3] == 1)
        {

            i4 = 1;

        }

        if (i1 == 1)
        {
            numOfStar += 1;
        }

        if (i2 == 1)
        {
            numOfStar += 1;
        }

        if (i3 == 1)
        {
            numOfStar += 1;
        }

        if (i4 == 1)
        {
            numOfStar += 1;
        }



        setStar(numOfStar);
    }

    /// <summary>
    /// Merges new results into the current difficulty's flags. A slot moves from 0 to 1 and is
    /// saved when its result is 1, and no slot is ever set back to 0. The stars are then counted
    /// and passed to setStar(int).
    /// </summary>
    void setMission(int m1, int m2, int m3, int m4)
    {

        int numOfStar = 0;



        Transform tr = Decription.GetChild(1);

        Text text = tr.GetChild(0).GetComponentInChildren<Text>();
        Text text1 = tr.GetChild(1).GetComponentInChildren<Text>();
        Text text2 = tr.GetChild(2).GetComponentInChildren<Text>();
        Text text3 = tr.GetChild(3).GetComponentInChildren<Text>();

        if (m1 == 0)
        {
            text.color = Color.grey;
        }
        if (m2 == 0)
        {
            text1.color = Color.grey;
        }
        if (m3 == 0)
        {
            text2.color = Color.grey;
        }
        if (m4 == 0)
        {
            text3.color = Color.grey;
        }

        if (mission[currPage][currLevel][difficult[currPage][currLevel]][0] == 0 && m1 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][0] = m1;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 0, m1);

            text.color = Color.white;
        }
        else if (mission[currPage][currLevel][difficult[currPage][currLevel]][0] == 1)
        {
            text.color = Color.white;
        }

        if (mission[currPage][currLevel][difficult[currPage][currLevel]][1] == 0 && m2 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][1] = m2;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 1, m2);
            text1.color = Color.white;
        }
        else if (mission[currPage][currLevel][difficult[currPage][currLevel]][1] == 1)
        {
            text1.color = Color.white;
        }

        if (mission[currPage][currLevel][difficult[currPage][currLevel]][2] == 0 && m3 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][2] = m3;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 2, m3);

            text2.color = Color.white;

        }
        else if (mission[currPage][currLevel][difficult[currPage][currLevel]][2] == 1)
        {
            text2.color = Color.white;
        }

        if (mission[currPage][currLevel][difficult[currPage][currLevel]][3] == 0 && m4 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][3] = m4;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 3, m4);

            text3.color = Color.white;

        }
        else if (mission[currPage][currLevel][difficult[currPage][currLevel]][3] == 1)
        {
            text3.color = Color.white;
        }

        // Stars are counted from the colours just set, so the same white test decides both what is
        // shown and how many stars are awarded.
        if (text.color == Color.white)
        {
            numOfStar += 1;
        }

        if (text1.color == Color.white)
        {
            numOfStar += 1;
        }

        if (text2.color == Color.white)
        {
            numOfStar += 1;
        }

        if (text3.color == Color.white)
        {
            numOfStar += 1;
        }

        setStar(numOfStar);

    }

    /// <summary>
    /// Records n only when it beats the saved best for the current difficulty; a lower result
    /// leaves the stars and icons untouched. Icons are only switched on here, never off.
    /// </summary>
    void setStar(int n)
    {
        Transform tr = planetTrans.GetChild(currPage).GetChild(2);
        if (star[currPage][currLevel][difficult[currPage][currLevel]] < n)
        {
            star[currPage][currLevel][difficult[currPage][currLevel]] = n;
            Rms.saveRMSInt("star" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel], n);

            for (int i = 0; i < n; i++)
            {
                planetTrans.GetChild(currPage).GetChild(2).GetChild(difficult[currPage][currLevel]).GetChild(i).gameObject.SetActive(true);

            }
        }

    }

    /// <summary>
    /// Way 1 raises and way -1 lowers the difficulty, clamped to 0 to 2, and the new value is saved
    /// only for unlocked levels. Every call then updates the sprite and hides left at 0 and right
    /// at 2. For example, difficulty 2 with way 1 stays 2.
    /// </summary>
    void setDifficult(int p, int lv, int way)
    {
        if (way == 1)
        {
            difficult[p][lv]++;
            if (difficult[p][lv] > 2)
            {
                difficult[p][lv] = 2;
            }

            if (lockMap[p][lv] == false)
            {
                Rms.saveRMSInt("difficult" + p + "-" + lv, difficult[p][lv]);

            }
        }
        else if (way == -1)
        {
            difficult[p][lv]--;
            if (difficult[p][lv] < 0)
            {
                difficult[p][lv] = 0;
            }

            if (lockMap[p][lv] == false)
            {
                Rms.saveRMSInt("difficult" + p + "-" + lv, difficult[p][lv]);

            }
        }
        Transform tr = Decription.Find("Difficult");

        tr.Find("Image").GetComponent<Image>().sprite = spriteDifficult[difficult[p][lv]];

        if (difficult[p][lv] == 0)
        {
            tr.Find("left").gameObject.SetActive(false);
        }
        else
        {
            tr.Find("left").gameObject.SetActive(true);
        }

        if (difficult[p][lv] == 2)
        {
            tr.Find("right").gameObject.SetActive(false);
        }
        else
        {
            tr.Find("right").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After the change, moves the focus and redraws the missions for the new difficulty.
    /// </summary>
    public void difficultUp()
    {

        setDifficult(currPage, currLevel, 1);
        setStarFocus();
        setMission();
        sound.PlaySound(15);

    }
    public void difficultDown()
    {
        setDifficult(currPage, currLevel, -1);
        setStarFocus();
        setMission();
        sound.PlaySound(15);
    }

    /// <summary>
    /// Shows only the monster whose index matches currLevel, whatever page is passed. It also
    /// resets the rotation of the node three levels above the monster container.
    /// </summary>
    void reloadZone(int page)
    {
        Transform tr = planetTrans.Find(page + "/boneUI/ground/monster");
        for (int j = 0; j < tr.childCount; j++)
        {
            if (j == currLevel)
            {
                tr.GetChild(j).gameObject.SetActive(true);
            }
            else
            {
                tr.GetChild(j).gameObject.SetActive(false);
            }
        }

        tr.parent.parent.parent.localEulerAngles = Vector3.zero;
    }
    public void levelDown()
    {
        // Clamped at 0. lastLevel always follows, but the zone key is saved only for an unlocked
        // level, as in levelUp.
        currLevel--;
        if (currLevel < 0)
        {
            currLevel = 0;
        }
        lastLevel[currPage] = currLevel;
        if (lockMap[currPage][currLevel] == false)
        {
            Rms.saveRMSInt("zone" + currPage, currLevel);
        }

        setNameMap(currPage, currLevel);
        reloadZone(currPage);
        sound.PlaySound(15);

        checkLockMap(currPage, currLevel);
        Transform right = transform.Find("Button/right");
        if (right != null)
        {
            right.gameObject.SetActive(true);
        }
        if (currLevel == 0)
        {
            Transform left = transform.Find("Button/left");
            if (left != null)
            {
                left.gameObject.SetActive(false);
            }
        }
        setDifficult(currPage, currLevel, 0);
    }

    /// <summary>
    /// Called every frame while isStart holds. It shrinks Button, Decription and any left or right
    /// children toward zero.
    /// </summary>
    void hideAllButtion()
    {
        Transform tr = transform.Find("Button");
        Transform tr1 = transform.Find("Decription");
        Transform left = transform.Find("left");
        Transform right = transform.Find("right");

        scaleToZero(tr);
        scaleToZero(tr1);

        if (left != null)
        {
            scaleToZero(left);
        }
        if (right != null)
        {
            scaleToZero(right);
        }
    }

    /// <summary>
    /// Launches the selected level only when it is unlocked, and otherwise just plays a sound. On
    /// launch it starts the music fade and loads the scene "level" plus the scene number through
    /// the fader. It hands the scene number and difficulty to Main, ends the tutorial and saves the
    /// page under the planet key.
    /// </summary>
    public void playerGame()
    {
        if (lockMap[currPage][currLevel] == false)
        {
            isStopMusic = true;
            clickEff(button.Find("Play").transform);
            Fader.Instance.FadeIn(3).LoadLevel("level" + levelPlanet[currPage][currLevel]).FadeOut(1);
            Main.level = levelPlanet[currPage][currLevel];
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);


            isStart = true;
            Main.isInitShip = true;

            sound.PlaySound(54);

            setHint(string.Empty);

            // stopTutorial also stores the tutorial key, so the tutorial does not start again.
            if (isTutorial)
            {
                isTutorial = false;
                stopTutorial();
            }
            // Turning off the raycaster stops further taps on this canvas while the fade runs.
            GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;

            Rms.saveRMSInt("planet", currPage);

            Main.difficult = difficult[currPage][currLevel];

            Time.timeScale = 1;
        }
        else
        {
            sound.PlaySound(50);
        }

    }
}
