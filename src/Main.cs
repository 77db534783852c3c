/*
 * Runs one level of a planet-walking shooter from a single component that other classes reach
 * through its many static fields and getInstance. Start finds the scene's UI, joysticks, sound
 * sources and player, and places the camera over the planet's start point. initLevel fills the
 * shared pool for the current level, then either starts the landing-ship intro or puts the camera
 * straight behind the player. It relies on planet, p and playerStartPos, so Start must run first.
 * Each Update frame fades music and eases slow motion, then drives the ship state in shipAction,
 * runs the level's timed waves through updateLevel, and turns stick input into movement, aiming
 * and shooting. It finishes with camera follow and shake; endGame shows the results screen and
 * pays out money.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour {
    public static System.Random r = new System.Random();
    /// <summary>
    /// Resting local position of the camera's parent rig. checkShaking captures it on every frame
    /// where shaking is exactly 0, so each shake returns the rig to where it was just before it
    /// began.
    /// </summary>
    public static Vector3 originalPos;
    /// <summary>
    /// Seconds of shake left. checkShaking counts it down and treats any value at or below zero as
    /// no shake, resetting it to exactly 0.
    /// </summary>
    public static float shaking = 0;
    /// <summary>
    /// Largest random offset applied on each axis per frame while shaking, in the rig's local
    /// units.
    /// </summary>
    public static float shakeAmount = .1f;
    /// <summary>
    /// Multiplier on how fast shaking runs out; at 1 and timeScale 1, a shaking value of 0.5 lasts
    /// about half a second.
    /// </summary>
    public static float decreaseFactor = 1.0f;

    /// <summary>
    /// When true, initLevel runs the landing-ship intro through initShip. The no-intro branch and
    /// hideShip both set it false, and since it is static it keeps that value for later initLevel
    /// calls.
    /// </summary>
    public static bool isInitShip = true;

    public static List<Vector3> allNormal = new List<Vector3>();

    /// <summary>
    /// Shakes the camera's parent rather than the camera, so the follow code that moves the camera
    /// itself does not undo the offset. It must run each frame after the camera has been placed;
    /// Update calls it right after camera follow.
    /// </summary>
    public static void checkShaking() {
        // Only a value of exactly 0 refreshes the rest position. Once a shake has started, the rig
        // keeps shaking around the position stored at that moment.
        if ( shaking == 0 ) {
            originalPos = Camera.main.gameObject.transform.parent.localPosition;
        }
        if ( shaking > 0 ) {
            // Each axis gets its own random offset in the range from -shakeAmount to +shakeAmount,
            // measured from the stored rest position, so the shake does not drift.
            Camera.main.gameObject.transform.parent.localPosition = new Vector3( originalPos.x + UnityEngine.Random.Range( -shakeAmount, shakeAmount ), originalPos.y + UnityEngine.Random.Range( -shakeAmount, shakeAmount ), originalPos.z + UnityEngine.Random.Range( -shakeAmount, shakeAmount ) );
            // The countdown uses scale(), which is timeScale itself normally and 1/timeScale while
            // useTime is set. Example: at timeScale 0.5 without useTime, each frame removes
            // deltaTime × 0.5, and deltaTime is already scaled.
            shaking -= Time.deltaTime * decreaseFactor * scale();
        }
        else {
            shaking = 0;
            Camera.main.gameObject.transform.parent.localPosition = originalPos;
        }

    }

    /// <summary>
    /// Auto-aim switch. Start restores it from the saved "auto" value only when the player is
    /// allowed to use it. While it is on and the shoot stick is idle, Update turns toward the
    /// nearest enemy within 30 units and fires.
    /// </summary>
    public static bool autoShoot = false;

    public static string prefabs = "prefabs/";

    /// <summary>
    /// Assigned in Start from Canvas/Time. The level updates and updateLevel write the clock into
    /// it every frame.
    /// </summary>
    public Text time;

    /// <summary>
    /// Start fills this manager's SoundAudioSources array from the children of the scene object
    /// named Sound, in child order.
    /// </summary>
    public static DigitalRuby.SoundManagerNamespace.SoundMn sound;
    /// <summary>
    /// Shared pool of enemies, bullets and effects. Start replaces it with a new Pooling, so each
    /// scene starts from empty pools before initLevel registers the level's prefabs.
    /// </summary>
    public static Pooling pool = new Pooling();
    /// <summary>
    /// Filled in Start from the Level object's Capsule/collider child.
    /// </summary>
    public static Transform col;
    public static GameObject target;
    public static BloodFlash bloodFlash;
    public static Transform planet;
    public static Transform enemy;
    public static JoyStick joyStickMove;
    public static JoyStick joyStickShoot;
    public static JoyStick joyStickItem;
    /// <summary>
    /// The Player component found under the spawned main player object. Most input, item and camera
    /// code reads it, and several methods return early when it is null.
    /// </summary>
    public static Player p;
    /// <summary>
    /// Ship used for both the landing intro and the pickup at the end. initShip places it, and
    /// hideShip parks it far from the planet.
    /// </summary>
    public static GameObject ship;
    public static GameObject moneyUI;
    public static Text moneyText;
    /// <summary>
    /// Money actually collected during the level. endGame multiplies it by the number of completed
    /// missions before paying it out.
    /// </summary>
    static private float moneyOnMap;
    /// <summary>
    /// Amount currently shown on screen. updateFillMoney eases it toward moneyOnMap, so pickups
    /// count up instead of jumping.
    /// </summary>
    private static float lastMoney;

    /// <summary>
    /// Returns the collected amount, not the animated value on screen.
    /// </summary>
    public static float getMoneyOnMap() {
        return moneyOnMap;
    }

    /// <summary>
    /// Sets the real value, the shown value and the text together, so no count-up animation
    /// follows. Start uses it to zero the counter.
    /// </summary>
    private void setMoney( int m ) {
        lastMoney = m;
        moneyOnMap = m;
        moneyText.text = m + string.Empty;
    }

    /// <summary>
    /// Changes only the target. The on-screen number catches up over the next frames through
    /// updateFillMoney.
    /// </summary>
    public static void addMoneyOnMap( int m ) {
        moneyOnMap += m;
    }

    /// <summary>
    /// Fill image of the player's health bar, found by its full path under Game/Canvas.
    /// </summary>
    public static Image imgHp;
    /// <summary>
    /// Fill image of the boss health bar. Start hides its parent, and the boss levels' init methods
    /// show it again.
    /// </summary>
    public static Image imgBossHp;

    /// <summary>
    /// Current level index. The switches in initLevel and updateLevel choose the level's init and
    /// update methods by it; values outside 0 to 29 get neither.
    /// </summary>
    public static int level = 0;
    /// <summary>
    /// Difficulty from 0 to 2. It scales wave sizes and timers throughout the level updates; demo
    /// and tutorial runs force it to 1.
    /// </summary>
    public static int difficult = 0;
    /// <summary>
    /// Cached self-reference, filled on the first getInstance call.
    /// </summary>
    public static Main instance;

    Vector3 playerStartPos;
    Vector3 playerStartUp;

    /// <summary>
    /// Starts the fade from the loading screen at Awake, which comes before Start.
    /// </summary>
    private void Awake() {
        Fader.Instance.FadeOut( 1f );
    }

    /// <summary>
    /// Looks the component up on Camera.main the first time, so Main has to sit on the object
    /// tagged as the main camera; otherwise this keeps returning null.
    /// </summary>
    public static Main getInstance() {
        if ( instance == null ) {
            instance = Camera.main.GetComponent<Main>();
        }
        return instance;
    }
    public GameObject part;

    public GameObject UI;
    /// <summary>
    /// The in-game HUD canvas (Game/Canvas). It is hidden during the ship intro and shown again
    /// when the player takes control.
    /// </summary>
    GameObject canvas;

    public GameObject getCanvas() {
        return canvas;
    }

    /// <summary>
    /// Parent of web objects, set only by initLevel19. While it is null, nearWeb always returns
    /// false and movement keeps normal speed.
    /// </summary>
    Transform web;



    /// <summary>
    /// Text box of the hint dialog, loaded in Start. It is static so the static setHint methods can
    /// reach it.
    /// </summary>
    private static TextMove dialog;

    /// <summary>
    /// Puts the dialog back at y 224, the position Start uses. endGame moves it down to 105, and
    /// backToMain later moves it up by 350.
    /// </summary>
    public static void resetDialogPos() {
        RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2( rt.anchoredPosition.x, 224 );
    }

    /// <summary>
    /// Sets the text before choosing to show or hide, so a hidden dialog still holds the latest
    /// string. Calls made before Start has loaded the dialog are ignored.
    /// </summary>
    public static void setHint( string hint ) {
        if ( dialog == null )
            return;
        dialog.setText( hint );
        // A null or empty hint hides the dialog. Any other string makes it visible.
        if ( hint == string.Empty || hint == null ) {
            dialog.hide();
        }
        else {
            dialog.show();
        }
    }

    /// <summary>
    /// Timed form: it shows or hides first, then passes maxTime to setText with the text. It reads
    /// dialog without a null check, so it needs Start to have loaded the dialog.
    /// </summary>
    public static void setHint( string hint, float maxTime ) {
        if ( hint == string.Empty || hint == null ) {
            dialog.hide();
        }
        else {
            dialog.show();
        }
        dialog.setText( hint, maxTime );
    }

    /// <summary>
    /// Static tutorial switch. setTutorial sets it and backToMain clears it. While it is set, Start
    /// unlocks a fixed set of guns and updateLevel runs updateTutorial.
    /// </summary>
    public static bool isTutorial = false;
    Transform bg;

    /// <summary>
    /// One saved flag per boss hint sequence, loaded in Start from the keys "bossInfo0" to
    /// "bossInfo5". setHintBoss runs a boss's hints only while its entry is -1 and writes 1 after
    /// the last hint.
    /// </summary>
    public static int[] bossInfo = new int[6];

    Transform startPlayer;

    /// <summary>
    /// True only in the Windows editor. It enables the keyboard shortcuts in Update and keeps the
    /// scene object named Canvas active.
    /// </summary>
    bool isPC = false;

    Transform hp;
    Transform money;
    Transform weapon;

    Transform arrow;

    /// <summary>
    /// Gives other code the tutorial pointer arrow that updateTutorial and endGame move between UI
    /// anchors.
    /// </summary>
    public Transform getArrow() {
        return arrow;
    }

    Transform item;

    public GameObject end;
    Transform mission;
    /// <summary>
    /// Fade-out request. Update lowers the music volume until it reaches 0 and then clears this
    /// flag.
    /// </summary>
    bool isStopMusic;
    /// <summary>
    /// Volume saved by stopMusic. The fade-in started by startMusic stops at this value.
    /// </summary>
    float lastVolumn;

    Quaternion rotation;
    float timeShoot;
    float timeScale;
    float timeCreate1;
    float timeCreate2;
    /// <summary>
    /// Starts at 3, which sets the first cactus spawn interval in updateLevel20 until its step
    /// switch changes it.
    /// </summary>
    float timeCreate3 = 3;
    Vector3 movementDirection;
    Vector3 shootDirection;
    AudioSource music;
    /// <summary>
    /// Static demo switch. Start loads the Demo object when it is set; Update skips the ship phases
    /// while it stays set, and skip clears it.
    /// </summary>
    public static bool isStartDemo;
    /// <summary>
    /// Progress flags for the tutorial stages. updateTutorial checks them in declaration order and
    /// only works on the first one still false.
    /// </summary>
    bool alreadyMove;
    bool alreadyShoot;
    bool alreadyHp;
    bool alreadyWeapon;
    bool alreadyMoney;
    bool alreadyChangeWp;
    bool alreadyItem1;
    bool alreadyItem2;
    bool alreadyItem3;
    /// <summary>
    /// Timer for the current tutorial stage. After the money stage it also holds a copy of myGun,
    /// so the weapon stage can notice a weapon change.
    /// </summary>
    float timeTut;
    /// <summary>
    /// Wave counter of the running level. initLevel resets it, and each level update increments it
    /// whenever timeCount runs out.
    /// </summary>
    int step;
    /// <summary>
    /// True while a ship sequence (landing or pickup) drives Update instead of normal play.
    /// </summary>
    public static bool startShip;
    /// <summary>
    /// Pool sizes for stars and item drops, computed in initLevel from level and difficulty. Some
    /// level init methods raise the shield and energy caps afterwards.
    /// </summary>
    public static int maxStarInLevel;
    public static int maxBombInLevel;
    public static int maxHealthInLevel;
    public static int maxShieldInLevel;
    public static int maxEnergyInLevel;
    /// <summary>
    /// Distance from the world origin at which the intro ship stops descending and starts its
    /// sideways sweep.
    /// </summary>
    int disPlanet;
    /// <summary>
    /// Sideways camera offset for the intro, picked at random in initShip. randomZ is filled there
    /// too but is not read in the code shown.
    /// </summary>
    float randomX;
    float randomZ;
    /// <summary>
    /// Chooses whether the intro ship sweeps toward its right (0) or its left (1).
    /// </summary>
    int turnPos;
    /// <summary>
    /// Where the intro ship started. The pickup ship restarts from this point when the level ends.
    /// </summary>
    static Vector3 lastShipPos;
    public Enemy boss;
    public Transform bossTransform;
    public Bullet bossBullet;
    /// <summary>
    /// Pivot that the sand levels turn step by step, casting one spawn ray per step, so spawns fan
    /// out around it.
    /// </summary>
    Transform startTransform;
    GameObject storm;
    /// <summary>
    /// Index of the next tutorial hint. Each stage shows its hint on the first frame where stepTut
    /// matches, then increments it so the hint is not repeated.
    /// </summary>
    int stepTut;
    GameObject fireStorm;
    float tTest;
    /// <summary>
    /// Timer for the timed ship phases: the orbit length, the landing hand-over and the pickup
    /// departure.
    /// </summary>
    float timeShip;
    /// <summary>
    /// Seconds of slow motion left. While it is positive, Update eases timeScale toward 0.1, and
    /// stopSlowMotion runs when it reaches zero.
    /// </summary>
    float timeSlow;
    public bool isPause;
    bool isStarMusic;
    /// <summary>
    /// timeShot is static and is not read or written in this file.
    /// </summary>
    public static float timeShot;
    float timeSound;
    /// <summary>
    /// Current ship speed. The ship's descent, sweep and approach all speed it up and slow it down;
    /// speedShip2 caps it during the sweep.
    /// </summary>
    float speedShip1;
    float speedShip2;
    /// <summary>
    /// Turn rate in degrees per second used to tip the ship upright during its final approach.
    /// </summary>
    float lastSpeed;
    /// <summary>
    /// Length in seconds of the sideways sweep. The ship speeds up until timeFly - 2 and switches
    /// phase after timeFly + 1.
    /// </summary>
    int timeFly;
    /// <summary>
    /// How fast the ship sinks toward the planet while it sweeps sideways.
    /// </summary>
    float speedDown;
    /// <summary>
    /// Level time after which the pickup ship may come, provided Mission reports the boss dead.
    /// Several level init methods raise it.
    /// </summary>
    float timeShipBack = 120;
    /// <summary>
    /// Level time at which waves stop and updateLevel waits for the map to be clear of enemies to
    /// finish the level.
    /// </summary>
    float maxTimeUpdate = 180;
    /// <summary>
    /// Mounted guns placed by levels 15 and 29. Each entry is added together with its ground marker
    /// in pos, but nearGun and nearGunPos search the two lists separately by distance.
    /// </summary>
    List<GameObject> guns = new List<GameObject>();
    List<Transform> pos = new List<Transform>();
    /// <summary>
    /// Index of the last boss hint shown, or -1 before any. setHintBoss only shows the hint whose
    /// index is one higher.
    /// </summary>
    public static int hintID = -1;
    /// <summary>
    /// Weapon the player currently holds. It picks the shot type and the turn speed, and the
    /// tutorial's weapon stage watches it for changes.
    /// </summary>
    public static int myGun = 0;

    void Start() {



        myGun = 0;
        // This local refers to the scene object named Level and hides the static level field for
        // the rest of Start.
        Transform level = GameObject.Find( "Level" ).transform;
        music = level.GetComponent<AudioSource>();
        // Mutes the music source when music is switched off in settings. Demo runs mute it below
        // regardless.
        if ( Setting.isMusicOff ) {
            music.enabled = false;
        }
        else {
            music.enabled = true;
        }
        // A demo run loads its overlay object, named Demo so that skip can find and destroy it,
        // and forces difficulty 1.
        if ( isStartDemo ) {
            GameObject g = Lib.loadGameObj( Lib.loadResource( "prefabs/Demo" ) );
            g.name = "Demo";
            music.enabled = false;
            difficult = 1;
        }
        appPath = Application.persistentDataPath;
        // Time.timeScale is global and survives a scene load, so any slow motion left from the
        // last level is cleared here.
        Time.timeScale = 1;
        // The results screen is created now but kept hidden; endGame activates it and fills it in.
        end = Lib.loadGameObj( LoadResources.endUI );
        end.name = "end";
        end.SetActive( false );
        canvas = GameObject.Find( "Game/Canvas" );
        // The saved auto-shoot choice counts only on the very first level at difficulty 0 or after
        // the auto purchase. Otherwise auto-shoot is forced off and -1 is saved in place of the
        // setting.
        if ( ( MainUI.currPage == 0 && MainUI.currLevel == 0 && Main.difficult == 0 ) || InApp.alreadyAuto ) {
            autoShoot = Rms.loadRMSInt( "auto" ) == 1;
            if ( autoShoot ) {
                canvas.transform.Find( "Auto" ).GetChild( 0 ).gameObject.SetActive( true );
            }
            else {
                canvas.transform.Find( "Auto" ).GetChild( 0 ).gameObject.SetActive( false );
            }
        }
        else {
            autoShoot = false;
            Rms.saveRMSInt( "auto", -1 );
            canvas.transform.Find( "Auto" ).GetChild( 0 ).gameObject.SetActive( false );
        }
        // The Auto toggle itself is shown only on map page 0 or after the purchase. setTutorial
        // hides it again.
        if ( MainUI.currPage == 0 || InApp.alreadyAuto ) {
            canvas.transform.Find( "Auto" ).gameObject.SetActive( true );
        }
        else {
            canvas.transform.Find( "Auto" ).gameObject.SetActive( false );
        }
        pool = new Pooling();
        this.UI = GameObject.Find( "Game/UI" );
        enemy = GameObject.Find( "Game/Enemy" ).transform;
        target = Lib.loadGameObj( LoadResources.mainPlayer );
        planet = level.Find( "Capsule/ground" ).transform;
        col = level.Find( "Capsule/collider" ).transform;
        bg = level.Find( "Capsule/bg" ).transform;

        // Fills the four mission slots after MainUI.setAllMissionByLevel has chosen the missions,
        // so the Mission canvas object needs at least four children.
        mission = canvas.transform.Find( "Mission" );
        MainUI.setAllMissionByLevel( Main.level );

        for ( int i = 0; i < 4; i++ ) {
            mission.GetChild( i ).GetComponent<Image>().sprite = Mission.getMissionByIndex( i ).getImg();
            Mission.getMissionByIndex( i ).setTransform( mission.GetChild( i ) );
        }

        item = canvas.transform.Find( "item" );
        joyStickMove = canvas.transform.Find( "Stick1" ).GetComponent<JoyStick>();
        joyStickShoot = canvas.transform.Find( "Stick2" ).GetComponent<JoyStick>();
        bool isDraw = false;
        // Above 2000 pixels of screen width, the two sticks and the item bar move 80 units toward
        // the screen's inner area and up. Example: a move stick anchored at (100, 100) ends at
        // (180, 180); the shoot stick moves left instead of right.
        if ( Screen.width > 2000 )
            isDraw = true;
        if ( isDraw ) {
            //j1
            Vector2 pos = joyStickMove.GetComponent<RectTransform>().anchoredPosition;
            pos.x += 80;
            pos.y += 80;
            joyStickMove.GetComponent<RectTransform>().anchoredPosition = pos;
            //j2
            Vector2 pos2 = joyStickShoot.GetComponent<RectTransform>().anchoredPosition;
            pos2.x -= 80;
            pos2.y += 80;
            joyStickShoot.GetComponent<RectTransform>().anchoredPosition = pos2;
            // try item

            Vector2 itemPos = item.GetComponent<RectTransform>().anchoredPosition;
            // try item
            itemPos.x -= 80;
            itemPos.y += 80;
            item.GetComponent<RectTransform>().anchoredPosition = itemPos;
        }
        // The dialog box starts at y 224 with its parent hidden; the first non-empty setHint shows
        // it.
        dialog = Lib.loadGameObj( LoadResources.diaglog ).GetComponentInChildren<TextMove>();
        RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2( rt.anchoredPosition.x, 224 );
        dialog.transform.parent.gameObject.SetActive( false );
        p = target.GetComponentInChildren<Player>();
        ship = Lib.loadGameObj( LoadResources.ship );

        // Sets up the ground layer that getNearLayer returns, so it has to come before the first
        // setGroundTransform call below.
        NormalWalker.setLayerMask();

        part = GameObject.Find( "part" );
        time = canvas.transform.Find( "Time" ).GetComponent<Text>();
        fpsText = this.UI.transform.Find( "FPS" ).GetComponent<Text>();

        // Turning vSync off lets targetFrameRate take effect; with vSync on, Unity ignores that
        // setting.
        QualitySettings.vSyncCount = 0;// VSyncが有効?
        if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
            Application.targetFrameRate = 55;
        }
        else {
            Application.targetFrameRate = 60;
        }
        moneyUI = canvas.transform.Find( "Money1" ).transform.GetChild( 0 ).gameObject;
        money = canvas.transform.Find( "Money1" );
        moneyText = moneyUI.transform.parent.GetComponentInChildren<Text>();
        bloodFlash = GameObject.Find( "Game/Damage" ).GetComponentInChildren<BloodFlash>();
        hp = canvas.transform.Find( "Hp" );
        arrow = canvas.transform.Find( "Arrow" );
        arrow.gameObject.SetActive( false );
        imgHp = GameObject.Find( "Game/Canvas/Hp/Hp" ).GetComponent<Image>();
        imgBossHp = GameObject.Find( "Game/Canvas/BossHp/Hp" ).GetComponent<Image>();
        imgBossHp.transform.parent.gameObject.SetActive( false );
        Transform listGun = GameObject.Find( "Game/Canvas/MainGun/ListGun" ).transform;
        weapon = canvas.transform.Find( "MainGun" );
        // Converts the saved gunUnlock into a count of open gun slots. Missing (-1) gives 1, 3
        // gives 2, and 4 or more gives one less (6 becomes 5). The tutorial passes 4, which
        // becomes 3, and demo or tutorial end at 3. Player.gunUnlock keeps the raw saved value.
        int gunUnlock = Rms.loadRMSInt( "gunUnlock" );
        Player.gunUnlock = gunUnlock;
        if ( gunUnlock == -1 )
            gunUnlock = 1;
        if ( isTutorial )
            gunUnlock = 4;

        if ( gunUnlock == 3 )
            gunUnlock = 2;
        if ( gunUnlock >= 4 )
            gunUnlock -= 1;
        if ( isStartDemo || isTutorial )
            gunUnlock = 3;
        // Child 1 of each gun slot is hidden for the first gunUnlock slots and shown on the rest.
        // Example: a count of 3 hides it on slots 0 to 2.
        for ( int i = 0; i < listGun.childCount; i++ ) {
            if ( i < gunUnlock ) {
                listGun.GetChild( i ).GetChild( 1 ).gameObject.SetActive( false );
            }
            else {
                listGun.GetChild( i ).GetChild( 1 ).gameObject.SetActive( true );
            }
        }
        Transform cloud = bg.Find( "cloud" );
        // Adds a Cloud component to any cloud child that lacks one, so each cloud in the
        // background gets one without duplicates.
        for ( int i = 0; i < cloud.childCount; i++ ) {
            if ( cloud.GetChild( i ).GetComponent<Cloud>() == null ) {
                cloud.GetChild( i ).gameObject.AddComponent<Cloud>();
            }
        }

        sound = GetComponent<DigitalRuby.SoundManagerNamespace.SoundMn>();
        GameObject _sounds = GameObject.Find( "Sound" );
        // The array is sized to the child count of Sound and filled in child order.
        sound.SoundAudioSources = new AudioSource[_sounds.transform.childCount];
        for ( int i = 0; i < _sounds.transform.childCount; i++ ) {
            sound.SoundAudioSources[i] = _sounds.transform.GetChild( i ).GetComponent<AudioSource>();
        }

        // The planet's Pos child is the spawn point. It is snapped to the ground first, so the
        // stored start position and up vector lie on the surface.
        Transform p_start = planet.Find( "Pos" );
        setGroundTransform( p_start.gameObject );
        playerStartPos = p_start.position;
        // Effect parented to the spawn point and kept hidden. Update turns on Pos/seeker when the
        // pickup ship is called.
        GameObject g1 = Lib.loadGameObj( LoadResources.seekerFlare );

        g1.name = "seeker";
        g1.transform.SetParent( p_start );
        g1.transform.localPosition = Vector3.zero;
        g1.transform.localEulerAngles = Vector3.zero;
        g1.SetActive( false );
        startPlayer = new GameObject().transform;
        startPlayer.position = playerStartPos;
        startPlayer.rotation = planet.Find( "Pos" ).rotation;
        playerStartUp = p_start.transform.up;

        // Puts the camera getCamDis units above and 1 unit behind the spawn point, looking at it
        // with the spawn's up as the camera's up.
        Vector3 desiredPosition = p_start.TransformPoint( 0, getCamDis(), -1 );
        this.transform.position = desiredPosition;
        Quaternion desiredRotation = Quaternion.LookRotation( playerStartPos - this.transform.position, playerStartUp );
        this.transform.rotation = desiredRotation;

        isPC = Application.platform == RuntimePlatform.WindowsEditor;
        // Outside the Windows editor, the first active object named Canvas is hidden.
        if ( !isPC && GameObject.Find( "Canvas" ) != null ) {
            GameObject.Find( "Canvas" ).SetActive( false );
        }

        setMoney( 0 );
        // Guns and items are initialised before item 3 is unlocked and before setItemUI reads the
        // counts. Outside the tutorial, item 3 is always unlocked.
        Gun.initGun();
        Item.initItem();
        if ( !isTutorial && Item.getItem( 3 ).getLock() ) {
            Item.getItem( 3 ).unlock();
        }
        setItemUI();
        // The tutorial HUD is set up only when this is not a demo run.
        if ( isTutorial && !isStartDemo )
            setTutorial();
        // Each slot of the item bar is shown only while its matching item is unlocked. Child i is
        // paired with Item.getItem(i), so the bar must not have more children than there are
        // items.
        for ( int i = 0; i < item.childCount; i++ ) {
            if ( Item.getItem( i ).getLock() ) {
                item.GetChild( i ).gameObject.SetActive( false );
            }
            else {
                item.GetChild( i ).gameObject.SetActive( true );
            }
        }
        // Reloads every boss hint flag; setHintBoss reads them on boss levels.
        for ( int i = 0; i < bossInfo.Length; i++ ) {
            bossInfo[i] = Rms.loadRMSInt( "bossInfo" + i );
        }
        // Clears slow motion and useTime left from the previous scene. The next line clears the
        // flag that lets updateLevel spawn the completion prefab only once.
        stopSlowMotion();
        mC = false;
    }
    /// <summary>
    /// Starts a fade-out in Update and saves the current volume, so startMusic can later fade back
    /// in up to it.
    /// </summary>
    public void stopMusic() {
        isStopMusic = true;
        lastVolumn = music.volume;
    }

    /// <summary>
    /// Sets up the tutorial HUD. Every HUD piece gets scale 0 and is hidden; updateTutorial later
    /// reactivates each one and grows it back with scaleToOne. The hint b0[0] appears only if
    /// isTutorial was already set before this call.
    /// </summary>
    public void setTutorial() {
        music.enabled = true;
        if ( isTutorial )
            setHint( AllText.b0[0] );
        isTutorial = true;
        joyStickMove.gameObject.transform.localScale = Vector3.zero;
        joyStickShoot.gameObject.transform.localScale = Vector3.zero;
        joyStickShoot.gameObject.SetActive( false );
        hp.transform.localScale = Vector3.zero;
        money.transform.localScale = Vector3.zero;
        weapon.transform.localScale = Vector3.zero;
        item.transform.localScale = Vector3.zero;
        hp.gameObject.SetActive( false );
        item.gameObject.SetActive( false );
        canvas.transform.Find( "Pause" ).gameObject.SetActive( false );
        canvas.transform.Find( "Auto" ).gameObject.SetActive( false );
        money.gameObject.SetActive( false );
        weapon.gameObject.SetActive( false );
        item.gameObject.SetActive( false );
        arrow.gameObject.SetActive( true );
        time.gameObject.SetActive( false );
        mission.gameObject.SetActive( false );
        // Gives the tutorial a fixed loadout on guns 0, 1 and 3 and fixed item counts. backToMain
        // clears these values when the tutorial ends.
        Gun.getGun( 0 ).setGun( 30 );
        Gun.getGun( 1 ).setGun( 23 );
        Gun.getGun( 3 ).setGun( 15 );

        // Only the bomb item starts stocked. The tutorial hands out heal and shield items later,
        // at the stage that teaches each one.
        Item.getItem( 0 ).setNum( 5 );
        Item.getItem( 1 ).setNum( 0 );
        Item.getItem( 2 ).setNum( 0 );
        Item.getItem( 3 ).setNum( 0 );
        Item.getItem( 2 ).setVlue( 10000000 );
        Item.getItem( 4 ).setItem( 20 );
        setItemUI();
    }
    /// <summary>
    /// In the tutorial, using a heal clears the heal slot's highlight and marks that stage done,
    /// which also lets waves start in updateLevel.
    /// </summary>
    private void healing() {
        Mission.useHp();
        if ( isTutorial ) {
            item.GetChild( 1 ).Find( "focus" ).gameObject.SetActive( false );
            alreadyItem2 = true;
        }
        p.healing();
    }

    /// <summary>
    /// In the tutorial, using a shield completes the shield stage of updateTutorial.
    /// </summary>
    private void shield() {
        Mission.useShield();
        if ( isTutorial ) {
            alreadyItem3 = true;
        }
        p.openShield();
    }

    /// <summary>
    /// Uses one item by slot index. Nothing happens if the player is missing or dead. An empty slot
    /// plays sound 50. A heal at full health or a shield while one is active returns before the
    /// count drops, so nothing is spent. Every item actually used costs one, refreshes its slot
    /// text and is reported to Mission.
    /// </summary>
    public void useItem( int id ) {
        if ( p == null || p.getHp() <= 0 ) {
            return;
        }
        // This local Item hides the field named item, which is the Transform of the item bar; the
        // UI update at the end reaches the bar through this.item.
        Item item = Item.getItem( id );
        if ( item.getNum() <= 0 ) {
            sound.PlaySound( 50 );
            return;
        }
        // The checks below use the item's own ID. Starting from an id of 0 to 3, exactly one
        // branch runs; an item with another ID only loses one from its count.
        if ( item.getID() == 1 ) {
            if ( p.getHp() < p.getMaxHp() ) {
                healing();
            }
            else {
                return;
            }
        }
        if ( item.getID() == 2 ) {
            if ( p.haveShield() ) {
                return;
            }
            shield();
        }
        // A bomb is taken from bullet pool 26, moves at speed 15, hits enemies as a single hit,
        // and goes back to the pool when it ends.
        if ( item.getID() == 0 ) {
            GameObject b = p.getPool().getBulletPool( 26 );
            b.GetComponent<Bullet>().setType( Bullet.BOMB_THROW_ME );
            b.GetComponent<Bullet>().setEnemySingleHit();
            b.GetComponent<Bullet>().setSpeed( 15 );
            b.GetComponent<Bullet>().setPool( true );
            b.transform.position = p.getTransform().position;
            b.transform.rotation = p.getTransform().rotation;
            // Turns the bomb so its forward points along the player's up, throwing it away from
            // the ground.
            b.transform.rotation = Quaternion.FromToRotation( b.transform.forward, p.getTransform().up ) * b.transform.rotation;
            sound.PlaySound( 13 );
            if ( isTutorial )
                getInstance().setAlreadyItem1();
            Mission.useLuudan();
            getInstance().setItemUI();
            p.crossFadeTo( 7 );
        }
        // The energy burst comes from pool 27 and lasts 6 seconds. Setting useTime while it runs
        // makes scale() return 1/timeScale and blocks canUseTimeRelease.
        if ( item.getID() == 3 ) {
            GameObject x = p.getPool().getBulletPool( 27 );
            x.GetComponent<Bullet>().setType( Bullet.ENERGY_EXPLODE );
            x.GetComponent<Bullet>().setLife( 6 );
            x.GetComponent<Bullet>().setPool( true );
            x.transform.position = p.getTransform().position;
            x.transform.rotation = p.getTransform().rotation;
            // Restores normal time at once, ending any time-release slowdown in progress.
            Time.timeScale = 1;
            useTime = true;
        }
        item.setNum( item.getNum() - 1 );
        this.item.GetChild( id ).GetComponentInChildren<Text>().text = item.getNum() + string.Empty;
        Mission.useItem();
    }

    /// <summary>
    /// While true, scale() returns 1/timeScale and canUseTimeRelease refuses. stopSlowMotion clears
    /// it, and useItem and the Alpha3 editor key set it.
    /// </summary>
    private static bool useTime = false;

    /// <summary>
    /// Writes each item's count into the matching slot of the item bar. Slot i uses Item.items[i],
    /// so the bar cannot have more children than the items array has entries.
    /// </summary>
    public void setItemUI() {
        for ( int i = 0; i < item.childCount; i++ ) {
            item.GetChild( i ).GetComponentInChildren<Text>().text = Item.items[i].getNum() + string.Empty;
        }
    }

    /// <summary>
    /// Adds one of an item unless it is already at its maximum. Example: with 2 of a max of 3, the
    /// count becomes 3, and the next call returns without change. Slots 0 to 3 also flash their
    /// highlight; a higher id only gets the count and the text refresh.
    /// </summary>
    public void receiveItem( int id ) {
        if ( Item.getItem( id ).getNum() >= Item.getItem( id ).getMaxNum() ) {
            return;
        }
        if ( id == 0 ) {
            item.GetChild( 0 ).Find( "focus" ).gameObject.SetActive( true );
            item.GetChild( 0 ).Find( "focus" ).GetComponent<FocusEff>().setEffect();
        }
        if ( id == 1 ) {
            item.GetChild( 1 ).Find( "focus" ).gameObject.SetActive( true );
            item.GetChild( 1 ).Find( "focus" ).GetComponent<FocusEff>().setEffect();
        }
        if ( id == 2 ) {
            item.GetChild( 2 ).Find( "focus" ).gameObject.SetActive( true );
            item.GetChild( 2 ).Find( "focus" ).GetComponent<FocusEff>().setEffect();
        }
        if ( id == 3 ) {
            item.GetChild( 3 ).Find( "focus" ).gameObject.SetActive( true );
            item.GetChild( 3 ).Find( "focus" ).GetComponent<FocusEff>().setEffect();
        }
        Item.getItem( id ).setNum( Item.getItem( id ).getNum() + 1 );
        setItemUI();
    }

    /// <summary>
    /// True when the player is within 3 units of any child of the web object. Update then cuts
    /// movement speed from 15 to 2.
    /// </summary>
    private bool nearWeb() {
        if ( web == null )
            return false;
        for ( int i = 0; i < web.childCount; i++ ) {
            if ( Vector3.Distance( p.transform.position, web.GetChild( i ).position ) < 3 ) {
                return true;
            }
        }
        return false;
    }

    public void setAlreadyItem1() {
        alreadyItem1 = true;
    }

    public bool getAlreadyWp() {
        return alreadyWeapon;
    }

    /// <summary>
    /// Always returns the planet layer; the object passed in does not change the mask.
    /// </summary>
    private static LayerMask getNearLayer( GameObject g ) {
        return NormalWalker.layerPlanet;
    }
    /// <summary>
    /// Casts a ray 20 units long starting 1 unit above the object along its own up, pointing down.
    /// On a hit it moves the object to the hit point, turns its up to the surface normal and lifts
    /// it 0.1 units. On a miss it leaves the object as it was and returns false; the cactus
    /// spawners use that to try other positions.
    /// </summary>
    public static bool setGroundTransform( GameObject g ) {
        Ray ray = new Ray( g.transform.position + g.transform.up, -g.transform.up );
        RaycastHit hit;
        if ( Physics.Raycast( ray, out hit, 20, getNearLayer( g ) ) ) {
            g.transform.position = hit.point;
            g.transform.rotation = Quaternion.FromToRotation( g.transform.up, hit.normal ) * g.transform.rotation;
            g.transform.position += g.transform.up * .1f;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ground probe that changes nothing: it returns the hit point at index 0 and the surface
    /// normal at index 1, or null when nothing lies within 10 units. The layer mask comes from
    /// NormalWalker.getNearLayerTwo for the given point.
    /// </summary>
    public static Vector3[] canSetGround( Vector3 pos, Vector3 up ) {
        Vector3[] res = null;
        Ray ray = new Ray( pos + up, -up );
        RaycastHit hit;
        if ( Physics.Raycast( ray, out hit, 10, NormalWalker.getNearLayerTwo( pos ) ) ) {
            res = new Vector3[2];
            res[0] = hit.point;
            res[1] = hit.normal;
        }
        return res;
    }



    /// <summary>
    /// Pools for level 9. initLevel15 calls this as well, so both levels share these setups.
    /// </summary>
    private void initLevel9() {
        pool.setEnemyPool( 3, 50, LoadResources.LightningBeams, 2 );
        pool.setEnemyPool( 0, 50, LoadResources.enemy[0], 0 );
        pool.setEffectPool( 1, 20, LoadResources.appears[2] );
        pool.setEffectPool( 0, 10, LoadResources.appears[1] );
        pool.setEffectPool( 8, 10, LoadResources.LightningStrike );
        pool.setEffectPool( 2, 10, LoadResources.appears[3] );
    }

    private void initLevel24() {

        pool.setEffectPool( 8, 10, LoadResources.LightningStrike );
        pool.setEffectPool( 2, 10, LoadResources.appears[3] );
        pool.setEnemyPool( 3, 20, LoadResources.LightningBeams, 2 );
        pool.setEnemyPool( 0, 50, LoadResources.enemy[0], 0 );
        pool.setEffectPool( 1, 20, LoadResources.appears[2] );
    }

    private void initLevel1() {

        pool.setEffectPool( 8, 10, LoadResources.LightningStrike );
        pool.setEffectPool( 2, 10, LoadResources.appears[3] );
        pool.setEnemyPool( 0, 50, LoadResources.enemy[0], 0 );
        pool.setEnemyPool( 3, 50, LoadResources.LightningBeams, 2 );
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        pool.setEffectPool( 0, 10, LoadResources.appears[1] );
    }

    /// <summary>
    /// Prepares the current level. It resets the timers, sizes the item pools, calls the level's
    /// init method, then starts the intro or places the camera. Example: level 3 at difficulty 2
    /// gives 700 stars (100 + 100 × 3 × 2), 4 bombs and 3 each of health, shields and energy.
    /// </summary>
    public void initLevel() {
        avFPS = 0;
        hintID = -1;
        timeShipBack = 120;
        maxTimeUpdate = 180;
        // The first wave comes 5 seconds into the level, because every level update counts
        // timeCount down from here.
        timeCount = 5;
        maxStarInLevel = 100 + 100 * level * Main.difficult;
        maxBombInLevel = 2 + difficult;
        maxHealthInLevel = 1 + difficult;
        maxShieldInLevel = 1 + difficult;
        maxEnergyInLevel = 1 + difficult;

        // The item pools are created before the level's init method runs, so they are sized with
        // these base caps.
        pool.setEffectPool( 15, maxBombInLevel, LoadResources.itemBomb );
        pool.setEffectPool( 16, maxHealthInLevel, LoadResources.itemHealth );
        pool.setEffectPool( 17, maxShieldInLevel, LoadResources.itemShield );
        pool.setEffectPool( 18, maxEnergyInLevel, LoadResources.itemEnergy );
        // Each case calls its level's init method; a level outside 0 to 29 gets only the item and
        // star pools.
        switch ( level ) {
            case 0:
                initLevel0();
                break;
            case 1:
                initLevel1();
                break;
            case 2:
                initLevel2();
                break;
            case 3:
                initLevel3();
                break;
            case 4:
                initLevel4();
                break;
            case 5:
                initLevel5();
                break;
            case 6:
                initLevel6();
                break;
            case 7:
                initLevel7();
                break;
            case 8:
                initLevel8();
                break;
            case 9:
                initLevel9();
                break;
            case 10:
                initLevel10();
                break;
            case 11:
                initLevel11();
                break;
            case 12:
                initLevel12();
                break;
            case 13:
                initLevel13();
                break;
            case 14:
                initLevel14();
                break;
            case 15:
                initLevel15();
                break;
            case 16:
                initLevel16();
                break;
            case 17:
                initLevel17();
                break;
            case 18:
                initLevel18();
                break;
            case 19:
                initLevel19();
                break;
            case 20:
                initLevel20();
                break;
            case 21:
                initLevel21();
                break;
            case 22:
                initLevel22();
                break;
            case 23:
                initLevel23();
                break;
            case 24:
                initLevel24();
                break;
            case 25:
                initLevel25();
                break;
            case 26:
                initLevel26();
                break;
            case 27:
                initLevel27();
                break;
            case 28:
                initLevel28();
                break;
            case 29:
                initLevel29();
                break;
        }
        // Clears the level clock and the wave counter after the level has been set up.
        totalTime = 0;
        step = 0;
        // With the intro, initShip hides the canvas and the player. Without it, play starts at
        // once with the camera behind the player and shipAction at -1.
        if ( isInitShip ) {
            initShip();
        }
        else {
            canvas.SetActive( true );
            startShip = false;
            isInitShip = false;
            shipAction = -1;
            Transform targetCam = p.transform;
            Vector3 desiredPosition = targetCam.TransformPoint( 0, getCamDis(), -1 );
            this.transform.position = desiredPosition;
            Quaternion desiredRotation = Quaternion.LookRotation( targetCam.position - this.transform.position, targetCam.up );
            this.transform.rotation = desiredRotation;
        }

        // The star pool is sized last, after the level's init method, using maxStarInLevel.
        pool.setEffectPool( 4, maxStarInLevel, LoadResources.star );

    }
    /// <summary>
    /// Coroutine that jumps to the end of the intro after 0.01 seconds. It puts the camera behind
    /// the player, shows the player and HUD, parks the ship and plays sound 65. A Demo object, if
    /// there is one, is destroyed and the demo flag cleared.
    /// </summary>
    public IEnumerator skip() {
        yield return new WaitForSeconds( 0.01f );
        Transform targetCam = p.transform;
        Vector3 desiredPosition = targetCam.TransformPoint( 0, getCamDis(), -1 );
        this.transform.position = desiredPosition;
        Quaternion desiredRotation = Quaternion.LookRotation( targetCam.position - this.transform.position, targetCam.up );
        this.transform.rotation = desiredRotation;
        p.transform.Find( "shadow" ).gameObject.SetActive( true );
        p.getTransform().gameObject.SetActive( true );
        canvas.SetActive( true );
        hideShip();
        sound.PlaySound( 65 );
        if ( GameObject.Find( "Demo" ) != null ) {
            Destroy( GameObject.Find( "Demo" ) );
            isStartDemo = false;
        }
    }
    /// <summary>
    /// Sets up the landing intro. It spawns the skip control, places the ship on the line from the
    /// world origin through the spawn point, and stores the sweep timings for the level. The
    /// shipAction branches of Update then run the flight frame by frame.
    /// </summary>
    void initShip() {
        GameObject g = Lib.loadGameObj( LoadResources.skip );
        g.name = "Skip";
        switch ( level ) {
            case 18:
                // The ship is placed at the spawn point's direction from the origin, scaled to the
                // given distance. Example: a spawn at (0, 20, 0) puts the ship at (0, 150, 0).
                ship.transform.position = Vector3.zero - ( Vector3.zero - playerStartPos ).normalized * 150;
                disPlanet = 55;
                speedShip1 = 35;
                speedShip2 = 40;
                timeFly = 6;
                speedDown = 3.5f;
                lastSpeed = 30;
                break;
            case 7:
            case 8:
            case 10:
            // Levels 3, 7, 8 and 10 start farther out, at 190, and sweep faster, up to speed 80.
            case 3:
                ship.transform.position = Vector3.zero - ( Vector3.zero - playerStartPos ).normalized * 190;
                disPlanet = 85;
                speedShip1 = 40;
                speedShip2 = 80;
                timeFly = 7;
                speedDown = 2f;
                lastSpeed = 15;
                break;
            default:
                ship.transform.position = Vector3.zero - ( Vector3.zero - playerStartPos ).normalized * 150;
                disPlanet = 85;
                speedShip1 = 30;
                speedShip2 = 55;
                timeFly = 8;
                speedDown = 3.5f;
                lastSpeed = 15;
                break;
        }

        // Turns the ship so its up points away from the world origin, with its underside toward
        // the planet.
        ship.transform.rotation = Quaternion.FromToRotation( ship.transform.up, ( ship.transform.position - Vector3.zero ) ) * ship.transform.rotation;
        shipAction = -1;
        startShip = true;
        lastShipPos = ship.transform.position;
        p.transform.Find( "shadow" ).gameObject.SetActive( false );
        p.getTransform().gameObject.SetActive( false );
        // These are Random.Range's integer forms, which exclude the maximum: randomX is -3 to 2,
        // randomZ is -1 or 0, and turnPos is 0 or 1.
        randomX = UnityEngine.Random.Range( -3, 3 );
        randomZ = UnityEngine.Random.Range( -1, 1 );
        turnPos = UnityEngine.Random.Range( 0, 2 );
        timeShip = 0;
        // The HUD stays hidden for the whole intro; the landing hand-over or skip shows it again.
        canvas.SetActive( false );
        // The camera starts 10 units above and 3 behind the ship in the ship's own axes, moved
        // sideways by randomX.
        Vector3 desiredPosition = ship.transform.TransformPoint( randomX, 10, -3 );
        this.transform.position = desiredPosition;
        Quaternion desiredRotation = Quaternion.LookRotation( ship.transform.position - this.transform.position, ship.transform.GetChild( 0 ).up );
        this.transform.rotation = desiredRotation;
    }
    /// <summary>
    /// Parks the ship at (10000, 10000, 10000) and ends the ship sequence. It also clears
    /// isInitShip, so a later initLevel in this run skips the intro.
    /// </summary>
    public void hideShip() {
        ship.transform.position = Vector3.one * 10000f;
        startShip = false;
        isInitShip = false;
        shipAction = -1;
    }

    private void initLevel16() {
        // A longer pickup delay of 180 seconds, with a large pool for enemy prefab 8.
        timeShipBack = 180;
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        pool.setEnemyPool( 15, 100, LoadResources.enemy[8], 10 );

    }

    /// <summary>
    /// Places one machine gun, scaled up 15 times, on each child of Portal2. The gun and its marker
    /// are both snapped to the ground, and both go into the lists that nearGun and nearGunPos
    /// search. The level's enemy pools come from initLevel9.
    /// </summary>
    private void initLevel15() {
        timeShipBack = 180;
        Transform pos = planet.Find( "Portal2" );
        for ( int i = 0; i < pos.childCount; i++ ) {
            GameObject g = Lib.loadGameObj( LoadResources.machineGun );
            g.transform.localScale *= 15;
            g.transform.position = pos.GetChild( i ).position;
            g.transform.rotation = pos.GetChild( i ).rotation;
            setGroundTransform( g );
            setGroundTransform( pos.GetChild( i ).gameObject );
            guns.Add( g );
            this.pos.Add( pos.GetChild( i ) );
        }
        initLevel9();
    }

    /// <summary>
    /// Boss level with Boss3. Its rock bullet is set up to go back to the pool, to hit more than
    /// once, and to take the boss's damage. The bullet's child is moved under the bullet at a fixed
    /// local offset.
    /// </summary>
    private void initLevel14() {
        pool.setEnemyPool( 12, 50, LoadResources.enemy[6], 7 );
        imgBossHp.transform.parent.gameObject.SetActive( true );
        pool.setEffectPool( 6, 20, LoadResources.crack2 );
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        boss = Lib.loadGameObj( Lib.loadResource( "prefabs/Monster/Boss3" ) ).GetComponent<Enemy>();
        boss.setType( Enemy.BOSS3 );
        bossTransform = boss.gameObject.transform;
        bossBullet = boss.child.GetComponentInChildren<Bullet>();
        bossBullet.setType( Bullet.ROCK_BOSS );

        bossBullet.setPool( true );
        bossBullet.setExplodeEff( 8 );
        bossBullet.enemySingleHit = false;
        bossBullet.gameObject.SetActive( false );
        bossBullet.child.SetParent( bossBullet.transform );
        bossBullet.child.localPosition = new Vector3( -0.16f, -0.09f, 2.53f );
        bossBullet.damage = boss.damage;
    }

    /// <summary>
    /// Hides one rock-fall object under each child of Pos, alongside the pools of enemies 6 and 7
    /// and their stone bullets.
    /// </summary>
    private void initLevel13() {
        timeShipBack = 180;
        pool.setEnemyPool( 13, 30, LoadResources.enemy[7], 8 );
        pool.setBulletPool( 16, 200, LoadResources.bulletStone, 6 );
        Transform pos = planet.Find( "Pos" );
        for ( int i = 0; i < pos.childCount; i++ ) {
            GameObject g = Lib.loadGameObj( LoadResources.rockFall );
            g.transform.position = pos.GetChild( i ).position;
            g.transform.rotation = pos.GetChild( i ).rotation;
            g.transform.SetParent( pos.GetChild( i ) );
            g.SetActive( false );
        }
        pool.setEnemyPool( 12, 50, LoadResources.enemy[6], 7 );
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
    }

    private void initLevel11() {
        pool.setEnemyPool( 12, 50, LoadResources.enemy[6], 7 );
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
    }

    /// <summary>
    /// Boss level with Boss2, finished later at 360 seconds. A plasma beam enemy from pool 18
    /// stands on every BoxCollider under EPos, snapped to the ground with its first child hidden.
    /// </summary>
    private void initLevel10() {
        maxTimeUpdate = 360;
        // Replaces the shared enemy material pair with two materials loaded from Resources. Levels
        // 7, 8, 26 and 27 reload their own pair too.
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load( "model/Monster/5/Materials/2", typeof( Material ) ) as Material;
        Enemy.material[1] = Resources.Load( "model/Monster/5/Materials/3", typeof( Material ) ) as Material;
        setHintBoss( 2, 0 );
        imgBossHp.transform.parent.gameObject.SetActive( true );

        boss = GameObject.Find( "Boss2" ).transform.GetComponentInChildren<Enemy>();
        boss.setType( Enemy.BOSS2 );
        boss.setExplodeEff( 9 );

        bossTransform = boss.gameObject.transform;
        pool.setBulletPool( 14, 50, LoadResources.frame, -1 );
        pool.setBulletPool( 15, 50, LoadResources.missle, 10 );
        pool.setBulletPool( 12, 50, LoadResources.lazer, 4 );
        pool.setEnemyPool( 10, 50, LoadResources.enemy[5], 0 );
        pool.setEnemyPool( 18, 50, LoadResources.enemy[10], -1 );
        pool.setBulletPool( 13, 50, LoadResources.bomb, 5 );

        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        BoxCollider[] col = planet.transform.Find( "EPos" ).GetComponentsInChildren<BoxCollider>();
        for ( int i = 0; i < col.Length; i++ ) {
            Transform target = col[i].transform;
            Vector3 poss = target.position;
            GameObject monster = pool.getEnemyPool( 18 );
            monster.transform.position = poss;
            monster.transform.rotation = target.rotation;
            setGroundTransform( monster );
            monster.GetComponent<Enemy>().child.GetChild( 0 ).gameObject.SetActive( false );
            monster.GetComponent<Enemy>().setType( Enemy.PLASMA_BEAM );
        }
    }
    private void initLevel8() {
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load( "model/Monster/5/Materials/2", typeof( Material ) ) as Material;
        Enemy.material[1] = Resources.Load( "model/Monster/5/Materials/3", typeof( Material ) ) as Material;
        pool.setEnemyPool( 10, 50, LoadResources.enemy[5], 0 );
        pool.setBulletPool( 13, 50, LoadResources.bomb, 5 );
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        pool.setEnemyPool( 9, 20, LoadResources.enemy[4], 5 );
    }

    /// <summary>
    /// Places eight mounted guns on the first eight children of Pos3, so Pos3 needs at least eight.
    /// The enemy pools come from initLevel28.
    /// </summary>
    private void initLevel29() {
        timeShipBack = 180;
        Transform pos = planet.Find( "Pos3" );
        for ( int i = 0; i < 8; i++ ) {
            GameObject g = Lib.loadGameObj( LoadResources.machineGun );
            g.transform.localScale *= 15;
            g.transform.position = pos.GetChild( i ).position;
            g.transform.rotation = pos.GetChild( i ).rotation;
            setGroundTransform( g );
            setGroundTransform( pos.GetChild( i ).gameObject );
            guns.Add( g );
            this.pos.Add( pos.GetChild( i ) );
        }
        initLevel28();
    }

    /// <summary>
    /// Same plasma beam placement on EPos colliders as level 10, without a boss.
    /// </summary>
    private void initLevel27() {
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load( "model/Monster/5/Materials/2", typeof( Material ) ) as Material;
        Enemy.material[1] = Resources.Load( "model/Monster/5/Materials/3", typeof( Material ) ) as Material;
        pool.setEnemyPool( 10, 50, LoadResources.enemy[5], 0 );
        pool.setBulletPool( 13, 50, LoadResources.bomb, 5 );
        pool.setEffectPool( 1, 20, LoadResources.appears[2] );
        pool.setEnemyPool( 18, 50, LoadResources.enemy[10], -1 );

        BoxCollider[] col = planet.transform.Find( "EPos" ).GetComponentsInChildren<BoxCollider>();
        for ( int i = 0; i < col.Length; i++ ) {
            Transform target = col[i].transform;
            Vector3 poss = target.position;
            GameObject monster = pool.getEnemyPool( 18 );
            monster.transform.position = poss;
            monster.transform.rotation = target.rotation;
            setGroundTransform( monster );
            monster.GetComponent<Enemy>().child.GetChild( 0 ).gameObject.SetActive( false );
            monster.GetComponent<Enemy>().setType( Enemy.PLASMA_BEAM );
        }
    }

    /// <summary>
    /// Raises the shield and energy pool caps after the item pools were already created in
    /// initLevel.
    /// </summary>
    private void initLevel26() {
        pool.setEnemyPool( 9, 30, LoadResources.enemy[4], 5 );
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load( "model/Monster/5/Materials/1", typeof( Material ) ) as Material;
        Enemy.material[1] = Resources.Load( "model/Monster/5/Materials/3", typeof( Material ) ) as Material;
        pool.setEffectPool( 1, 10, LoadResources.appears[4] );
        pool.setEnemyPool( 10, 30, LoadResources.enemy[5], 0 );
        pool.setBulletPool( 13, 30, LoadResources.bomb, 5 );
        maxShieldInLevel = 15 + difficult;
        maxEnergyInLevel = 10 + difficult;
    }

    private void initLevel7() {
        timeShipBack = 150;
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load( "model/Monster/5/Materials/1", typeof( Material ) ) as Material;
        Enemy.material[1] = Resources.Load( "model/Monster/5/Materials/3", typeof( Material ) ) as Material;
        pool.setEffectPool( 1, 10, LoadResources.appears[4] );
        pool.setEnemyPool( 10, 50, LoadResources.enemy[5], 0 );
        pool.setBulletPool( 13, 50, LoadResources.bomb, 5 );
        maxShieldInLevel = 10 + difficult;
        maxEnergyInLevel = 5 + difficult;
    }

    /// <summary>
    /// Boss level with Boss. The loop runs once: it clones enemy prefab 3 at the boss's pose,
    /// scaled up through its particles, hidden, and set as bossTransform in place of the boss
    /// itself.
    /// </summary>
    private void initLevel6() {
        maxTimeUpdate = 360;
        imgBossHp.transform.parent.gameObject.SetActive( true );
        pool.setEffectPool( 1, 10, LoadResources.appears[4] );
        pool.setEffectPool( 5, 10, LoadResources.crack );
        pool.setEnemyPool( 1, 50, LoadResources.enemy[1], 1 );
        pool.setBulletPool( 11, 100, LoadResources.bulletPlasma, 4 );
        boss = GameObject.Find( "Boss" ).GetComponent<Enemy>();
        boss.setType( Enemy.BOSS1 );

        for ( int i = 0; i < 1; i++ ) {
            GameObject b = Lib.loadGameObj( LoadResources.enemy[3] );
            Lib.ScaleParticleEmitter( b, 2 );
            b.transform.position = boss.transform.position;
            b.transform.rotation = boss.transform.rotation;
            b.transform.GetComponent<Enemy>().setType( Enemy.ROOT2 );
            b.SetActive( false );
            bossTransform = b.transform;
        }
    }
    /// <summary>
    /// Boss level with Boss0 under the Boss object, finished at 360 seconds.
    /// </summary>
    private void initLevel4() {
        imgBossHp.transform.parent.gameObject.SetActive( true );
        boss = GameObject.Find( "Boss" ).transform.GetComponentInChildren<Enemy>();
        boss.setType( Enemy.BOSS0 );
        bossTransform = boss.gameObject.transform;
        maxTimeUpdate = 360;
        pool.setEnemyPool( 0, 50, LoadResources.enemy[0], 0 );
        pool.setEnemyPool( 3, 50, LoadResources.LightningBeams, 2 );
        pool.setEffectPool( 1, 8, LoadResources.appears[2] );
    }

    /// <summary>
    /// Final sand boss level. With a pickup delay of 1000 seconds, the pickup waits on the time
    /// limit rather than the usual 120 to 180.
    /// </summary>
    private void initLevel25() {
        timeShipBack = 1000;
        pool.setEnemyPool( 19, 100, LoadResources.enemy[11], 12 );
        pool.setEnemyPool( 20, 50, LoadResources.enemy[12], 13 );
        pool.setEffectPool( 7, 100, LoadResources.cactusDrill );
        // A fresh pivot at the world origin. updateLevel25 casts its spawn rays inward from 50
        // units out along this pivot's forward.
        startTransform = new GameObject().transform;
        startTransform.name = "startTransform";

        pool.setEffectPool( 9, 10, LoadResources.dustBoss );
        imgBossHp.transform.parent.gameObject.SetActive( true );
        boss = GameObject.Find( "Boss" ).transform.GetComponentInChildren<Enemy>();
        boss.setType( Enemy.BOSS5 );
        bossTransform = boss.gameObject.transform;
        pool.setBulletPool( 22, 10, LoadResources.darkSmoke, -1 );
        pool.setEffectPool( 11, 10, LoadResources.rockDrill2 );
        pool.setEffectPool( 12, 10, LoadResources.ShatteredGround );
    }

    private void initLevel23() {
        timeShipBack = 180;
        startTransform = new GameObject().transform;
        pool.setEnemyPool( 20, 50, LoadResources.enemy[12], 13 );
        pool.setEnemyPool( 19, 100, LoadResources.enemy[11], 12 );
        pool.setEffectPool( 7, 50, LoadResources.cactusDrill );
        // The storm is loaded inactive; updateLevel23 turns it on after the first wave.
        storm = Lib.loadGameObj( Lib.loadResource( "prefabs/Storm" ) );
        storm.SetActive( false );
    }

    private void initLevel22() {
        timeShipBack = 180;
        pool.setEnemyPool( 19, 100, LoadResources.enemy[11], 12 );
        pool.setEffectPool( 7, 100, LoadResources.cactusDrill );
        startTransform = new GameObject().transform;
        startTransform.name = "startTransform";
        pool.setBulletPool( 21, 20, LoadResources.tornado, -1 );
    }

    private void initLevel21() {
        timeShipBack = 180;
        pool.setEnemyPool( 19, 50, LoadResources.enemy[11], 12 );
        pool.setEffectPool( 7, 50, LoadResources.cactusDrill );
        pool.setEnemyPool( 20, 50, LoadResources.enemy[12], 12 );
        pool.setBulletPool( 21, 20, LoadResources.tornado, -1 );
    }

    private void initLevel20() {
        timeShipBack = 180;
        pool.setEnemyPool( 19, 50, LoadResources.enemy[11], 12 );
        pool.setEffectPool( 7, 50, LoadResources.cactusDrill );
        startTransform = new GameObject().transform;
        storm = Lib.loadGameObj( Lib.loadResource( "prefabs/Storm" ) );
        storm.SetActive( false );
    }

    /// <summary>
    /// Spider boss level. It sets the boss type and delay and keeps the Web object, so nearWeb can
    /// slow the player.
    /// </summary>
    private void initLevel19() {
        Enemy l = GameObject.Find( "Boss" ).GetComponent<Enemy>();
        web = GameObject.Find( "Web" ).transform;
        l.setType( Enemy.BOSS4 );
        l.setTimeDelay( 6 );
        pool.setEnemyPool( 15, 150, LoadResources.enemy[8], 10 );
        pool.setEffectPool( 6, 4, LoadResources.crack2 );
        imgBossHp.transform.parent.gameObject.SetActive( true );
        pool.setEffectPool( 1, 6, LoadResources.appears[2] );
        pool.setEnemyPool( 15, 150, LoadResources.enemy[8], 10 );

    }

    private void initLevel18() {
        pool.setEffectPool( 1, 6, LoadResources.appears[2] );
        pool.setEnemyPool( 15, 100, LoadResources.enemy[8], 10 );
        pool.setEnemyPool( 16, 30, LoadResources.enemy[9], 11 );
        // Sets the 5-second interval between acid ball volleys in updateLevel18.
        timeCreate2 = 5;
    }

    /// <summary>
    /// Star collecting level, where the pickup time is so high it never comes by time. It places a
    /// plant at each PosPlant child and rings each plant with stars. The ring has 8 + 2 ×
    /// difficulty stars, 8 units out, each placed by a downward ray.
    /// </summary>
    private void initLevel17() {
        timeShipBack = 1000000;
        pool.setEffectPool( 4, 200, LoadResources.star );
        Transform p = planet.Find( "PosPlant" ).transform;
        pool.setEnemyPool( 2, p.childCount, LoadResources.enemy[2], 4 );
        for ( int i = 0; i < p.childCount; i++ ) {
            GameObject plant = pool.getEnemyParent( 2 ).GetChild( i ).gameObject;
            plant.SetActive( true );
            plant.transform.position = p.GetChild( i ).transform.position;
            plant.transform.localScale = p.GetChild( i ).localScale;
            plant.name = i + string.Empty;
            plant.transform.localEulerAngles = p.GetChild( i ).localEulerAngles;
            plant.GetComponent<Enemy>().setLastScale( plant.transform.localScale.x );
            plant.GetComponent<Enemy>().setType( Enemy.MONSTER3 );
            plant.GetComponent<Enemy>().child.gameObject.SetActive( true );
            setGroundTransform( p.gameObject );
            int numStar = 8 + difficult * 2;
            Transform target = new GameObject().transform;
            target.up = p.GetChild( i ).up;
            target.position = p.GetChild( i ).position;
            target.rotation = p.GetChild( i ).rotation;
            for ( int j = 0; j < numStar; j++ ) {
                if ( j > 0 )
                    target.RotateAround( target.position, target.up, 360 / numStar );
                // The turn per star is integer division: 8 stars give 45 degrees, 10 give 36 and
                // 12 give 30, all of which divide 360 exactly. The first star sits straight ahead.
                Vector3 pos = target.position + target.forward * 8 + target.up * 1;

                Ray ray = new Ray( pos, -target.up );
                RaycastHit hit;
                if ( Physics.Raycast( ray, out hit, 10, NormalWalker.getNearLayerTwo( pos ) ) ) {
                    GameObject obj = pool.getEffectPool( 4 );
                    obj.transform.localScale = Vector3.one * 2;
                    obj.transform.position = hit.point;
                    obj.transform.up = hit.normal;
                    // Ring stars skip their normal update, live 3000 seconds and give 2 money
                    // each, so they stay until picked up.
                    obj.GetComponent<ItemDrop>().notUpdate = true;
                    obj.GetComponent<ItemDrop>().setType( ItemDrop.STAR );
                    obj.GetComponent<ItemDrop>().initStar();
                    obj.GetComponent<ItemDrop>().setTimeLive( 3000 );
                    obj.GetComponent<ItemDrop>().setMoney( 2 );

                }

            }
            // The temporary pivot is destroyed after its ring has been placed.
            Destroy( target.gameObject );
        }
        pool.setBulletPool( 9, 200, LoadResources.bulletTree, 2 );
    }

    /// <summary>
    /// Places plants like level 17 and hides one root clone at each plant, parented under the
    /// planet's Hold object.
    /// </summary>
    private void initLevel5() {

        maxTimeUpdate = 240;
        timeShipBack = 180;
        Transform p = planet.Find( "PosPlant" ).transform;
        pool.setEnemyPool( 2, p.childCount, LoadResources.enemy[2], 4 );
        for ( int i = 0; i < p.childCount; i++ ) {
            GameObject plant = pool.getEnemyParent( 2 ).GetChild( i ).gameObject;
            plant.SetActive( true );
            plant.transform.position = p.GetChild( i ).transform.position;
            plant.transform.localScale = p.GetChild( i ).localScale;
            plant.name = i + string.Empty;
            plant.transform.localEulerAngles = p.GetChild( i ).localEulerAngles;
            plant.GetComponent<Enemy>().setLastScale( plant.transform.localScale.x );
            plant.GetComponent<Enemy>().setType( Enemy.MONSTER3 );
            plant.GetComponent<Enemy>().child.gameObject.SetActive( true );
            setGroundTransform( p.gameObject );
        }
        pool.setEffectPool( 1, 20, LoadResources.appears[4] );
        pool.setEnemyPool( 1, 50, LoadResources.enemy[1], 1 );
        pool.setBulletPool( 11, 100, LoadResources.bulletPlasma, 4 );
        pool.setBulletPool( 9, 200, LoadResources.bulletTree, 2 );
        Transform hold = planet.Find( "Hold" ).transform;
        for ( int i = 0; i < p.childCount; i++ ) {
            GameObject g = Lib.loadGameObj( LoadResources.enemy[3] );
            g.transform.position = p.GetChild( i ).transform.position;
            g.transform.rotation = p.GetChild( i ).transform.rotation;
            g.transform.localScale = Vector3.one;
            g.transform.GetComponent<Enemy>().setType( Enemy.ROOT );
            g.transform.SetParent( hold );
            g.transform.GetComponent<Enemy>().child.gameObject.SetActive( false );
            g.SetActive( false );
        }
    }

    private void initLevel3() {
        pool.setEnemyPool( 9, 50, LoadResources.enemy[4], 5 );

        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        // Level 3 raises the shield and energy caps after the pools have been sized.
        maxShieldInLevel = 10 + difficult;
        maxEnergyInLevel = 5 + difficult;
    }

    private void initLevel2() {
        pool.setEnemyPool( 1, 50, LoadResources.enemy[1], 1 );
        pool.setBulletPool( 11, 100, LoadResources.bulletPlasma, 4 );
        pool.setEffectPool( 1, 20, LoadResources.appears[4] );
    }

    /// <summary>
    /// The tutorial forces difficulty 1, finishes at 360 seconds and allows the pickup after 60.
    /// Every Portal child starts hidden; updateLevel0 turns one on each wave.
    /// </summary>
    private void initLevel0() {
        if ( isTutorial ) {
            difficult = 1;
            maxTimeUpdate = 360;
            timeShipBack = 60;
        }
        pool.setEffectPool( 8, 10, LoadResources.LightningStrike );
        pool.setEffectPool( 2, 20, LoadResources.appears[3] );
        pool.setEnemyPool( 0, 50, LoadResources.enemy[0], 0 );
        pool.setEnemyPool( 3, 50, LoadResources.LightningBeams, 2 );
        pool.setEffectPool( 1, 10, LoadResources.appears[2] );
        Transform loa = planet.Find( "Portal" );
        for ( int i = 0; i < loa.childCount; i++ ) {
            loa.GetChild( i ).gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Grows a HUD piece toward scale 1 at 5 units per second, so it goes from 0 to full size in
    /// 0.2 seconds. Any scale at or above 1 in x is set straight to one.
    /// </summary>
    void scaleToOne( Transform tr ) {
        if ( tr.localScale.x < 1 ) {
            tr.localScale = Vector3.MoveTowards( tr.localScale, Vector3.one, 5 * Time.deltaTime );
        }
        else {
            tr.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Tutorial stages in a fixed order: move, shoot, health bar, money, weapon switch, bomb, heal,
    /// shield, finish. Each frame works only on the first unfinished stage. A stage shows its hint
    /// and moves the arrow on the frame where stepTut matches, and ends when its own condition is
    /// met.
    /// </summary>
    void updateTutorial() {

        if ( !alreadyMove ) {
            scaleToOne( joyStickMove.transform );
            if ( stepTut == 0 ) {
                stepTut++;
                setHint( AllText.tut1[0], 100 );
                arrow.SetParent( joyStickMove.transform.Find( "ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localScale = Vector3.one;
            }
            // Child 3 of the stick shows while the stick is idle. Time counts only while the stick
            // is pushed and is not reset on release, so the stage ends after 2 seconds of pushing
            // in total.
            Vector2 dir = joyStickMove.getDirection();
            if ( dir != Vector2.zero ) {
                joyStickMove.transform.GetChild( 3 ).gameObject.SetActive( false );
                timeTut += Time.deltaTime;
                if ( timeTut > 2 ) {
                    timeTut = 0;
                    alreadyMove = true;
                    joyStickMove.transform.GetChild( 3 ).gameObject.SetActive( false );
                }
            }
            else {
                joyStickMove.transform.GetChild( 3 ).gameObject.SetActive( true );
            }
        }
        else if ( !alreadyShoot ) {
            // Same pattern for the shoot stick, needing 1.5 seconds of aiming. This stage also
            // reactivates the stick that setTutorial had turned off.
            scaleToOne( joyStickShoot.transform );
            if ( stepTut == 1 ) {
                stepTut++;
                setHint( AllText.tut1[1], 100 );
                joyStickShoot.gameObject.SetActive( true );
                arrow.SetParent( joyStickShoot.transform.Find( "ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localScale = Vector3.one;
                joyStickShoot.transform.GetChild( 3 ).gameObject.SetActive( true );
            }
            Vector2 dir = joyStickShoot.getDirection();
            if ( dir != Vector2.zero ) {
                joyStickShoot.transform.GetChild( 3 ).gameObject.SetActive( false );
                timeTut += Time.deltaTime;
                if ( timeTut > 1.5f ) {
                    timeTut = 0;
                    alreadyShoot = true;
                    joyStickShoot.transform.GetChild( 3 ).gameObject.SetActive( false );
                }
            }
            else {
                joyStickShoot.transform.GetChild( 3 ).gameObject.SetActive( true );
            }
        }
        else if ( !alreadyHp ) {
            // The health bar stage needs no input and ends on its own after 6 seconds.
            scaleToOne( hp );
            if ( stepTut == 2 ) {
                stepTut++;
                setHint( AllText.tut1[2] );
                hp.gameObject.SetActive( true );
                arrow.SetParent( hp.transform.Find( "ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localScale = Vector3.one;
                hp.transform.GetChild( 2 ).gameObject.SetActive( true );
            }
            timeTut += Time.deltaTime;
            if ( timeTut > 6 ) {
                timeTut = 0;
                alreadyHp = true;
                hp.transform.GetChild( 2 ).gameObject.SetActive( false );
            }
        }
        else if ( !alreadyMoney ) {
            // The money stage is timed the same way; its arrow is turned 180 degrees to point the
            // other way.
            scaleToOne( money );
            if ( stepTut == 3 ) {
                stepTut++;
                setHint( AllText.tut1[3] );
                money.gameObject.SetActive( true );
                arrow.SetParent( money.transform.Find( "ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localScale = Vector3.one;
                arrow.transform.localEulerAngles = new Vector3( 0, 0, 180 );
                money.transform.GetChild( 3 ).gameObject.SetActive( true );
            }
            timeTut += Time.deltaTime;
            if ( timeTut > 6 ) {
                timeTut = 0;
                alreadyMoney = true;
                // Ends the money stage by storing the current weapon in timeTut. Example: holding
                // weapon 0, switching to weapon 1 makes myGun 1, which differs from 0 and ends the
                // weapon stage.
                timeTut = myGun;
                money.transform.GetChild( 3 ).gameObject.SetActive( false );

            }
        }
        else if ( !alreadyWeapon ) {
            // Waits for any weapon change, then hides the three gun highlights and the extra
            // weapon child.
            scaleToOne( weapon );
            if ( stepTut == 4 ) {
                stepTut++;
                setHint( AllText.tut1[4], 10000 );
                weapon.gameObject.SetActive( true );
                arrow.SetParent( canvas.transform.Find( "IconGun/ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
                arrow.transform.localScale = Vector3.one;
                weapon.GetChild( 0 ).GetChild( 0 ).GetChild( 2 ).gameObject.SetActive( true );
                weapon.GetChild( 2 ).gameObject.SetActive( true );
            }
            if ( myGun != timeTut ) {
                alreadyWeapon = true;
                timeTut = 0;
                weapon.GetChild( 0 ).GetChild( 0 ).GetChild( 2 ).gameObject.SetActive( false );
                weapon.GetChild( 0 ).GetChild( 1 ).GetChild( 2 ).gameObject.SetActive( false );
                weapon.GetChild( 0 ).GetChild( 2 ).GetChild( 2 ).gameObject.SetActive( false );
                weapon.GetChild( 2 ).gameObject.SetActive( false );
            }
        }
        else if ( !alreadyItem1 ) {
            // The bomb stage ends only when useItem calls setAlreadyItem1.
            scaleToOne( item );
            if ( stepTut == 5 ) {
                item.gameObject.SetActive( true );
                stepTut++;
                setHint( AllText.tut1[5] );
                arrow.SetParent( item.GetChild( 0 ).Find( "ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
                arrow.transform.localScale = Vector3.one;
                item.GetChild( 0 ).Find( "focus" ).gameObject.SetActive( true );
                weapon.GetChild( 0 ).GetChild( 0 ).GetChild( 1 ).gameObject.SetActive( false );
            }
        }
        else if ( !alreadyItem2 ) {
            // The heal stage hands out 5 heals and ends when healing is used. Until then
            // updateLevel holds back all waves.
            if ( stepTut == 6 ) {
                stepTut++;
                setHint( AllText.tut1[6] );
                arrow.SetParent( item.GetChild( 1 ).Find( "ArrowPos" ) );
                arrow.transform.localPosition = Vector3.zero;
                arrow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
                arrow.transform.localScale = Vector3.one;
                item.GetChild( 1 ).Find( "focus" ).gameObject.SetActive( true );
                item.GetChild( 0 ).Find( "focus" ).gameObject.SetActive( false );
                Item.getItem( 1 ).setNum( 5 );
                setItemUI();
            }
        }
        else if ( !alreadyItem3 ) {
            // The shield stage waits until 60 seconds of level time. Before that, the hint and
            // arrow are hidden 6 seconds after the stage began.
            if ( stepTut == 7 ) {
                stepTut++;
                setHint( AllText.tut1[7], 10 );
                arrow.gameObject.SetActive( false );
                time.gameObject.SetActive( true );
            }
            if ( totalTime >= 60 ) {
                // At 60 seconds the player gets 5 shields, and every 2 seconds time drops to 0.05
                // until a shield is used.
                if ( stepTut == 8 ) {
                    stepTut++;
                    arrow.gameObject.SetActive( true );
                    setHint( AllText.tut1[8] );
                    arrow.SetParent( item.GetChild( 2 ).Find( "ArrowPos" ) );
                    arrow.transform.localPosition = Vector3.zero;
                    arrow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
                    arrow.transform.localScale = Vector3.one;
                    item.GetChild( 2 ).Find( "focus" ).gameObject.SetActive( true );
                    Item.getItem( 2 ).setNum( 5 );
                    setItemUI();
                    timeTut = 0;
                }
                timeTut += Time.deltaTime;
                if ( timeTut > 2 ) {
                    timeTut = 0;
                    Time.timeScale = 0.05f;
                }
            }
            else {
                timeTut += Time.deltaTime;
                if ( timeTut > 6 ) {
                    timeTut = 0;
                    setHint( string.Empty );
                    arrow.gameObject.SetActive( false );
                }
            }
        }
        else {
            // Restores normal time, shows the last hint and spawns the mission complete prefab
            // with its first child hidden.
            if ( stepTut == 9 ) {
                Time.timeScale = 1;
                stepTut++;
                arrow.gameObject.SetActive( false );
                setHint( AllText.tut1[9], 1000 );
                item.GetChild( 2 ).Find( "focus" ).gameObject.SetActive( false );
                GameObject g = Lib.loadGameObj( LoadResources.missionComplete );
                g.transform.GetChild( 0 ).gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Runs the level's waves each frame and checks for completion. In the tutorial the tutorial
    /// stages run only once the ship has landed or there was no intro, and waves stay held back
    /// until the heal stage is done.
    /// </summary>
    void updateLevel() {
        if ( isTutorial ) {
            if ( shipAction >= 2 || shipAction == -1 ) {
                updateTutorial();
                if ( !alreadyItem2 )
                    return;

            }
        }
        // At the time limit no more waves come. Once no enemy is left, the completion prefab
        // spawns once and Mission.killAllMonster is called on every later frame.
        if ( totalTime >= maxTimeUpdate ) {
            //complete
            if ( !pool.haveEnemyOnMap() ) {
                // The flag keeps the completion prefab to a single spawn; Start clears it again.
                if ( !mC ) {
                    mC = true;
                    GameObject g = Lib.loadGameObj( LoadResources.missionComplete );
                }
                Mission.killAllMonster();
            }
            return;
        }
        // Plays sound 66 once, 5 seconds into the level.
        if ( totalTime >= 5 && !enemySpotSound ) {
            enemySpotSound = true;
            Main.sound.PlaySound( 66 );
        }
        // totalTime advances only inside the level update methods, so the time checks above depend
        // on the chosen case running.
        switch ( level ) {
            case 0:
                updateLevel0();
                break;
            case 1:
                updateLevel1();
                break;
            case 2:
                updateLevel2();
                break;
            case 3:
                updateLevel3();
                break;
            case 4:
                updateLevel4();
                break;
            case 5:
                updateLevel5();
                break;
            case 6:
                updateLevel6();
                break;
            case 7:
                updateLevel7();
                break;
            case 8:
                updateLevel8();
                break;
            case 9:
                updateLevel9();
                break;
            case 10:
                updateLevel10();
                break;
            case 11:
                updateLevel11();
                break;
            case 12:
                updateLevel12();
                break;
            case 13:
                updateLevel13();
                break;
            case 14:
                updateLevel14();
                break;
            case 15:
                updateLevel15();
                break;
            case 16:
                updateLevel16();
                break;
            case 17:
                updateLevel17();
                break;
            case 18:
                updateLevel18();
                break;
            case 19:
                updateLevel19();
                break;
            case 20:
                updateLevel20();
                break;
            case 21:
                updateLevel21();
                break;
            case 22:
                updateLevel22();
                break;
            case 23:
                updateLevel23();
                break;
            case 24:
                updateLevel24();
                break;
            case 25:
                updateLevel25();
                break;
            case 26:
                updateLevel26();
                break;
            case 27:
                updateLevel27();
                break;
            case 28:
                updateLevel28();
                break;
            case 29:
                updateLevel29();
                break;
        }

        // Runs after the level update, so this formatted clock replaces whatever text the level
        // wrote this frame. Example: 12.34 seconds rounds up to 12.4, and the int cast passes 12
        // to Lib.getTime.
        float t1 = Mathf.Ceil( totalTime * 10.0f ) / 10.0f;
        time.text = Lib.getTime( (int)( t1 ) );
    }

    private void initLevel28() {
        pool.setEnemyPool( 12, 50, LoadResources.enemy[6], 7 );
        pool.setEffectPool( 1, 20, LoadResources.appears[2] );
    }

    /// <summary>
    /// Places eight enemies of type 7 on the first eight Portal children. updateLevel12 wakes them
    /// one by one through the pool's enemy parent 13.
    /// </summary>
    private void initLevel12() {
        timeShipBack = 180;
        pool.setEnemyPool( 12, 50, LoadResources.enemy[6], 7 );
        pool.setEnemyPool( 13, 20, LoadResources.enemy[7], 8 );
        pool.setEffectPool( 1, 20, LoadResources.appears[2] );
        pool.setBulletPool( 16, 200, LoadResources.bulletStone, 7 );
        Transform pos = planet.Find( "Portal" );
        for ( int i = 0; i < 8; i++ ) {
            GameObject g = pool.getEnemyPool( 13 );
            g.transform.position = pos.GetChild( i ).transform.position;
            g.transform.rotation = pos.GetChild( i ).transform.rotation;
            g.GetComponent<Enemy>().setType( Enemy.MONSTER6 );
            g.GetComponent<Enemy>().child.name = "TEST";
        }

    }
    /// <summary>
    /// Seconds left until the next wave. initLevel sets 5, and each wave resets it, usually to 10,
    /// 12 or 15.
    /// </summary>
    float timeCount = 5;

    private int nEnemy = 100;
    /// <summary>
    /// No waves here. After the first 5 seconds, Mission.getAllStar is reported on every frame
    /// where the pool has no star left on the map.
    /// </summary>
    void updateLevel17() {
        if ( totalTime > 5 ) {
            if ( !pool.haveStarOnMap() ) {
                Mission.getAllStar();
            }
        }

        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
    }

    /// <summary>
    /// Waves come from the Pos0 and Pos1 markers. Each use turns a marker 90 degrees, so its portal
    /// direction repeats every four waves. The pairs of cases spawn from one marker, then both,
    /// then both twice, then three times.
    /// </summary>
    void updateLevel18() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        int randomType = 5 + difficult;

        if ( timeCount < 0 ) {
            switch ( step ) {
                case 0:
                case 1:
                    timeCount = 10;
                    Transform p1 = planet.Find( "Pos1" );
                    p1.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, false );
                    break;
                case 2:
                case 3:
                    timeCount = 10;
                    p1 = planet.Find( "Pos0" );
                    p1.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, false );
                    Transform p2 = planet.Find( "Pos1" );
                    p2.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p2, 4, 15, 1, randomType, true );
                    break;

                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    for ( int i = 0; i < 2; i++ ) {
                        p1 = planet.Find( "Pos0" );
                        p1.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, true );
                        p2 = planet.Find( "Pos1" );
                        p2.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p2, 4, 15, 1, randomType, true );
                    }
                    timeCount = 10;
                    break;
                case 13:
                case 14:
                case 15:
                    for ( int i = 0; i < 3; i++ ) {
                        p1 = planet.Find( "Pos0" );
                        p1.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, true );
                        p2 = planet.Find( "Pos1" );
                        p2.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p2, 4, 15, 1, randomType, true );
                    }
                    break;
            }
            step++;
        }
        // Every timeCreate2 seconds, 5 from initLevel18, four acid balls leave Pos2 in four
        // directions 90 degrees apart. After step 6 four more leave Pos3.
        timeCreate1 += Time.deltaTime;
        if ( timeCreate1 > timeCreate2 ) {
            timeCreate1 = 0;
            Transform pi = planet.Find( "Pos2" );
            for ( int i = 0; i < 4; i++ ) {
                pi.Rotate( 0, 90, 0 );
                GameObject p = pool.getEnemyPool( 16 );
                p.transform.position = pi.position;
                p.transform.rotation = pi.rotation;
                p.GetComponent<Enemy>().setType( Enemy.ACID_BALL );
                p.GetComponent<Enemy>().setSpeed( 10 );
                p.GetComponent<Enemy>().setTimeDelay( 2 );
                p.GetComponent<Enemy>().setTimeLive( 10 );
            }
            if ( step > 6 ) {
                pi = planet.Find( "Pos3" );
                for ( int i = 0; i < 4; i++ ) {
                    pi.Rotate( 0, 90, 0 );
                    GameObject p = pool.getEnemyPool( 16 );
                    p.transform.position = pi.position;
                    p.transform.rotation = pi.rotation;
                    p.GetComponent<Enemy>().setType( Enemy.ACID_BALL );
                    p.GetComponent<Enemy>().setSpeed( 10 );
                    p.GetComponent<Enemy>().setTimeDelay( 2 );
                    p.GetComponent<Enemy>().setTimeLive( 10 );
                }
            }
        }

    }

    /// <summary>
    /// Same wave pattern as level 18, but with the Pos1 and Pos2 markers and no acid balls.
    /// </summary>
    void updateLevel16() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        {
            int randomType = 5 + difficult;
            if ( timeCount < 0 ) {
                switch ( step ) {
                    case 0:
                    case 1:
                        timeCount = 10;
                        Transform p1 = planet.Find( "Pos1" );
                        p1.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, false );
                        break;
                    case 2:
                    case 3:
                        timeCount = 10;
                        p1 = planet.Find( "Pos1" );
                        p1.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, false );
                        Transform p2 = planet.Find( "Pos2" );
                        p2.Rotate( 0, 90, 0 );
                        RandomCreate.createMonterPortal( p2, 4, 15, 1, randomType, true );
                        break;

                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                        for ( int i = 0; i < 2; i++ ) {
                            p1 = planet.Find( "Pos1" );
                            p1.Rotate( 0, 90, 0 );
                            RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, true );
                            p2 = planet.Find( "Pos2" );
                            p2.Rotate( 0, 90, 0 );
                            RandomCreate.createMonterPortal( p2, 4, 15, 1, randomType, true );
                        }
                        timeCount = 10;
                        break;
                    case 13:
                    case 14:
                    case 15:
                        for ( int i = 0; i < 3; i++ ) {
                            p1 = planet.Find( "Pos1" );
                            p1.Rotate( 0, 90, 0 );
                            RandomCreate.createMonterPortal( p1, 4, 15, 1, randomType, true );
                            p2 = planet.Find( "Pos2" );
                            p2.Rotate( 0, 90, 0 );
                            RandomCreate.createMonterPortal( p2, 4, 15, 1, randomType, true );
                        }
                        break;
                }
                step++;
            }
        }
    }

    /// <summary>
    /// Difficulty picks the values passed to createMonterPortalScale; waves come every 12 seconds
    /// from all Portal children. Example, difficulty 2: t is 10, so case 2 passes s + 1 = 2 and t -
    /// 2 = 8.
    /// </summary>
    void updateLevel15() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        float s = 1;
        int t = 7;
        int r = 5;
        int u = 10;
        int v = 4;
        if ( difficult == 1 ) {
            t = 8;
            r = 4;
            u = 10;
            v = 6;
        }
        if ( difficult == 2 ) {
            t = 10;
            s = 1;
            r = 3;
            u = 9;
            v = 8;
        }
        if ( timeCount < 0 ) {
            Transform pos1 = planet.Find( "Portal" );


            switch ( step ) {
                // The first wave also turns on every Portal child.
                case 0:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        pos1.GetChild( i ).gameObject.SetActive( true );
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s, t, false, 1f );
                    }
                    break;

                case 1:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s, t, false, 0.7f );
                    }
                    break;
                case 2:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s + 1, t - 2, false, 1.5f );
                    }
                    break;
                case 3:
                case 4:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, 1, t, false, 0.7f );
                    }
                    break;

                case 5:
                case 6:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s, t, false, 1.5f );
                    }
                    break;
                case 7:
                case 8:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s, t, false, 1f );

                    }
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s, t - 2, false, 0.7f );
                    }
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, 1, t * 2, false, 0.7f );
                    }
                    break;

                case 17:
                case 18:
                case 19:
                case 20:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, s, t * 2, false, 1.5f );
                    }
                    break;
            }
            timeCount = 12;
            step++;
        }
        // From step 8 on, a circle of enemies is added every u seconds. Example: difficulty 1
        // gives a circle of 6 every 10 seconds.
        if ( step >= 8 ) {
            timeCreate2 += Time.deltaTime;
            if ( timeCreate2 > u ) {
                RandomCreate.createCircleMonster( 0, v );
                timeCreate2 = 0;
            }
        }

    }

    /// <summary>
    /// Every 10 seconds, 5 + difficulty children of Pos each open a portal. The last flag is false
    /// on every third wave (steps 0, 3, 6 and so on) and true otherwise.
    /// </summary>
    void updateLevel14() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {
            Transform p1 = planet.Find( "Pos" );
            int eachTime = 3;
            int numEnemy = 2;
            if ( difficult == 1 ) {
                eachTime = 3;
                numEnemy = 3;
            }
            if ( difficult == 2 ) {
                eachTime = 3;
                numEnemy = 3;
            }
            for ( int i = 0; i < 5 + difficult; i++ ) {
                RandomCreate.createMonterPortal( p1.GetChild( i ), 2, 12, eachTime, numEnemy, ( step % 3 == 0 ) ? false : true );
            }

            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Portal waves as in level 14 from Portal children. After the second wave, every 20 seconds a
    /// ring of enemies appears 12 units around the player. Example: difficulty 1 makes 3 per ring
    /// at 120 degrees apart, and 5 from step 10 on.
    /// </summary>
    void updateLevel13() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {
            Transform p1 = planet.Find( "Portal" );
            int eachTime = 3;
            int numEnemy = 2;
            if ( difficult == 1 ) {
                eachTime = 3;
                numEnemy = 2;
            }
            if ( difficult == 2 ) {
                eachTime = 3;
                numEnemy = 3;
            }
            for ( int i = 0; i < 5 + difficult; i++ ) {
                RandomCreate.createMonterPortal( p1.GetChild( i ), 2, 12, eachTime, numEnemy, true );
            }

            timeCount = 10;
            step++;
        }
        timeCreate1 += Time.deltaTime;
        if ( timeCreate1 > 20 && step > 1 ) {

            timeCreate1 = 0;
            Transform target = new GameObject().transform;
            target.up = p.getTransform().up;
            target.position = p.getTransform().position;
            int num = 2 + difficult;
            if ( step >= 10 )
                num = num + 2;
            for ( int i = 0; i < num; i++ ) {
                if ( i > 0 ) {

                    target.RotateAround( target.position, target.up, 360 / num );
                }
                else {
                    target.RotateAround( target.position, target.up, 0 );
                }
                // Each probe starts 12 units along the turned pivot's forward and 1 unit up, then
                // casts down 10 units to find the ground.
                Vector3 pos = target.position + target.forward * 12 + target.up * 1;
                Ray ray = new Ray( pos, -target.up );
                RaycastHit hit;
                if ( Physics.Raycast( ray, out hit, 10, NormalWalker.getNearLayerTwo( pos ) ) ) {
                    Transform target1 = new GameObject().transform;
                    Vector3 normal = hit.normal;
                    target1.transform.position = hit.point;
                    // Faces the spawn point toward the player and tips its up to the surface
                    // normal; doing both twice lets the result settle on curved ground.
                    target1.transform.rotation = Quaternion.FromToRotation( target1.transform.forward, target.position - target1.transform.position ) * target1.transform.rotation;
                    target1.transform.rotation = Quaternion.FromToRotation( target1.transform.up, normal ) * target1.transform.rotation;
                    target1.transform.rotation = Quaternion.FromToRotation( target1.transform.forward, target.position - target1.transform.position ) * target1.transform.rotation;
                    target1.transform.rotation = Quaternion.FromToRotation( target1.transform.up, normal ) * target1.transform.rotation;

                    target1.name = "name " + i;
                    setGroundTransform( target1.gameObject );
                    // The coroutine is given the position and rotation as values, so destroying
                    // the temporary transform straight after does not affect the spawn.
                    getInstance().StartCoroutine( RandomCreate.createMonster( 13, 0.5f, target1.transform.position, target1.transform.rotation ) );
                    Destroy( target1.gameObject );
                }
            }
            sound.PlaySound( 28 );
            Destroy( target.gameObject );
        }

    }




    /// <summary>
    /// Six Pos2 portals every 10 seconds, with the flag true only for portals 0 and 3. Difficulty
    /// changes only the group size, from 4 to 6.
    /// </summary>
    void updateLevel29() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {

            Transform p1 = planet.Find( "Pos2" );
            int eachTime = 2;
            int numEnemy = 4;
            if ( difficult == 1 ) {
                eachTime = 2;
                numEnemy = 5;
            }
            if ( difficult == 2 ) {
                eachTime = 2;
                numEnemy = 6;
            }
            for ( int i = 0; i < 6; i++ ) {
                RandomCreate.createMonterPortal( p1.GetChild( i ), 2, 12, eachTime, numEnemy, i % 3 == 0 );
            }

            timeCount = 10;
            step++;
        }
    }

    /// <summary>
    /// Eight Portal children open every 10 seconds; difficulty raises the group size from 2 to 4.
    /// </summary>
    void updateLevel28() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {
            Transform p1 = planet.Find( "Portal" );
            int eachTime = 3;
            int numEnemy = 2;
            if ( difficult == 1 ) {
                eachTime = 3;
                numEnemy = 3;
            }
            if ( difficult == 2 ) {
                eachTime = 3;
                numEnemy = 4;
            }
            for ( int i = 0; i < 8; i++ ) {
                RandomCreate.createMonterPortal( p1.GetChild( i ), 2, 12, eachTime, numEnemy, true );
            }

            timeCount = 10;
            step++;
        }
    }



    /// <summary>
    /// For steps 0 to 7 the wave wakes the pooled enemy with the step's index. During the first
    /// five steps the seven other portals also open. After step 5, every 15 seconds the first 6 +
    /// difficulty pooled enemies are checked: living ones are woken, and for dead ones the matching
    /// portal opens.
    /// </summary>
    void updateLevel12() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        int eachGroup = 2;
        int numEnemy = 3;
        if ( difficult == 1 ) {
            numEnemy = 3;
            eachGroup = 3;
        }
        if ( difficult == 2 ) {
            numEnemy = 3;
            eachGroup = 4;
        }
        if ( timeCount < 0 ) {
            Transform pos1 = planet.Find( "Portal" );
            switch ( step ) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    // The pooled enemies' child order matches the Portal children chosen in
                    // initLevel12; the pool for enemy 13 is created with 20 entries.
                    pool.getEnemyParent( 13 ).GetChild( step ).GetComponent<Enemy>().setAction( 1 );
                    if ( step < 5 ) {

                        for ( int i = 0; i < 8; i++ ) {
                            if ( i != step ) {
                                RandomCreate.createMonterPortal( pos1.GetChild( i ), 2, 12, numEnemy, eachGroup, true );
                            }
                        }
                    }
                    break;
            }
            timeCount = 15;
            step++;
        }
        if ( step > 5 ) {
            timeCreate2 += Time.deltaTime;
            if ( timeCreate2 > 15 ) {
                timeCreate2 = 0;
                Transform target = planet.Find( "Portal" );
                for ( int i = 0; i < 6 + difficult; i++ ) {
                    Transform parent = pool.getEnemyParent( 13 );
                    Enemy e = parent.GetChild( i ).GetComponent<Enemy>();
                    if ( e.gameObject.activeSelf && e.getHp() > 0 ) {
                        parent.GetChild( i ).GetComponent<Enemy>().setAction( 1 );

                    }
                    else {
                        RandomCreate.createMonterPortal( target.GetChild( i ), 2, 12, numEnemy, eachGroup, true );
                    }
                }
            }
        }
    }
    /// <summary>
    /// Every 10 seconds, 6 + difficulty Pos children open portals, with the flag true for even
    /// indices.
    /// </summary>
    void updateLevel11() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {
            Transform p1 = planet.Find( "Pos" );
            int eachTime = 2;
            int numEnemy = 2;
            if ( difficult == 1 ) {
                eachTime = 2;
                numEnemy = 3;
            }
            if ( difficult == 2 ) {
                eachTime = 2;
                numEnemy = 4;
            }
            for ( int i = 0; i < 6 + difficult; i++ ) {
                RandomCreate.createMonterPortal( p1.GetChild( i ), 2, 12, eachTime, numEnemy, i % 2 == 0 );
            }

            timeCount = 10;
            step++;
        }
    }

    /// <summary>
    /// Spawns come only on steps 3, 7, 11, 14, 15 and every step after 15, from the first two EPos
    /// children. Steps 11 and 15 use half the round with integer division; example, difficulty 2
    /// gives 15 / 2 = 7.
    /// </summary>
    void updateLevel10() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        int round = 10;
        float eachTime = 3;
        if ( difficult == 1 ) {
            round = 12;
            eachTime = 3;
        }
        if ( difficult == 2 ) {
            round = 15;
            eachTime = 2;
        }
        if ( timeCount < 0 ) {
            Transform p1 = planet.Find( "EPos" );
            switch ( step ) {
                case 3:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( p1.GetChild( i ), 4, 10, eachTime, round, false );
                    }
                    break;
                case 7:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( p1.GetChild( i ), 4, 10, eachTime, round, false );
                    }
                    break;
                case 11:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( p1.GetChild( i ), 4, 10, eachTime, round / 2, true );
                    }
                    break;

                case 14:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( p1.GetChild( i ), 4, 10, eachTime, round, false );
                    }
                    break;
                case 15:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( p1.GetChild( i ), 4, 10, eachTime, round / 2, true );
                    }
                    break;
                default:
                    if ( step > 15 ) {
                        for ( int i = 0; i < 2; i++ ) {

                            RandomCreate.createMonterPortal( p1.GetChild( i ), 4, 10, eachTime, round, false );
                        }
                    }
                    break;
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Stops for good once step reaches 21, clock included. Every 10 seconds, each grandchild under
    /// the first two children of Pos2 opens a portal. Steps 1 to 12 also send a plasma beam from
    /// child 0 on even steps and child 1 on odd ones.
    /// </summary>
    void updateLevel27() {
        if ( step == 21 )
            return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        int numEnemy = 2;
        int eachTime = 4;
        if ( difficult == 1 ) {
            numEnemy = 3;
            eachTime = 4;
        }
        if ( difficult == 2 ) {
            numEnemy = 4;
            eachTime = 3;
        }
        if ( timeCount < 0 ) {
            Transform p1 = planet.Find( "Pos2" );
            for ( int i = 0; i < 2; i++ ) {
                for ( int j = 0; j < p1.GetChild( i ).childCount; j++ ) {
                    RandomCreate.createMonterPortal( p1.GetChild( i ).GetChild( j ), 4, 10, eachTime, numEnemy, false );
                }
            }
            if ( step >= 1 && step <= 12 ) {

                Vector3 pos = p1.GetChild( step % 2 == 0 ? 0 : 1 ).position;

                GameObject monster = pool.getEnemyPool( 18 );
                Transform target = p1.GetChild( step % 2 == 0 ? 0 : 1 );
                monster.transform.position = pos;
                monster.transform.rotation = target.transform.rotation;
                // The beam is first faced along the direction from the camera to the player, then
                // tipped so its up matches the marker. It lives without a time limit and moves at
                // 10 + 2 × difficulty.
                monster.transform.rotation = Quaternion.FromToRotation( monster.transform.forward, p.transform.position - this.transform.position ) * monster.transform.rotation;
                monster.transform.rotation = Quaternion.FromToRotation( monster.transform.up, target.transform.up ) * monster.transform.rotation;
                setGroundTransform( monster );
                monster.GetComponent<Enemy>().setType( Enemy.PLASMA_BEAM );
                monster.GetComponent<Enemy>().setTimeLive( -1 );
                monster.GetComponent<Enemy>().setSpeed( 10 + difficult * 2 );
            }

            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// The on-screen clock shows the countdown to the next wave instead of elapsed time. Each wave
    /// opens two portals at every Portal child, one each for enemy types 9 and 10.
    /// </summary>
    void updateLevel26() {
        timeCount -= Time.deltaTime;
        int ttime = (int)timeCount;
        time.text = ttime + string.Empty;

        totalTime += Time.deltaTime;
        int numEnemy = 1;
        int eachTime = 4;
        if ( difficult == 1 ) {
            eachTime = 4;
            numEnemy = 2;
        }
        if ( difficult == 2 ) {
            eachTime = 3;
            numEnemy = 3;
        }
        if ( timeCount < 0 ) {

            Transform pos1 = planet.Find( "Portal" );

            for ( int i = 0; i < pos1.childCount; i++ ) {
                RandomCreate.createMonterPortal( pos1.GetChild( i ), 4, 9, eachTime, numEnemy, false );
                RandomCreate.createMonterPortal( pos1.GetChild( i ), 4, 10, eachTime, numEnemy, false );
            }
            timeCount = 10;
            step++;
        }
    }


    /// <summary>
    /// Stops once step reaches 21. Steps 2, 4, 5, 6, 7, 8 and 12 bring fans of cacti. Each fan
    /// casts rays inward from 50 units out and turns the pivot a fixed angle per ray. The pivot
    /// keeps its rotation between waves, so each fan starts where the last one ended.
    /// </summary>
    void updateLevel25() {
        if ( step == 21 )
            return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        if ( timeCount < 0 ) {
            switch ( step ) {
                case 2:
                case 4:
                case 7:
                    // 10 + 2 × difficulty cacti, 24 degrees apart. Example: difficulty 0 gives 10
                    // rays over 240 degrees, started 0.05 seconds apart, so the last comes 0.45
                    // seconds after the first.
                    for ( int i = 0; i < 10 + difficult * 2; i++ ) {
                        Vector3 pos = startTransform.position + startTransform.forward * 50;
                        Vector3 dir = -startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, false ) );


                        }
                        startTransform.Rotate( 0, 24, 0 );
                    }
                    break;
                case 5:
                case 8:
                case 12:
                    // A larger fan: 15 + 2 × difficulty rays 18 degrees apart. At difficulty 0
                    // that is 270 degrees.
                    for ( int i = 0; i < 15 + difficult * 2; i++ ) {
                        Vector3 pos = startTransform.position + startTransform.forward * 50;
                        Vector3 dir = -startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, false ) );
                        }
                        startTransform.Rotate( 0, 18, 0 );
                    }
                    break;
                case 6:

                    for ( int i = 0; i < 5 + difficult * 2; i++ ) {
                        Vector3 pos = startTransform.position + startTransform.forward * 50;
                        Vector3 dir = -startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, true ) );

                        }
                        startTransform.Rotate( 0, 24, 0 );
                    }
                    break;
            }


            timeCount = 10;
            step++;
        }
        // Before step 4, a single cactus spawns every 2 seconds 8 to 9 units from the player.
        // Random.Range's integer form excludes 10.
        timeCreate1 += Time.deltaTime;
        if ( timeCreate1 > 2 && step < 4 ) {
            timeCreate1 = 0;
            GameObject monster = pool.getEnemyPool( 19 );
            Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
            monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 1 );
            monster.transform.rotation = p.transform.rotation;
            Vector3 temp = monster.transform.position;
            // Each setGroundTransform that fails leaves the cactus where it was and moves it 5
            // units forward, back, right or left of the first spot. If the last spot also fails,
            // the cactus is put on the player.
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = p.transform.position;
                monster.transform.rotation = p.transform.rotation;
            }
            monster.GetComponent<Enemy>().setShoot( false );
            monster.GetComponent<Enemy>().setType( Enemy.CACTUS );

        }
        timeCreate2 += Time.deltaTime;
        float r = 3;
        // From step 4 on, every 3 seconds one flying cactus leaves each of Pos1 and Pos2. It
        // starts near child 0 of the marker and heads to a random point 1 unit from child 1.
        if ( timeCreate2 > r && step >= 4 ) {
            timeCreate2 = 0;
            for ( int i = 0; i < 2; i++ ) {
                GameObject monster = pool.getEnemyPool( 20 );
                Transform target = planet.Find( "Pos" + ( i + 1 ) );
                Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), target.GetChild( 0 ).up ) * target.GetChild( 0 ).forward;
                monster.transform.position = target.GetChild( 0 ).position + new_direction * 1;
                monster.transform.up = target.GetChild( 0 ).up;

                Vector3 new_direction1 = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), target.GetChild( 1 ).up ) * target.GetChild( 1 ).forward;
                Vector3 to = target.GetChild( 1 ).position + new_direction1 * 1;

                monster.GetComponent<Enemy>().setShoot( true );
                monster.GetComponent<Enemy>().setType( Enemy.CACTUS_FLY );
                monster.GetComponent<Enemy>().setPosTo( to );

            }
        }

    }
    /// <summary>
    /// Cactus fans on even steps up to 6 and odd steps up to 11, each also dropping one large
    /// cactus, at scale 2.5, near the player. Flying cacti come every 3 - 0.5 × difficulty seconds
    /// (2 at difficulty 2), and the storm switches on after the first wave.
    /// </summary>
    void updateLevel23() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {
            switch ( step ) {
                case 0:
                case 2:
                case 4:
                case 6:
                    // Here each ray starts at the pivot and casts outward along its forward,
                    // unlike level 25's inward rays.
                    for ( int i = 0; i < 10; i++ ) {
                        Vector3 pos = startTransform.position;
                        Vector3 dir = startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, false ) );

                        }
                        startTransform.Rotate( 0, 24, 0 );
                    }
                    GameObject monster = pool.getEnemyPool( 19 );
                    Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
                    monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 5 );
                    monster.transform.rotation = p.transform.rotation;
                    Vector3 temp = monster.transform.position;
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp + monster.transform.forward * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp - monster.transform.forward * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp + monster.transform.right * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp - monster.transform.right * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = p.transform.position;
                        monster.transform.rotation = p.transform.rotation;
                    }
                    monster.GetComponent<Enemy>().scale = 2.5f;
                    monster.GetComponent<Enemy>().setShoot( false );
                    monster.GetComponent<Enemy>().setType( Enemy.CACTUS );
                    break;
                case 3:
                case 5:
                case 7:
                case 9:
                case 11:
                    for ( int i = 0; i < 3 + difficult; i++ ) {
                        Vector3 pos = startTransform.position;
                        Vector3 dir = startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, true ) );

                        }
                        startTransform.Rotate( 0, 24, 0 );
                    }
                    monster = pool.getEnemyPool( 19 );
                    new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
                    monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 5 );
                    monster.transform.rotation = p.transform.rotation;
                    temp = monster.transform.position;
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp + monster.transform.forward * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp - monster.transform.forward * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp + monster.transform.right * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = temp - monster.transform.right * 5;
                    }
                    if ( !setGroundTransform( monster ) ) {
                        monster.transform.position = p.transform.position;
                        monster.transform.rotation = p.transform.rotation;
                    }
                    monster.GetComponent<Enemy>().scale = 2.5f;
                    monster.GetComponent<Enemy>().setShoot( false );
                    monster.GetComponent<Enemy>().setType( Enemy.CACTUS );
                    break;
            }
            timeCount = 10;
            step++;
        }
        timeCreate2 += Time.deltaTime;
        float r = 3f - difficult * 0.5f;
        if ( timeCreate2 > r ) {
            timeCreate2 = 0;
            for ( int i = 0; i < 2; i++ ) {
                GameObject monster = pool.getEnemyPool( 20 );
                Transform target = planet.Find( "Pos" + ( i + 1 ) );
                Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), target.GetChild( 0 ).up ) * target.GetChild( 0 ).forward;
                monster.transform.position = target.GetChild( 0 ).position + new_direction * 1;
                monster.transform.up = target.GetChild( 0 ).up;

                Vector3 new_direction1 = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), target.GetChild( 1 ).up ) * target.GetChild( 1 ).forward;
                Vector3 to = target.GetChild( 1 ).position + new_direction1 * 1;

                monster.GetComponent<Enemy>().setShoot( true );
                monster.GetComponent<Enemy>().setType( Enemy.CACTUS_FLY );
                monster.GetComponent<Enemy>().setPosTo( to );

            }
        }
        // Reactivates the storm whenever it is found inactive, with a life of 100000.
        if ( step > 0 && storm != null ) {
            if ( !storm.activeSelf ) {
                storm.gameObject.SetActive( true );
                storm.GetComponent<Bullet>().setType( Bullet.STORM );
                storm.GetComponent<Bullet>().setLife( 100000 );
            }
        }
    }

    /// <summary>
    /// The fan size here depends on difficulty and the turn per ray is 360 / count with integer
    /// division. Example: difficulty 1 gives 15 rays at 24 degrees, difficulty 2 gives 20 at 18.
    /// Steps 3, 6 and 9 also drop a pooled storm on the player.
    /// </summary>
    void updateLevel22() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        if ( timeCount < 0 ) {
            switch ( step ) {
                case 0:
                case 1:
                case 2:
                case 13:
                case 17:
                    int numRand2 = 10 + difficult * 5;
                    for ( int i = 0; i < numRand2; i++ ) {
                        Vector3 pos = startTransform.position;
                        Vector3 dir = startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, false ) );

                        }
                        startTransform.Rotate( 0, 360 / numRand2, 0 );
                    }

                    break;
                case 3:
                case 4:
                case 5:
                case 14:
                case 18:
                    // Only step 3 of this group adds a storm; the fans in these steps cast inward
                    // from 50 units out.
                    if ( step == 3 ) {
                        GameObject extraStorm = pool.getBulletPool( 21 );
                        extraStorm.GetComponent<Bullet>().setType( Bullet.STORM );
                        extraStorm.GetComponent<Bullet>().maxParticle = 50;
                        extraStorm.transform.position = p.transform.position;
                        extraStorm.transform.rotation = p.transform.rotation;
                    }
                    numRand2 = 15 + difficult * 5;

                    for ( int i = 0; i < numRand2; i++ ) {
                        Vector3 pos = startTransform.position + startTransform.forward * 50;
                        Vector3 dir = -startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, false ) );

                        }
                        startTransform.Rotate( 0, 360 / numRand2, 0 );

                    }


                    break;
                case 6:
                    GameObject stormShot = pool.getBulletPool( 21 );
                    stormShot.GetComponent<Bullet>().setType( Bullet.STORM );
                    stormShot.GetComponent<Bullet>().maxParticle = 50;
                    stormShot.transform.position = p.transform.position;
                    stormShot.transform.rotation = p.transform.rotation;
                    numRand2 = 15 + difficult * 5;
                    for ( int i = 0; i < numRand2; i++ ) {
                        Vector3 pos = startTransform.position;
                        Vector3 dir = startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, true ) );

                        }
                        startTransform.Rotate( 0, 360 / numRand2, 0 );
                    }
                    break;
                case 9:
                    stormShot = pool.getBulletPool( 21 );
                    stormShot.GetComponent<Bullet>().setType( Bullet.STORM );
                    stormShot.GetComponent<Bullet>().maxParticle = 50;
                    stormShot.transform.position = p.transform.position;
                    stormShot.transform.rotation = p.transform.rotation;
                    break;
                // Steps 7, 15 and 20 pass as quiet waves with no spawn.
                case 7:
                case 15:
                case 20:
                    break;
            }
            timeCount = 10;

            // A large cactus, at scale 2.5, near the player on every third step from 3 to 15.
            if ( step == 3 || step == 6 || step == 9 || step == 12 || step == 15 ) {
                GameObject monster = pool.getEnemyPool( 19 );
                Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
                monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 5 );
                monster.transform.rotation = p.transform.rotation;
                Vector3 temp = monster.transform.position;
                if ( !setGroundTransform( monster ) ) {
                    monster.transform.position = temp + monster.transform.forward * 5;
                }
                if ( !setGroundTransform( monster ) ) {
                    monster.transform.position = temp - monster.transform.forward * 5;
                }
                if ( !setGroundTransform( monster ) ) {
                    monster.transform.position = temp + monster.transform.right * 5;
                }
                if ( !setGroundTransform( monster ) ) {
                    monster.transform.position = temp - monster.transform.right * 5;
                }
                if ( !setGroundTransform( monster ) ) {
                    monster.transform.position = p.transform.position;
                    monster.transform.rotation = p.transform.rotation;
                }
                monster.GetComponent<Enemy>().scale = 2.5f;
                monster.GetComponent<Enemy>().setShoot( false );
                monster.GetComponent<Enemy>().setType( Enemy.CACTUS );
            }
            step++;
        }


    }

    /// <summary>
    /// Stops once step reaches 21. Storms hit the player on steps 0, 4, 8, 12 and 16. Difficulty 1
    /// skips 12 and 16, and difficulty 2 skips 16, so difficulty 0 gets all five.
    /// </summary>
    void updateLevel21() {
        if ( step == 21 )
            return;

        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        if ( timeCount < 0 ) {

            switch ( step ) {
                case 0:
                case 4:
                case 8:
                case 12:
                case 16:
                    if ( difficult == 1 && ( step == 12 || step == 16 ) ) {

                        break;
                    }
                    if ( difficult == 2 && step == 16 ) {

                        break;
                    }
                    GameObject stormShot = pool.getBulletPool( 21 );
                    stormShot.GetComponent<Bullet>().setType( Bullet.STORM );
                    stormShot.GetComponent<Bullet>().maxParticle = 50;
                    stormShot.transform.position = p.transform.position;
                    stormShot.transform.rotation = p.transform.rotation;


                    break;
                default:
                    timeCreate3 = 1;
                    break;
            }
            timeCount = 10;


            step++;
        }
        timeCreate3 += Time.deltaTime;
        if ( timeCreate3 > 15 ) {
            timeCreate3 = 0;
        }
        timeCreate1 += Time.deltaTime;
        int randomTime = 1;
        // After the first wave, one cactus spawns near the player every second, with the same
        // ground fallback chain as level 25.
        if ( timeCreate1 > randomTime && step > 0 ) {
            timeCreate1 = 0;
            GameObject monster = pool.getEnemyPool( 19 );
            Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
            monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 1 );
            monster.transform.rotation = p.transform.rotation;
            Vector3 temp = monster.transform.position;
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = p.transform.position;
                monster.transform.rotation = p.transform.rotation;
            }
            monster.GetComponent<Enemy>().setShoot( false );
            monster.GetComponent<Enemy>().setType( Enemy.CACTUS );

        }
        timeCreate2 += Time.deltaTime;
        float r = 3f - difficult * 0.5f;
        // A flying cactus from Pos1 every 3 - 0.5 × difficulty seconds; example, 2.5 at difficulty
        // 1.
        if ( timeCreate2 > r ) {
            timeCreate2 = 0;

            GameObject monster = pool.getEnemyPool( 20 );
            Transform target = planet.Find( "Pos1" );
            Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), target.GetChild( 0 ).up ) * target.GetChild( 0 ).forward;
            monster.transform.position = target.GetChild( 0 ).position + new_direction * 1;
            monster.transform.up = target.GetChild( 0 ).up;

            Vector3 new_direction1 = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), target.GetChild( 1 ).up ) * target.GetChild( 1 ).forward;
            Vector3 to = target.GetChild( 1 ).position + new_direction1 * 1;

            monster.GetComponent<Enemy>().setType( Enemy.CACTUS_FLY );
            monster.GetComponent<Enemy>().setPosTo( to );
        }

    }

    /// <summary>
    /// Cacti come near the player every timeCreate3 seconds: 3 at first, 1 during steps 0 to 3, and
    /// 0.5 once the fans start on step 6. After step 4, shooting cacti add one every 7 - difficulty
    /// seconds.
    /// </summary>
    void updateLevel20() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        int numRand = 8 + difficult;
        if ( timeCount < 0 ) {
            switch ( step ) {
                case 0:
                case 1:
                case 2:
                case 3:
                    timeCreate3 = 1;
                    break;
                case 4:
                case 5:
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                    // 8 + difficulty rays fan outward from the pivot. The pivot turns only after a
                    // hit, by 360 / count with integer division (40 degrees at difficulty 1).
                    for ( int i = 0; i < numRand; i++ ) {

                        Vector3 pos = startTransform.position;
                        Vector3 dir = startTransform.forward;
                        Ray ray = new Ray( pos, dir );
                        RaycastHit hit = new RaycastHit();
                        if ( Physics.Raycast( ray, out hit, 30, NormalWalker.layerPlanet ) ) {
                            getInstance().StartCoroutine( RandomCreate.createMonster( 19, 0.05f * ( i ), hit.point, hit.normal, startTransform.forward, true ) );
                            startTransform.Rotate( 0, 360 / numRand, 0 );
                        }
                    }
                    timeCreate3 = 0.5f;
                    break;
                case 10:
                    // From step 10 the storm field is null, so the check at the end no longer
                    // switches the storm back on; the object stays as it was.
                    storm = null;
                    break;
                default:
                    timeCreate3 = 0.5f;
                    break;
            }
            timeCount = 10;

            step++;
        }
        timeCreate1 += Time.deltaTime;
        if ( timeCreate1 > timeCreate3 ) {
            timeCreate1 = 0;
            GameObject monster = pool.getEnemyPool( 19 );
            Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
            monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 1 );
            monster.transform.rotation = p.transform.rotation;
            Vector3 temp = monster.transform.position;
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = p.transform.position;
                monster.transform.rotation = p.transform.rotation;
            }
            monster.GetComponent<Enemy>().setShoot( false );
            monster.GetComponent<Enemy>().setType( Enemy.CACTUS );
        }
        timeCreate2 += Time.deltaTime;
        float r = 7;
        r -= difficult;
        if ( timeCreate2 > r && step > 4 ) {
            timeCreate2 = 0;

            GameObject monster = pool.getEnemyPool( 19 );
            Vector3 new_direction = Quaternion.AngleAxis( UnityEngine.Random.Range( 0, 360 ), p.transform.up ) * p.transform.forward;
            monster.transform.position = p.transform.position + new_direction * UnityEngine.Random.Range( 8, 10 ) + ( p.transform.up * 5 );
            monster.transform.rotation = p.transform.rotation;
            Vector3 temp = monster.transform.position;
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.forward * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp + monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = temp - monster.transform.right * 5;
            }
            if ( !setGroundTransform( monster ) ) {
                monster.transform.position = p.transform.position;
                monster.transform.rotation = p.transform.rotation;
            }
            monster.GetComponent<Enemy>().setShoot( true );
            monster.GetComponent<Enemy>().setType( Enemy.CACTUS );

        }
        if ( step > 0 && storm != null ) {
            if ( !storm.activeSelf ) {
                storm.gameObject.SetActive( true );
                storm.GetComponent<Bullet>().setType( Bullet.STORM );
                storm.GetComponent<Bullet>().setLife( 100000 );
            }
        }
    }


    /// <summary>
    /// Stops once step reaches 21. Waves alternate between the Pos1 and Pos0 markers, each turned
    /// 90 degrees per use, and grow from 3 to 5 to 10 per group. From step 12 on both markers spawn
    /// each wave.
    /// </summary>
    void updateLevel19() {
        if ( step == 21 )
            return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        if ( timeCount < 0 ) {
            switch ( step ) {
                case 0:
                case 1:
                    timeCount = 10;
                    timeCreate2 = 5;
                    Transform p1 = planet.Find( "Pos1" );
                    p1.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p1, 4, 15, 2, 3, false );
                    break;
                case 2:
                case 3:

                    Transform p2 = planet.Find( "Pos0" );
                    p2.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p2, 4, 15, 2, 3, false );
                    timeCount = 10;
                    break;

                case 4:
                case 5:
                    timeCount = 10;
                    p1 = planet.Find( "Pos1" );
                    p1.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p1, 4, 15, 1, 5, false );
                    break;
                case 6:
                case 7:

                    p2 = planet.Find( "Pos0" );
                    p2.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p2, 4, 15, 1, 5, false );
                    timeCount = 10;
                    break;
                case 8:
                case 9:
                    timeCount = 10;
                    timeCreate2 = 5;
                    p1 = planet.Find( "Pos1" );
                    p1.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p1, 4, 15, 1, 5, false );
                    break;
                case 10:
                case 11:
                    timeCount = 10;
                    timeCreate2 = 3;
                    p2 = planet.Find( "Pos0" );
                    p2.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p2, 4, 15, 1, 5, false );
                    break;
                case 12:
                case 13:
                case 14:
                case 15:


                case 16:
                case 17:
                case 18:
                case 19:
                case 20:

                    p2 = planet.Find( "Pos0" );
                    p2.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p2, 4, 15, 1, 10, false );
                    p1 = planet.Find( "Pos1" );
                    p1.Rotate( 0, 90, 0 );
                    RandomCreate.createMonterPortal( p1, 4, 15, 1, 10, false );
                    timeCount = 10;
                    timeCreate2 = 2;
                    break;
            }

            step++;
        }
    }
    /// <summary>
    /// Steps 0 to 3 open portals at the grandchild with the step's index under both Pos2 children.
    /// They grow by eachTime × (step + 1); example, difficulty 0 gives 6, 12, 18 and 24. Later
    /// steps mix single type 9 spawns at each child of Pos2's second child with larger waves. Steps
    /// 5, 8, 17 and 19 spawn nothing.
    /// </summary>
    void updateLevel8() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        int eachTime = 6;
        int round = 2;
        if ( difficult == 1 ) {
            eachTime = 7;
            round = 2;
        }
        if ( difficult == 2 ) {
            eachTime = 8;
            round = 2;
        }
        if ( timeCount < 0 ) {
            Transform pos3 = planet.Find( "Pos2" );

            switch ( step ) {
                case 0:

                case 1:

                case 2:

                case 3:

                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos3.GetChild( i ).GetChild( step ), 4, 10, round, eachTime * ( step + 1 ), false );
                    }
                    break;

                case 4:
                    Transform newPos4 = pos3.GetChild( 1 );
                    for ( int i = 0; i < newPos4.childCount; i++ ) {
                        Transform target4 = newPos4.GetChild( i );
                        RandomCreate.createMonterPortal( target4, 4, 9, 1, 1, true );
                    }
                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos3.GetChild( i ), 4, 10, round, eachTime * 3, true );
                    }
                    break;

                case 6:
                    Transform newPos5 = pos3.GetChild( 1 );
                    for ( int i = 0; i < newPos5.childCount; i++ ) {
                        Transform target5 = newPos5.GetChild( i );
                        RandomCreate.createMonterPortal( target5, 4, 9, 1, 1, true );
                    }
                    for ( int i = 0; i < 2; i++ ) {
                        // step - 4 picks grandchild 2 here; cases 7, 11 and 14 use 2, 1 and 3 the
                        // same way.
                        RandomCreate.createMonterPortal( pos3.GetChild( i ).GetChild( step - 4 ), 4, 10, round, eachTime * 4, false );
                    }
                    break;
                case 7:

                    for ( int i = 0; i < 2; i++ ) {
                        {
                            RandomCreate.createMonterPortal( pos3.GetChild( i ).GetChild( step - 5 ), 4, 10, round, eachTime * 7, false );
                        }
                    }
                    break;
                case 9:
                case 12:
                    Transform newPos = pos3.GetChild( 1 );
                    for ( int i = 0; i < newPos.childCount; i++ ) {
                        Transform target = newPos.GetChild( i );
                        RandomCreate.createMonterPortal( target, 4, 9, 1, 1, true );
                    }
                    break;

                case 10:
                case 13:
                    Transform newPos2 = pos3.GetChild( 1 );
                    for ( int i = 0; i < newPos2.childCount; i++ ) {
                        Transform target2 = newPos2.GetChild( i );
                        RandomCreate.createMonterPortal( target2, 4, 9, 1, 1, true );
                    }
                    break;
                case 11:
                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos3.GetChild( i ).GetChild( step - 10 ), 4, 10, round, eachTime * 3, true );
                    }
                    break;
                case 14:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( pos3.GetChild( i ).GetChild( step - 11 ), 4, 10, round, eachTime * 4, false );
                    }
                    break;


                case 15:
                    for ( int i = 0; i < 2; i++ ) {

                        RandomCreate.createMonterPortal( pos3.GetChild( i ), 4, 10, round, eachTime * 3, true );
                    }
                    break;

                case 16:
                    Transform newPos3 = pos3.GetChild( 1 );
                    for ( int i = 0; i < newPos3.childCount; i++ ) {
                        Transform target3 = newPos3.GetChild( i );
                        RandomCreate.createMonterPortal( target3, 4, 9, 1, 1, true );
                    }
                    break;
                case 18:
                    Transform newPos6 = pos3.GetChild( 1 );
                    for ( int i = 0; i < newPos6.childCount; i++ ) {
                        Transform target6 = newPos6.GetChild( i );
                        RandomCreate.createMonterPortal( target6, 4, 9, 1, 1, true );
                    }
                    break;

                case 20:
                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos3.GetChild( i ), 4, 10, 1, 20, false );
                    }
                    break;
            }

            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Steps 0 to 2 open pairs of Portal children: 0 and 1, then 2 and 3, then 3 and 4. Later waves
    /// open every portal with alternating flags. Before step 6 they use half the group size with
    /// integer division (5 / 2 = 2 at difficulty 1), and from step 6 one less than the full size.
    /// </summary>
    void updateLevel7() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        int eachGroup = 4;
        float eachTime = 4;

        if ( difficult == 1 ) {
            eachGroup = 5;
            eachTime = 3;
        }
        if ( difficult == 2 ) {
            eachGroup = 6;
            eachTime = 3;
        }
        if ( timeCount < 0 ) {
            Transform pos0 = planet.Find( "Portal" );
            switch ( step ) {
                case 0:

                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos0.GetChild( i ), 4, 10, eachTime, eachGroup, true );

                    }
                    break;
                case 1:

                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos0.GetChild( i + 2 ), 4, 10, eachTime, eachGroup, false );

                    }
                    break;
                case 2:

                    for ( int i = 0; i < 2; i++ ) {
                        RandomCreate.createMonterPortal( pos0.GetChild( i + 3 ), 4, 10, eachTime, eachGroup, true );

                    }
                    break;
                default:
                    // In the tutorial every wave after step 2 is a small one on every portal,
                    // whatever the difficulty.
                    if ( isTutorial ) {
                        for ( int i = 0; i < pos0.childCount; i++ ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 4, 10, 2, 1, false );
                        }
                    }
                    else
                if ( step >= 6 ) {
                        for ( int i = 0; i < pos0.childCount; i++ ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 4, 10, eachTime, eachGroup - 1, ( i % 2 == 0 ) ? false : true );
                        }
                    }
                    else {
                        for ( int i = 0; i < pos0.childCount; i++ ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 4, 10, eachTime, eachGroup / 2, ( i % 2 == 0 ) ? false : true );
                        }
                    }
                    break;
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Shows a boss's hints in order, once each, and only while that boss's saved flag is -1. Boss
    /// 0 reads b4, and 1 to 3 read b1 to b3. A hint shows only when step is one more than hintID.
    /// Example: with hintID -1, a call with step 0 shows the first hint and sets hintID to 0.
    /// Showing the last hint saves 1 for that boss.
    /// </summary>
    static public void setHintBoss( int bossID, int step ) {

        if ( bossInfo[bossID] != -1 )
            return;
        string[] strs = null;
        if ( bossID == 1 )
            strs = AllText.b1;
        if ( bossID == 2 )
            strs = AllText.b2;
        if ( bossID == 3 )
            strs = AllText.b3;
        if ( bossID == 0 )
            strs = AllText.b4;
        if ( hintID == step - 1 ) {
            hintID = step;
            Main.setHint( strs[step], 6 );
            if ( step == strs.Length - 1 ) {
                Debug.Log( "Step= " + step );
                Rms.saveRMSInt( "bossInfo" + bossID, 1 );
                bossInfo[bossID] = 1;
            }
        }
    }
    /// <summary>
    /// The on-screen clock shows the countdown to the next wave. The first boss hint fires once the
    /// camera comes within 80 units of a fixed point; the Vector3 values convert to Vector2, so
    /// only x and y count.
    /// </summary>
    void updateLevel6() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)timeCount;
        time.text = ttime + string.Empty;
        if ( hintID == -1 ) {
            Vector3 posBoss1 = new Vector3( -14.43047f, -33.43505f, 1.276763f );
            if ( Vector2.Distance( transform.position, posBoss1 ) <= 80 ) {
                setHintBoss( 1, 0 );
            }
        }
        int eachTime = 4;
        int eachGroup = 10;
        if ( difficult == 1 ) {
            eachTime = 3;
            eachGroup = 10;
        }
        if ( difficult == 2 ) {
            eachTime = 3;
            eachGroup = 10;
        }
        if ( timeCount < 0 ) {
            Transform target = planet.Find( "Portal" );
            // Steps 0 to 5 each open the Portal child with the step's index, and 6 and 12 are
            // quiet. Steps 13 to 15 reuse children 3 to 5 and step 16 child 0. All other steps
            // open child 0, with the flag true on even steps.
            switch ( step ) {
                case 0:
                case 2:
                    Transform pos = target.GetChild( step );
                    RandomCreate.createMonterPortal( pos, 4, 1, eachTime, eachGroup, false );
                    break;
                case 1:
                    pos = target.GetChild( step );
                    RandomCreate.createMonterPortal( pos, 4, 1, eachTime, eachGroup, true );
                    break;
                case 3:
                case 4:
                case 5:
                    pos = target.GetChild( step );
                    RandomCreate.createMonterPortal( pos, 4, 1, eachTime, eachGroup, false );
                    break;
                case 6:
                    break;
                case 12:
                    break;

                case 13:
                case 14:
                case 15:
                    pos = target.GetChild( step - 10 );
                    RandomCreate.createMonterPortal( pos, 4, 1, eachTime, eachGroup, true );
                    break;
                case 16:
                    pos = target.GetChild( step - 16 );
                    RandomCreate.createMonterPortal( pos, 4, 1, eachTime, eachGroup, true );
                    break;
                default:
                    pos = target.GetChild( 0 );
                    RandomCreate.createMonterPortal( pos, 4, 1, eachTime, eachGroup, step % 2 == 0 );
                    break;
            }
            timeCount = 10;
            step++;
        }
    }

    /// <summary>
    /// No spawns until step 4. With the first wave at 5 seconds and 10 seconds between waves, the
    /// portals first open at 45 seconds of level time. After that every Portal child opens, with
    /// the flag true for even indices.
    /// </summary>
    void updateLevel5() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        int eachTime = 2;
        float eachGroup = 4;

        if ( difficult == 1 ) {
            eachTime = 3;
            eachGroup = 4;
        }
        if ( difficult == 2 ) {
            eachTime = 4;
            eachGroup = 3;
        }
        if ( timeCount < 0 ) {
            Transform pos0 = planet.Find( "Portal" );
            if ( step >= 4 ) {
                for ( int i = 0; i < pos0.childCount; i++ ) {
                    RandomCreate.createMonterPortal( pos0.GetChild( i ), 4, 1, eachGroup, eachTime, i % 2 == 0 );
                }
            }
            timeCount = 10;
            step++;
        }
    }

    /// <summary>
    /// The on-screen clock shows the countdown. step rises before spawning, so the first wave runs
    /// with step 1 and scale 0.7; even steps use 1. Only active Portal children spawn.
    /// </summary>
    void updateLevel4() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)timeCount;
        time.text = ttime + string.Empty;

        float eachTime = 2;
        int eachGroup = 3;

        if ( difficult == 1 ) {
            eachTime = 2;
            eachGroup = 4;
        }
        if ( difficult == 2 ) {
            eachTime = 2;
            eachGroup = 5;
        }
        if ( timeCount < 0 ) {
            timeCount = 15;
            Transform pos0 = planet.Find( "Portal" );
            timeCount = 10;
            step++;

            for ( int i = 0; i < pos0.childCount; i++ ) {
                if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                    RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, false, step % 2 == 0 ? 1f : 0.7f );
                }
            }
        }
    }
    /// <summary>
    /// Steps 0 to 4 each open the single Portal child with the step's index. After that every child
    /// opens with one more enemy and a third of eachTime by integer division, which comes to 2 at
    /// every difficulty.
    /// </summary>
    void updateLevel3() {
        timeCount -= Time.deltaTime;
        int ttime = (int)timeCount;
        time.text = ttime + string.Empty;

        int eachTime = 6;
        totalTime += Time.deltaTime;
        int numEnemy = 3;
        if ( difficult == 1 ) {
            numEnemy = 3;
            eachTime = 7;
        }
        if ( difficult == 2 ) {
            numEnemy = 3;
            eachTime = 8;
        }
        if ( timeCount < 0 ) {
            Transform pos0 = planet.Find( "Portal" );
            switch ( step ) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    Transform pos1 = pos0.GetChild( step );
                    RandomCreate.createMonterPortal( pos1, 4, 9, numEnemy, eachTime, false );
                    break;

                default:
                    if ( step >= 5 ) {
                        for ( int i = 0; i < pos0.childCount; i++ ) {

                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 4, 9, numEnemy + 1, eachTime / 3, false );
                        }
                    }
                    break;

            }
            timeCount = 10;
            step++;
        }
    }

    /// <summary>
    /// The clamp keeps step from going past the last Portal child index, although each wave then
    /// opens every child anyway. Every third portal, starting with index 0, gets a true flag.
    /// </summary>
    void updateLevel2() {

        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)timeCount;
        time.text = ttime + string.Empty;

        float eachTime = 4;
        int numEnemy = 2;
        if ( difficult == 1 ) {
            eachTime = 3;
            numEnemy = 4;
        }
        if ( difficult == 2 ) {
            eachTime = 2;
            numEnemy = 5;
        }
        if ( timeCount < 0 ) {

            Transform pos0 = planet.Find( "Portal" );
            if ( step > pos0.childCount - 1 ) {
                step = pos0.childCount - 1;
            }
            Transform pos1 = pos0.GetChild( step );
            for ( int i = 0; i < pos0.childCount; i++ ) {
                pos1 = pos0.GetChild( i );
                RandomCreate.createMonterPortal( pos1, 4, 1, eachTime, numEnemy, i % 3 == 0 );
            }

            timeCount = 10;
            step++;
        }


    }

    public float getTotalTime() {
        return totalTime;
    }

    /// <summary>
    /// Steps 0 to 3 each turn on one more Portal child, so the number of active portals grows to
    /// four. Steps 6 to 13 add enemies around the player, and steps 11 to 13 use fixed sizes. On a
    /// separate timer, Portal child 0 gets an extra small spawn every 10, 9 or 8 seconds depending
    /// on difficulty.
    /// </summary>
    void updateLevel0() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        float eachTime = 2.5f;
        int eachGroup = 4;
        int numEnemy = 3;
        int timeCre = 10;
        if ( difficult == 1 ) {
            eachTime = 2;
            eachGroup = 6;
            numEnemy = 4;

            timeCre = 9;
        }
        if ( difficult == 2 ) {
            eachTime = 2;
            eachGroup = 7;
            numEnemy = 5;
            timeCre = 8;
        }

        if ( timeCount < 0 ) {

            switch ( step ) {
                case 0:
                case 1:
                case 2:
                case 3:
                    timeCount = 10;
                    Transform pos0 = planet.Find( "Portal" );
                    pos0.GetChild( step ).gameObject.SetActive( true );
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, true );
                        }
                    }

                    break;
                case 4:
                case 5:
                    pos0 = planet.Find( "Portal" );
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, true );
                        }
                    }
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:

                    pos0 = planet.Find( "Portal" );
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime + 1, eachGroup - 2, true );
                        }
                    }
                    RandomCreate.createSurround( p.getTransform(), 20, 2, numEnemy, 10, true, 15 );
                    timeCount = 10;

                    break;
                case 11:
                case 12:
                case 13:
                    pos0 = planet.Find( "Portal" );
                    timeCount = 10;
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, 2, 5, true );
                        }
                    }
                    RandomCreate.createSurround( p.getTransform(), 20, 2, numEnemy, 10, true, 15 );
                    break;
                default:
                    pos0 = planet.Find( "Portal" );
                    timeCount = 10;
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, true );
                        }
                    }

                    timeCount = 10;
                    break;
            }
            step++;

        }
        timeCreate1 += Time.deltaTime;
        if ( timeCreate1 > timeCre ) {
            Transform pos0 = planet.Find( "Portal" );
            RandomCreate.createMonterPortalScale( pos0.GetChild( 0 ), 2, 0, 0.5f, 1, false, 2.5f );
            timeCreate1 = 0;
        }
    }

    /// <summary>
    /// Portals switch on one per step as in level 0. After step 4 a random spawn comes every
    /// timeCre seconds. Steps 6 to 14 add enemy circles every randomCre seconds, and after step 15
    /// those become groups around the player.
    /// </summary>
    void updateLevel1() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        float eachTime = 2;
        int eachGroup = 3;
        int numEnemy = 5;
        int timeCre = 5;


        int randomCre = 8;


        if ( difficult == 1 ) {
            eachGroup = 4;
            numEnemy = 6;
            timeCre = 4;
            randomCre = 7;
        }
        if ( difficult == 2 ) {
            eachGroup = 5;
            eachTime = 1.5f;
            numEnemy = 7;
            timeCre = 3;
            randomCre = 6;
        }

        if ( timeCount < 0 ) {

            switch ( step ) {
                case 0:
                case 1:
                case 2:
                case 3:
                    timeCount = 10;

                    Transform pos0 = planet.Find( "Portal" );
                    pos0.GetChild( step ).gameObject.SetActive( true );
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup - 1, false );
                        }
                    }
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    pos0 = planet.Find( "Portal" );

                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, false );
                        }
                    }
                    timeCount = 10;
                    break;
                case 9:
                    timeCount = 10;
                    pos0 = planet.Find( "Portal" );

                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, false );
                        }
                    }
                    break;

                case 10:

                    pos0 = planet.Find( "Portal" );
                    timeCount = 10;
                    for ( int i = 0; i < pos0.childCount; i++ ) {
                        if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                            RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, false );
                        }
                    }
                    break;
                default:
                    pos0 = planet.Find( "Portal" );
                    if ( step > 11 ) {
                        for ( int i = 0; i < pos0.childCount; i++ ) {
                            if ( pos0.GetChild( i ).gameObject.activeSelf ) {
                                RandomCreate.createMonterPortal( pos0.GetChild( i ), 0, 0, eachTime, eachGroup, false );
                            }
                        }
                    }
                    if ( step <= 15 ) {
                        timeCount = 10;
                    }
                    else {
                        timeCount = 10;
                    }
                    break;
            }
            step++;
        }
        if ( step > 4 ) {
            timeCreate1 += Time.deltaTime;
            if ( timeCreate1 > timeCre ) {
                timeCreate1 = 0;
                RandomCreate.createRandom( 2, 0 );
            }
        }
        if ( step > 5 && step < 15 ) {
            timeCreate2 += Time.deltaTime;
            if ( timeCreate2 > randomCre ) {
                RandomCreate.createCircleMonster( 0, numEnemy );
                timeCreate2 = 0;
            }
        }
        if ( step > 15 ) {
            timeCreate2 += Time.deltaTime;
            if ( timeCreate2 > randomCre ) {

                RandomCreate.createSurround( p.getTransform(), 15, 1, 5, 10, true, 20 );
                timeCreate2 = 0;
            }
        }
    }

    /// <summary>
    /// Waves every 12 seconds from all Portal children, whose third argument, the group size,
    /// differs by step. After step 4 random spawns are added, and from step 12 groups around the
    /// player.
    /// </summary>
    void updateLevel9() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;
        float eachGroup = 2;
        int eachTime = 3;
        int numEnemy = 4;
        int timeCre = 5;
        int randomCre = 12;
        if ( difficult == 1 ) {
            eachTime = 4;
            numEnemy = 5;
            randomCre = 10;
            timeCre = 4;
        }
        if ( difficult == 2 ) {
            eachTime = 5;
            eachGroup = 1;
            numEnemy = 6;
            randomCre = 8;
            timeCre = 3;
        }
        if ( timeCount < 0 ) {
            Transform pos1 = planet.Find( "Portal" );

            switch ( step ) {
                case 0:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        pos1.GetChild( i ).gameObject.SetActive( true );
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup, eachTime, false, 1 );
                    }
                    break;

                case 1:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup, eachTime, false, 0.7f );
                    }
                    break;
                case 2:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup + 1, eachTime - 2, false, 1.5f );
                    }
                    break;
                case 3:
                case 4:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, 1, eachTime, false, 0.7f );
                    }
                    break;

                case 5:
                case 6:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup, eachTime, false, 1.5f );
                    }
                    break;
                case 7:
                case 8:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup, eachTime, false, 1 );

                    }
                    break;
                case 9:
                case 10:
                case 11:
                case 12:

                    RandomCreate.createCircleMonster( 0, numEnemy );
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup, eachTime - 2, false, 0.7f );
                    }
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, 1, eachTime * 2, false, 0.7f );
                    }
                    break;

                case 17:
                case 18:
                case 19:
                case 20:
                    for ( int i = 0; i < pos1.childCount; i++ ) {
                        RandomCreate.createMonterPortalScale( pos1.GetChild( i ), 2, 0, eachGroup, eachTime * 2, false, 1.5f );
                    }
                    break;
            }
            timeCount = 12;
            step++;
        }
        if ( step > 4 ) {
            timeCreate1 += Time.deltaTime;
            if ( timeCreate1 > timeCre ) {
                timeCreate1 = 0;
                RandomCreate.createRandom( 2, 0 );
            }
        }
        if ( step >= 12 ) {
            timeCreate2 += Time.deltaTime;
            if ( timeCreate2 > randomCre ) {

                RandomCreate.createSurround( p.getTransform(), 15, 1, numEnemy, 10, true, 20 );
                timeCreate2 = 0;
            }
        }




    }

    /// <summary>
    /// Has no wave switch; three timers run the level. Random spawns come every randomCre seconds
    /// and groups around the player every intTime seconds. The portals open every 10 seconds, and
    /// each of those bursts also raises step. Example: difficulty 1 writes intTime twice and keeps
    /// 9.
    /// </summary>
    void updateLevel24() {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int ttime = (int)totalTime;
        time.text = ttime + string.Empty;

        timeCreate1 += Time.deltaTime;

        float randomCre = 5;
        float intTime = 12;
        int numEnemy = 4;
        int eachTime = 10;

        int randomGroup = 10;
        float randomTime = 2;
        int numEnemy1 = 4;

        if ( difficult == 1 ) {
            randomCre = 4;
            intTime = 10;
            numEnemy = 5;
            eachTime = 9;
            intTime = 9;
            randomTime = 1.5f;
            numEnemy1 = 5;
        }
        if ( difficult == 2 ) {
            randomCre = 3;
            intTime = 9;
            numEnemy = 7;
            eachTime = 8;
            numEnemy1 = 6;
            randomTime = 0.75f;
        }
        if ( timeCreate1 > randomCre ) {
            timeCreate1 = 0;
            RandomCreate.createRandom( 2, 0 );
        }

        timeCreate2 += Time.deltaTime;
        if ( timeCreate2 > intTime ) {
            RandomCreate.createSurround( p.getTransform(), 15, 1, numEnemy, eachTime, true, 10 );
            timeCreate2 = 0;
        }
        timeCreate3 += Time.deltaTime;
        if ( timeCreate3 > randomGroup ) {
            timeCreate3 = 0;
            step++;
            Transform pos0 = planet.Find( "Portal" );
            for ( int i = 0; i < pos0.childCount; i++ ) {
                RandomCreate.createMonterPortalScale( pos0.GetChild( i ), 2, 0, randomTime, numEnemy1, false, 0.7f );

            }
        }


    }

    bool mC = false;


    /// <summary>
    /// Throws a bomb from the player's bullet pool 13 every half second, aimed along the player's
    /// up like useItem's bomb.
    /// </summary>
    public void test() {
        tTest += Time.deltaTime;
        if ( tTest > 0.5f ) {
            GameObject b = p.getPool().getBulletPool( 13 );
            b.GetComponent<Bullet>().setType( Bullet.BOMB_THROW );
            b.GetComponent<Bullet>().setEnemySingleHit();
            b.GetComponent<Bullet>().setSpeed( 40 );
            b.GetComponent<Bullet>().setPool( true );

            b.transform.position = p.getTransform().position;
            b.transform.rotation = p.getTransform().rotation;
            b.transform.rotation = Quaternion.FromToRotation( b.transform.forward, p.getTransform().up ) * b.transform.rotation;
            tTest = 0;
        }
    }


    /// <summary>
    /// Moves the camera toward a point getCamDis units above and 1 unit behind the player in the
    /// player's own axes. The first argument limits movement in units per second, and the second
    /// limits turning in degrees per second. Landing phase 2 uses 10 and 40.
    /// </summary>
    void updateCamera( float rotateSpeed, float moveSpeed ) {
        Transform targetCam = p.transform;
        Vector3 desiredPosition = targetCam.TransformPoint( 0, getCamDis(), -1 );
        this.transform.position = Vector3.MoveTowards( this.transform.position, desiredPosition, Time.deltaTime * rotateSpeed );

        Quaternion desiredRotation = Quaternion.LookRotation( targetCam.position - this.transform.position, targetCam.up );
        this.transform.rotation = Quaternion.RotateTowards( this.transform.rotation, desiredRotation, Time.deltaTime * moveSpeed );
    }


    /// <summary>
    /// Returns true only for objects closer than 40 units to the player, and false while there is
    /// no player.
    /// </summary>
    public static bool inPlayerRange( GameObject g ) {
        if ( p == null )
            return false;
        if ( Vector3.Distance( p.transform.position, g.transform.position ) < 40 )
            return true;
        return false;
    }

    /// <summary>
    /// Shows the results screen. The setup inside the check runs only on the first call, while the
    /// screen is still hidden; later calls just replay sound 68.
    /// </summary>
    void endGame() {
        if ( !end.activeSelf ) {


            end.SetActive( true );
            end.transform.Find( "Home" ).GetComponent<Button>().enabled = true;
            Image img = end.transform.Find( "Home" ).GetComponent<Image>();
            img.color = new Color( img.color.r, img.color.g, img.color.b, 1 );
            end.transform.Find( "Restart" ).GetComponent<Button>().enabled = true;
            Image img1 = end.transform.Find( "Restart" ).GetComponent<Image>();
            img1.color = new Color( img1.color.r, img1.color.g, img1.color.b, 1 );
            end.GetComponent<EndGame>().setWin( true );
            end.GetComponent<EndGame>().setMoney( (int)moneyOnMap );
            string[] infor = null;
            int[] status = null;
            // The tutorial reports a fixed result with two of four missions done. Its first
            // results screen disables Home and Restart, dims them to half alpha and points the
            // arrow at the star. backToMain turns Home back on 6 seconds later.
            if ( isTutorial ) {
                status = new int[] { 1, 0, 1, 0 };
                infor = new string[] { AllText.SONGSOT, AllText.KHONGSUDUNG, AllText.TIMHIEUHANHTINH, AllText.KHONGBOSOTSAO };

                if ( stepTut == 10 ) {
                    stepTut++;
                    setHint( AllText.tut1[10] );
                    arrow.SetParent( end.transform.Find( "Complete/Star/ArrowPos" ) );
                    arrow.transform.localPosition = Vector3.zero;
                    arrow.transform.localScale = Vector3.one;

                    RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
                    rt.anchoredPosition = new Vector2( rt.anchoredPosition.x, 105 );

                    end.transform.Find( "Home" ).GetComponent<Button>().enabled = false;
                    img.color = new Color( img.color.r, img.color.g, img.color.b, 0.5f );
                    end.transform.Find( "Restart" ).GetComponent<Button>().enabled = false;
                    img1.color = new Color( img1.color.r, img1.color.g, img1.color.b, 0.5f );
                }
                StartCoroutine( backToMain() );
            }
            else {
                status = Mission.missionStatusArray();
                infor = Mission.missionNameArray();
            }
            setMissionInfo( status, infor );
            // Pays moneyOnMap once per completed mission, doubled with the x2 purchase. Example: 3
            // of 4 missions with 120 collected pays 360, or 720 with x2; with no mission done
            // nothing is paid.
            int numComplite = 0;
            for ( int i = 0; i < status.Length; i++ ) {
                if ( status[i] == 1 ) {
                    numComplite++;
                }
            }
            if ( InApp.alreadyX2Money ) {
                numComplite *= 2;
            }
            if ( numComplite > 0 ) {
                Upgrade.addMoney( (int)moneyOnMap * numComplite );
            }
            // Gun unlocks move the saved gunUnlock up, never down, on set levels: to 2 on a level
            // taken from MainUI, and to 3, 4, 5 and 6 on levels 4, 6, 10 and 14. Those last four
            // also need mission 2 or mission 3 completed.
            if ( level == MainUI.levelPlanet[0][2] ) {
                int gunUnlock = Rms.loadRMSInt( "gunUnlock" );
                if ( gunUnlock < 2 ) {
                    gunUnlock = 2;
                    end.GetComponent<EndGame>().unlockGun( 1 );
                    Rms.saveRMSInt( "gunUnlock", 2 );
                }
            }
            if ( level == 4 && status[2] == 1 ) {
                int gunUnlock = Rms.loadRMSInt( "gunUnlock" );
                if ( gunUnlock < 3 ) {
                    gunUnlock = 3;
                    end.GetComponent<EndGame>().unlockGun( 2 );
                    Rms.saveRMSInt( "gunUnlock", 3 );
                }
            }
            if ( level == 6 && status[2] == 1 ) {
                int gunUnlock = Rms.loadRMSInt( "gunUnlock" );
                if ( gunUnlock < 4 ) {
                    gunUnlock = 4;
                    end.GetComponent<EndGame>().unlockGun( 3 );
                    Rms.saveRMSInt( "gunUnlock", 4 );
                }
            }
            if ( level == 10 && status[3] == 1 ) {
                int gunUnlock = Rms.loadRMSInt( "gunUnlock" );
                if ( gunUnlock < 5 ) {
                    gunUnlock = 5;
                    end.GetComponent<EndGame>().unlockGun( 4 );
                    Rms.saveRMSInt( "gunUnlock", 5 );
                }
            }
            if ( level == 14 && status[3] == 1 ) {
                int gunUnlock = Rms.loadRMSInt( "gunUnlock" );
                if ( gunUnlock < 6 ) {
                    gunUnlock = 6;
                    end.GetComponent<EndGame>().unlockGun( 5 );
                    Rms.saveRMSInt( "gunUnlock", 6 );
                }
            }

        }
        sound.PlaySound( 68 );
    }
    /// <summary>
    /// Passes the mission status and names straight to the results screen.
    /// </summary>
    public void setMissionInfo( int[] status, string[] info ) {
        end.GetComponent<EndGame>().setArrayWin( status, info );
    }

    /// <summary>
    /// Coroutine that runs 6 seconds after the tutorial's results screen appears. It turns Home
    /// back on, moves the hint up 350 units and points the arrow at Home. It then clears the
    /// tutorial loadout and items and hands the tutorial flag over to MainUI.
    /// </summary>
    public IEnumerator backToMain() {
        yield return new WaitForSeconds( 6 );
        RectTransform rt = dialog.transform.parent.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2( rt.anchoredPosition.x, rt.anchoredPosition.y + 350 );
        end.transform.Find( "Home" ).GetComponent<Button>().enabled = true;
        Image img = end.transform.Find( "Home" ).GetComponent<Image>();
        img.color = new Color( img.color.r, img.color.g, img.color.b, 1 );
        setHint( AllText.tut1[11] );
        arrow.SetParent( end.transform.Find( "Home/ArrowPos" ) );
        arrow.transform.localPosition = Vector3.zero;
        arrow.transform.localScale = Vector3.one;
        Main.isTutorial = false;
        Gun.getGun( 0 ).setGun( 0 );
        Gun.getGun( 1 ).setGun( 0 );
        Gun.getGun( 3 ).setGun( 0 );
        Item.getItem( 2 ).setItem( 0 );
        for ( int i = 0; i < 5; i++ ) {
            Item item = Item.items[i];
            if ( item != null ) {
                item.init();
            }
        }
        MainUI.isTutorial = true;

    }

    /// <summary>
    /// Eases the shown number toward the real amount by 5 × deltaTime per frame and snaps once
    /// within 1. Example: going from 0 to 100 at 60 frames per second, the first frame shows about
    /// 8. The text shows the truncated integer.
    /// </summary>
    public void updateFillMoney() {
        if ( lastMoney != moneyOnMap ) {
            lastMoney = Mathf.Lerp( lastMoney, moneyOnMap, 5 * Time.deltaTime );
            if ( Mathf.Abs( lastMoney - moneyOnMap ) <= 1 ) {
                lastMoney = moneyOnMap;
            }
            moneyText.text = (int)lastMoney + string.Empty;
        }
    }

    /// <summary>
    /// Ends slow motion: time back to normal, no time left and useTime cleared.
    /// </summary>
    void stopSlowMotion() {
        Time.timeScale = 1;
        timeSlow = 0;
        useTime = false;
    }
    /// <summary>
    /// Starts slow motion for as many seconds as item 3's value, unless the time scale is exactly
    /// 0.1 already. Update then eases the time scale toward 0.1.
    /// </summary>
    public void setSlowMotion() {
        if ( Time.timeScale != 0.1f ) {

            timeSlow = Item.getItem( 3 ).getValue();
        }
    }
    /// <summary>
    /// Seconds of knockback left, set by moveBack. While it is positive, Update pushes the player
    /// back and ignores stick movement.
    /// </summary>
    public static float timeBack = 0;
    public static float avFPS = 0;
    private float avg;

    /// <summary>
    /// Ship phase: -1 descending, 0 sideways sweep, 1 final approach, 2 landed hand-over, 3 pickup
    /// approach, 4 leaving with the player. The ship camera follows in every phase except 3 and 5,
    /// and at 4 or more Update ends early.
    /// </summary>
    public static int shipAction = 0;
    public static string mainThreadName;
    public static string appPath;

    /// <summary>
    /// Gives the multiplier used on movement and turn rates. Example: at timeScale 0.05 with
    /// useTime set it returns 20, and since deltaTime is already scaled by 0.05 the product runs at
    /// real-time speed. Without useTime it returns the time scale itself.
    /// </summary>
    public static float scale() {
        float res = Time.timeScale;
        if ( useTime )
            res = 1 / Time.timeScale;
        return res;
    }
    /// <summary>
    /// Starts a fade-in up to the volume saved by stopMusic.
    /// </summary>
    public void startMusic() {
        isStopMusic = false;
        isStarMusic = true;
    }
    /// <summary>
    /// Seconds of level time, advanced only by the level update methods.
    /// </summary>
    float totalTime = 0;
    public Text fpsText;
    public float deltaTime = 0.0f;
    /// <summary>
    /// Per-frame driver. It handles music fades, slow motion and global updates, then the ship
    /// phases. After those come the pickup trigger, the level waves, movement, shooting, camera
    /// follow, shake and time release. Any exception is caught, which skips the rest of that frame.
    /// </summary>
    void Update() {
        try {
            if ( isPause ) {
                return;
            }


            if ( !Setting.isMusicOff ) {
                if ( isStopMusic ) {
                    // Dividing by timeScale makes the fade run in real time, 2 volume units per
                    // second, whatever the slow motion.
                    music.volume -= ( Time.deltaTime / Time.timeScale * 2 );
                    if ( music.volume < 0 ) {
                        music.volume = 0;
                        isStopMusic = false;
                    }
                }
                if ( isStarMusic ) {
                    music.volume += ( Time.deltaTime / Time.timeScale * 2 );
                    if ( music.volume > lastVolumn ) {
                        music.volume = lastVolumn;

                        isStarMusic = false;
                    }
                }
            }
            // Slow motion ends when its timer runs out or the player dies. The frame it ends,
            // Update returns early.
            if ( timeSlow > 0 ) {
                timeSlow -= Time.deltaTime * scale();
                if ( p.getHp() <= 0 ) {
                    timeSlow = 0;
                }
                if ( timeSlow <= 0 ) {
                    stopSlowMotion();
                    return;
                }
                Time.timeScale = Mathf.Lerp( Time.timeScale, 0.1f, 5 * Time.deltaTime );
            }
            // These global updates run every frame that is not paused, before the ship and level
            // logic.
            Gun.UpdateAll();
            Rms.update();
            Upgrade.updateHpTimeUpgrade();
            Upgrade.updateTimeReward();
            // Keyboard shortcuts, active only in the Windows editor.
            if ( isPC ) {
                if ( Input.GetKeyUp( KeyCode.V ) ) {
                    Rms.saveRMSInt( "gunUnlock", 6 );
                    Gun.getGun( 0 ).setGun( 40 );
                    Gun.getGun( 1 ).setGun( 30 );
                    Gun.getGun( 3 ).setGun( 20 );
                    Gun.getGun( 5 ).setGun( 5 );
                    p.setHp( 100000 );
                }
                if ( Input.GetKeyUp( KeyCode.F1 ) ) {
                    myGun = 0;
                    p.setWeapon( 0 );
                }
                if ( Input.GetKeyUp( KeyCode.F2 ) ) {
                    myGun = 1;
                    p.setWeapon( 1 );
                }
                if ( Input.GetKeyUp( KeyCode.F3 ) ) {
                    // From F3 on, the weapon index and myGun differ: weapon 2 sets myGun 3, and
                    // weapon 4 sets myGun 5.
                    p.setWeapon( 2 );
                    myGun = 3;
                }
                if ( Input.GetKeyUp( KeyCode.F4 ) ) {
                    p.setWeapon( 3 );
                    myGun = 4;
                }
                if ( Input.GetKeyUp( KeyCode.F5 ) ) {
                    p.setWeapon( 4 );
                    myGun = 5;
                }
                if ( Input.GetKeyUp( KeyCode.Alpha1 ) ) {
                    if ( p.getHp() < p.getMaxHp() )
                        healing();
                }
                if ( Input.GetKeyUp( KeyCode.Alpha2 ) ) {
                    if ( p.haveShield() ) { return; }
                    shield();
                }
                if ( Input.GetKeyUp( KeyCode.Alpha3 ) ) {
                    GameObject x = p.getPool().getBulletPool( 27 );
                    x.GetComponent<Bullet>().setType( Bullet.ENERGY_EXPLODE );
                    x.GetComponent<Bullet>().setLife( 6 );
                    x.GetComponent<Bullet>().setPool( true );

                    x.transform.position = p.getTransform().position;
                    x.transform.rotation = p.getTransform().rotation;
                    Time.timeScale = 1;
                    useTime = true;
                }
                // Space ends the level at once by showing the results screen.
                if(Input.GetKeyUp(KeyCode.Space)) {
                    endGame();
                    return;
                }
            }
            // Turns the background 6 degrees per second around its up axis.
            if ( bg != null ) {
                bg.Rotate( 0, 6 * Time.deltaTime, 0 );
            }
            // While a ship sequence runs, the phase code below controls the frame, and most phases
            // return before input and waves. Demo runs skip all of it.
            if ( startShip ) {
                if ( isStartDemo )
                    return;
                // Descent: the ship moves toward the origin and slows by 5 units per second each
                // second. At disPlanet the sweep begins. Within 1.5 × disPlanet, using integer
                // division (85 + 42 = 127 for the default), the inner model levels out at 20
                // degrees per second.
                if ( shipAction == -1 ) {
                    ship.transform.rotation = Quaternion.FromToRotation( ship.transform.up, ( ship.transform.position - Vector3.zero ) ) * ship.transform.rotation;
                    ship.transform.position -= ship.transform.up * Time.deltaTime * speedShip1;
                    speedShip1 -= Time.deltaTime * 5;
                    if ( Vector3.Distance( ship.transform.position, Vector3.zero ) <= disPlanet ) {
                        shipAction = 0;
                        if ( isTutorial ) {
                            setHint( AllText.b0[1] );
                        }
                    }
                    if ( Vector3.Distance( ship.transform.position, Vector3.zero ) <= ( disPlanet + disPlanet / 2 ) ) {
                        Vector3 angles1 = ship.transform.GetChild( 0 ).localEulerAngles;
                        angles1.x -= Time.deltaTime * 20;
                        if ( angles1.x < 0 ) {
                            angles1.x = 0;
                        }
                        ship.transform.GetChild( 0 ).localEulerAngles = angles1;
                    }
                }
                // Sweep: for timeFly - 2 seconds the speed rises 20 per second up to speedShip2,
                // then falls 13 per second. The ship keeps its up away from the origin, sinks,
                // slides sideways and banks its model. Example: with timeFly 8 it speeds up until
                // 6 seconds and enters the approach at 9 seconds with a third of its speed
                // removed.
                if ( shipAction == 0 ) {

                    if ( timeShip <= ( timeFly - 2 ) ) {
                        speedShip1 += Time.deltaTime * 20;
                    }
                    if ( speedShip1 > speedShip2 )
                        speedShip1 = speedShip2;
                    timeShip += Time.deltaTime;
                    Vector3 temp = ship.transform.forward;
                    ship.transform.rotation = Quaternion.FromToRotation( ship.transform.up, ( ship.transform.position - Vector3.zero ) ) * ship.transform.rotation;
                    // Turning the up vector would otherwise swing the nose. Restoring the previous
                    // forward keeps the sweep heading steady.
                    ship.transform.rotation = Quaternion.FromToRotation( ship.transform.forward, temp ) * ship.transform.rotation;
                    ship.transform.position -= ship.transform.up * Time.deltaTime * speedDown;

                    ship.transform.position += ( turnPos == 0 ? ship.transform.right : -ship.transform.right ) * Time.deltaTime * speedShip1;
                    Vector3 vecLocalEula = Vector3.zero;
                    if ( turnPos == 0 ) {

                        vecLocalEula.y = 90;
                        vecLocalEula.x = 30;
                    }
                    else {

                        vecLocalEula.y = -90;
                        vecLocalEula.x = 30;
                    }
                    ship.transform.GetChild( 0 ).localEulerAngles = Vector3.MoveTowards( ship.transform.GetChild( 0 ).localEulerAngles, vecLocalEula, 20 * Time.deltaTime );
                    if ( timeShip > ( timeFly - 2 ) ) {
                        speedShip1 -= Time.deltaTime * 13;
                    }
                    if ( timeShip > ( timeFly + 1 ) ) {
                        timeShip = 0;
                        shipAction = 1;
                        speedShip1 /= 1.5f;
                        if ( isTutorial ) {
                            setHint( AllText.b0[2] );
                        }
                    }
                }
                // Approach: the ship moves to 3 units above the spawn point at no less than 10
                // units per second while tipping upright. Within 0.5 units it lands, the skip
                // control is destroyed and the frame ends.
                if ( shipAction == 1 ) {
                    speedShip1 -= Time.deltaTime * 15;
                    if ( speedShip1 < 10 )
                        speedShip1 = 10;
                    ship.transform.position = Vector3.MoveTowards( ship.transform.position, playerStartPos + playerStartUp * 3, speedShip1 * Time.deltaTime );
                    Quaternion dqq = Quaternion.FromToRotation( ship.transform.up, playerStartUp ) * ship.transform.rotation;
                    ship.transform.rotation = Quaternion.RotateTowards( ship.transform.rotation, dqq, Time.deltaTime * lastSpeed );

                    Vector3 angles = ship.transform.GetChild( 0 ).localEulerAngles;
                    angles.x -= Time.deltaTime * 5;
                    if ( angles.x < 0 )
                        angles.x = 0;
                    if ( turnPos == 0 ) {
                        angles.y -= Time.deltaTime * 20;
                    }
                    else {
                        angles.y -= Time.deltaTime * 20;
                    }
                    ship.transform.GetChild( 0 ).localEulerAngles = angles;
                    if ( Vector3.Distance( ship.transform.position, playerStartPos + playerStartUp * 3 ) <= 0.5f ) {
                        shipAction = 2;
                        Destroy( GameObject.Find( "Skip" ) );
                        return;
                    }
                }
                // Hand-over: the player is pinned at the spawn for 2 seconds while the camera
                // eases in. Then the HUD, the player's shadow and the player model are shown, and
                // sound 65 plays.
                if ( shipAction == 2 ) {
                    p.transform.position = playerStartPos;
                    p.transform.up = playerStartUp;
                    p.child.transform.position = playerStartPos;
                    p.getTransform().position = playerStartPos;
                    float speedMove = 30f;
                    if ( level == 11 ) {
                        speedMove = 40;
                    }

                    if ( p.child == null )
                        return;
                    updateCamera( 10f, 40f );

                    timeShip += Time.deltaTime;
                    if ( timeShip >= 2 ) {
                        startShip = false;

                        canvas.SetActive( true );
                        p.transform.Find( "shadow" ).gameObject.SetActive( true );
                        p.getTransform().gameObject.SetActive( true );

                        sound.PlaySound( 65 );
                        return;
                    }

                }
                else if ( shipAction != 3 && shipAction != 5 ) {
                    // In phases -1, 0, 1 and 4 the camera rides 10 units above and 3 behind the
                    // ship. In phase 4 it eases there at 6 units and 15 degrees per second instead
                    // of snapping.
                    Vector3 shipCamPosition = ship.transform.TransformPoint( randomX, 10, -3 );

                    if ( shipAction != 4 ) {
                        this.transform.position = shipCamPosition;
                    }
                    else {
                        this.transform.position = Vector3.MoveTowards( this.transform.position, shipCamPosition, Time.deltaTime * 6 );
                    }
                    Quaternion shipCamRotation = Quaternion.LookRotation( ship.transform.position - this.transform.position, ship.transform.GetChild( 0 ).up );
                    if ( shipAction != 4 ) {
                        this.transform.rotation = shipCamRotation;
                    }
                    else {
                        this.transform.rotation = Quaternion.RotateTowards( this.transform.rotation, shipCamRotation, Time.deltaTime * 15 );
                    }
                }
                if ( shipAction == 4 ) {
                    // Leaving: the ship heads for a point 300 units above the spawn and 150 units
                    // behind the player's facing. timeShip is not reset when this phase starts, so
                    // the results screen comes once it passes 5 seconds.
                    Vector3 pos = playerStartPos + playerStartUp * 300 - p.transform.forward * 150;
                    if ( Vector3.Distance( ship.transform.position, pos ) > 1 ) {
                        ship.transform.position = Vector3.MoveTowards( ship.transform.position, pos, 10 * Time.deltaTime );
                        timeShip += Time.deltaTime;
                        if ( timeShip > 5 ) {

                            endGame();
                            startShip = false;
                        }
                        if ( timeShip > 15 ) {
                            shipAction = 5;
                        }
                    }
                }
                // Every phase except pickup approach ends the frame here, so no waves, input or
                // normal camera run during those phases.
                if ( shipAction != 3 ) {
                    return;
                }
                // Pickup approach: the ship comes down to the landing point at 10 units per
                // second, upright at once. When the player comes within 5 units, the leaving phase
                // starts and every child of Game except Cam is hidden.
                ship.transform.position = Vector3.MoveTowards( ship.transform.position, playerStartPos + playerStartUp * 3, 10 * Time.deltaTime );
                Quaternion dq = Quaternion.FromToRotation( ship.transform.up, playerStartUp ) * ship.transform.rotation;
                ship.transform.rotation = dq;
                Vector3 angles2 = ship.transform.GetChild( 0 ).localEulerAngles;
                angles2.x -= Time.deltaTime * 30;
                if ( angles2.x < 0 ) {
                    angles2.x = 0;
                }
                ship.transform.GetChild( 0 ).localEulerAngles = angles2;
                if ( p != null && Vector3.Distance( p.transform.position, ship.transform.position ) <= 5 ) {
                    shipAction = 4;
                    p.gameObject.SetActive( false );
                    p.getTransform().gameObject.SetActive( false );
                    GameObject game = GameObject.Find( "Game" ) as GameObject;
                    for ( int i = 0; i < game.transform.childCount; i++ ) {
                        if ( !( game.transform.GetChild( i ).name ).Equals( "Cam" ) ) {
                            game.transform.GetChild( i ).gameObject.SetActive( false );
                        }
                    }
                    return;
                }
            }
            else {
                // With no ship sequence running, the ship flies to the exit point and hideShip
                // parks it once it is within 1 unit.
                if ( p != null ) {
                    Vector3 pos = playerStartPos + playerStartUp * 300 - p.transform.forward * 150;
                    if ( Vector3.Distance( ship.transform.position, pos ) > 1 ) {
                        ship.transform.position = Vector3.MoveTowards( ship.transform.position, pos, 10 * Time.deltaTime );
                    }
                    else {
                        hideShip();
                    }
                    Vector3 angles1 = ship.transform.GetChild( 0 ).localEulerAngles;
                    angles1.y -= Time.deltaTime * 30;
                    ship.transform.GetChild( 0 ).localEulerAngles = angles1;

                }
            }
            // After the player has boarded, nothing else in Update runs.
            if ( shipAction >= 4 )
                return;
            // The pickup is called once the level clock passes timeShipBack, Mission reports the
            // boss dead and no ship sequence is running. The ship then starts again from where the
            // intro began.
            if ( totalTime >= timeShipBack ) {
                if ( shipAction < 3 ) {
                    if ( Mission.bossHasDie() ) {
                        if ( !startShip ) {
                            Mission.shipComing();
                            startShip = true;
                            shipAction = 3;
                            ship.transform.position = lastShipPos;
                            planet.Find( "Pos" ).Find( "seeker" ).gameObject.SetActive( true );
                        }
                    }
                }
            }
            updateFillMoney();
            if ( target == null )
                return;
            updateLevel();
            // Held W, A, S or D keys are written into the move stick's direction before it is read
            // below.
            if ( Input.GetKey( KeyCode.W ) ) {
                joyStickMove.direction.y = 1;
            }
            if ( Input.GetKey( KeyCode.S ) ) {
                joyStickMove.direction.y = -1;
            }
            if ( Input.GetKey( KeyCode.A ) ) {
                joyStickMove.direction.x = -1;
            }
            if ( Input.GetKey( KeyCode.D ) ) {
                joyStickMove.direction.x = 1;
            }
            bool useItem = false;
            Vector2 dirMove = joyStickMove.getDirection();
            Vector2 dirShoot = joyStickShoot.getDirection();
            // While the shoot stick is disabled, aim comes from the item stick once it is pushed
            // far enough. That case sets useItem, which stops the player from firing.
            if ( !joyStickShoot.enabled ) {
                useItem = true;
                if ( joyStickItem.enoughDis() ) {
                    dirShoot = joyStickItem.getDirection();
                }
            }
            Transform t = target.GetComponent<Player>().child;
            if ( t == null )
                return;
            // A mounted gun within 5 units changes shooting. The player walks only while there is
            // no such gun near or the shoot stick is idle.
            GameObject near = nearGun();
            if ( near == null || dirShoot == Vector2.zero ) {
                // Stick movement needs a non-zero stick, a player allowed to move and no knockback
                // running.
                if ( dirMove != Vector2.zero && !p.stopMove && timeBack <= 0 ) {

                    // Turns the stick's 2D direction into world space through the player root's
                    // rotation.
                    movementDirection = target.transform.rotation * new Vector3( dirMove.x, 0, dirMove.y );
                    movementDirection.Normalize();
                    if ( nearWeb() ) {
                        p.setSpeed( (float)( 2 * scale() ) );
                    }
                    else {
                        p.setSpeed( (float)( 15 * scale() ) );
                    }
                    p.updateMoveToDirection( movementDirection );
                    Mission.move();
                    // While moving without aiming and not against a wall, the model turns upright.
                    // While aiming it does so only on levels without weapons.
                    if ( dirShoot == Vector2.zero && !p.isWallHit ) {
                        Quaternion qqq = Quaternion.FromToRotation( p.getTransform().up, target.transform.up ) * p.getTransform().rotation;
                        p.getTransform().rotation = Quaternion.LerpUnclamped( p.getTransform().rotation, qqq, 10 * Time.deltaTime * scale() );
                    }
                    else {
                        if ( levelCannotUseWp() ) {
                            Quaternion qqq = Quaternion.FromToRotation( p.getTransform().up, target.transform.up ) * p.getTransform().rotation;
                            p.getTransform().rotation = Quaternion.LerpUnclamped( p.getTransform().rotation, qqq, 10 * Time.deltaTime * scale() );
                        }
                    }
                    // A footstep sound every 0.4 seconds while moving.
                    timeSound += Time.deltaTime;
                    if ( timeSound > 0.4f ) {
                        timeSound = 0;
                        sound.PlaySound( 18 );
                    }

                    // Picks a walk animation from the angle between moving and facing: within 45
                    // degrees uses 3, -45 to -135 uses 5, 45 to 135 uses 6, and the rest uses 4.
                    float ang = Vector2.SignedAngle( movementDirection, p.child.transform.forward );
                    if ( ang < 45 && ang >= -45 ) {
                        p.crossFadeTo( 3 );
                    }
                    if ( ang < -45 && ang >= -135 ) {
                        p.crossFadeTo( 5 );
                    }
                    if ( ang > 45 && ang <= 135 ) {
                        p.crossFadeTo( 6 );
                    }
                    if ( ang > 135 || ang <= -135 ) {
                        p.crossFadeTo( 4 );
                    }

                }
                else if ( near == null ) {
                    // Standing still: animation 0 when idle, and animation 2 when aiming on the
                    // spot.
                    if ( dirShoot == Vector2.zero ) {
                        p.crossFadeTo( 0 );
                    }
                    else {
                        if ( dirMove == Vector2.zero ) {
                            p.crossFadeTo( 2 );
                        }
                    }
                    p.updateChild();
                }
            }
            // Knockback pushes the player against the stored direction at 1.5 times its length and
            // snaps it to the ground each frame, until timeBack reaches zero.
            if ( timeBack > 0 ) {
                timeBack -= Time.deltaTime;

                Vector3 mtarget = backDirection;

                mtarget.Normalize();

                p.updateMoveToDirection( -mtarget * 1.5f );
                setGroundTransform( p.getTransform().gameObject );
            }
            // Keeps the player's model at the position of the moving child.
            p.getTransform().position = t.position;
            if ( dirShoot != Vector2.zero ) {
                if ( canShoot() ) {
                    // Mounted gun: the player's own gun is hidden and the mounted gun turns toward
                    // the aim on its marker's up. The player is pulled to 1 unit behind it and
                    // fires weapon 6 from its Fire child.
                    if ( near != null ) {
                        if ( p.gunTransform != null ) {
                            Transform rotGun = p.gunTransform.parent.parent;
                            if ( rotGun.gameObject.activeSelf ) {

                                rotGun.gameObject.SetActive( false );

                            }
                        }

                        if ( timeBack <= 0 ) {
                            Transform poss = nearGunPos();
                            shootDirection = target.transform.rotation * new Vector3( dirShoot.x, 0, dirShoot.y );
                            shootDirection.Normalize();
                            Quaternion qqq = Quaternion.FromToRotation( near.transform.up, poss.up ) * near.transform.rotation;
                            near.transform.rotation = qqq;

                            Quaternion dq = Quaternion.FromToRotation( near.transform.forward, shootDirection ) * near.transform.rotation;
                            near.transform.rotation = Quaternion.LerpUnclamped( near.transform.rotation, dq, ( 30 ) * Time.deltaTime * scale() );
                            Vector3 newPos = near.transform.position + ( -near.transform.forward );
                            p.transform.position = Vector3.MoveTowards( p.transform.position, newPos, ( 30 ) * Time.deltaTime * scale() );
                            p.child.transform.position = p.transform.position;
                            p.getTransform().position = p.transform.position;
                            p.getTransform().rotation = near.transform.rotation;
                            if ( !useItem ) {
                                p.shoot( 6, near.transform.Find( "Fire" ) );
                                p.crossFadeTo( 0 );
                            }
                        }
                    }
                    else {

                        // Own weapon: the gun is shown again and the model turns toward the aim,
                        // more slowly with myGun 3, then fires unless an item is being aimed.
                        if ( p.gunTransform != null ) {
                            Transform rotGun = p.gunTransform.parent.parent;

                            if ( !rotGun.gameObject.activeSelf ) {
                                rotGun.gameObject.SetActive( true );
                            }
                        }


                        shootDirection = p.child.transform.rotation * new Vector3( dirShoot.x, 0, dirShoot.y );
                        shootDirection.Normalize();
                        p.getTransform().rotation = Quaternion.FromToRotation( p.getTransform().up, p.child.up ) * p.getTransform().rotation;
                        Quaternion dq = Quaternion.FromToRotation( p.getTransform().forward, shootDirection ) * p.getTransform().rotation;
                        float rotSpeed = 10;
                        if ( myGun == 3 )
                            rotSpeed = 5;
                        p.getTransform().rotation = Quaternion.LerpUnclamped( p.getTransform().rotation, dq, ( rotSpeed ) * Time.deltaTime * scale() );
                        if ( !useItem )
                            p.shoot( myGun, p.gunTransform );
                    }

                }
                else {
                    // On a level without weapons and away from any mounted gun, aiming only turns
                    // the model and no shot is fired.
                    shootDirection = target.transform.rotation * new Vector3( dirShoot.x, 0, dirShoot.y );
                    shootDirection.Normalize();
                    Quaternion dq = Quaternion.FromToRotation( p.getTransform().up, target.transform.up ) * p.getTransform().rotation;
                    dq = Quaternion.FromToRotation( p.getTransform().forward, shootDirection ) * dq;
                    dq = Quaternion.FromToRotation( p.getTransform().up, target.transform.up ) * p.getTransform().rotation;
                    dq = Quaternion.FromToRotation( p.getTransform().forward, shootDirection ) * dq;
                    float rotSpeed = 10;
                    if ( myGun == 3 )
                        rotSpeed = 3;
                    p.getTransform().rotation = Quaternion.LerpUnclamped( p.getTransform().rotation, dq, ( rotSpeed ) * Time.deltaTime * scale() );
                }
            }
            else {
                // With the shoot stick idle, auto-shoot aims at the nearest enemy within 30 units,
                // measured from 1 unit to the player's right, and fires. It is off on weapon-less
                // levels and while aiming an item.
                if ( autoShoot && canShoot() && !levelCannotUseWp() && !useItem ) {
                    Transform enemy = pool.getNearestEnemy( 30 );
                    if ( enemy != null ) {
                        shootDirection = enemy.position - ( p.child.transform.position + p.child.transform.right.normalized );
                        shootDirection.Normalize();
                        p.getTransform().rotation = Quaternion.FromToRotation( p.getTransform().up, p.child.up ) * p.getTransform().rotation;
                        Quaternion dq = Quaternion.FromToRotation( p.getTransform().forward, shootDirection ) * p.getTransform().rotation;
                        float rotSpeed = 10;
                        if ( myGun == 3 )
                            rotSpeed = 5;
                        p.getTransform().rotation = Quaternion.LerpUnclamped( p.getTransform().rotation, dq, ( rotSpeed ) * Time.deltaTime * scale() );
                        if ( !useItem )
                            p.shoot( myGun, p.gunTransform );
                    }
                }
                else {
                    // When not firing, the looping shot sound stops, and with myGun 5 the plasma
                    // charge effect and sound 56 stop too.
                    p.setLoopSound( false );
                    if ( myGun == 5 && BulletMn.Instance().plasmaCharge != null ) {
                        BulletMn.Instance().plasmaCharge.SetActive( false );
                        sound.StopSound( 56 );

                    }
                }
            }
            if ( p.child == null ) {
                return;
            }
            // The camera follows the player's child at up to 200 units and 100 degrees per second,
            // times scale().
            Transform targetCam = p.child;
            Vector3 desiredPosition = targetCam.TransformPoint( 0, getCamDis(), -1 );
            this.transform.position = Vector3.MoveTowards( this.transform.position, desiredPosition, Time.deltaTime * 200 * scale() );

            Quaternion desiredRotation = Quaternion.LookRotation( targetCam.position - this.transform.position, targetCam.up );
            this.transform.rotation = Quaternion.RotateTowards( this.transform.rotation, desiredRotation, Time.deltaTime * 100 * scale() );

            // The shake is applied after the camera moves, so the parent rig gets the offset.
            checkShaking();


            // Time release: time drops to 0.05 while both sticks are idle and the player is alive,
            // and any stick input brings it back to 1.
            if (canUseTimeRelease()) {
                if ( dirMove == Vector2.zero && dirShoot == Vector2.zero&& p.getHp() > 0) {
                    Time.timeScale = 0.05f;
                }
                else {
                    Time.timeScale = 1;
                }
            }
        }
        catch {
        }
    }

    /// <summary>
    /// Time release is allowed only when the game is not paused, no energy burst is running, the
    /// player is alive, slow motion is over and the level is at least 5 seconds in. In the tutorial
    /// it also needs the heal stage finished and less than 60 seconds played.
    /// </summary>
    private bool canUseTimeRelease() {
        if (!isPause && !useTime && p.getHp() > 0 && timeSlow == 0)
            if (!isTutorial || isTutorial && alreadyItem2 && totalTime < 60)
                if (totalTime >= 5)
                    return true;
        return false;
    }


    /// <summary>
    /// Levels 15, 17 and 29 have no personal weapon; only mounted guns can fire there.
    /// </summary>
    public static bool levelCannotUseWp() {
        if ( level == 15 ) {
            return true;
        }
        if ( level == 17 ) {
            return true;
        }
        if ( level == 29 ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Camera height above the player by level: 30 by default, and 40 for levels 11 to 14, 28 and
    /// 29. Levels 15, 16, 18, 19 and 20 use 35, and level 25 uses 50.
    /// </summary>
    private float getCamDis() {
        float cdis = 30;
        if ( level == 11
            || level == 12
            || level == 13
            || level == 14
            || level == 28
            || level == 29
            ) {
            cdis = 40;
        }
        if ( level == 15 || level == 20 ) {
            cdis = 35;
        }
        if ( level == 16 || level == 18 || level == 19 ) {
            cdis = 35;
        }
        if ( level == 25 ) {
            cdis = 50;
        }
        return cdis;
    }

    /// <summary>
    /// Shooting is always allowed except on weapon-less levels, where a mounted gun must be within
    /// 5 units.
    /// </summary>
    private bool canShoot() {
        if ( levelCannotUseWp() ) {
            if ( nearGun() != null ) {
                return true;
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the first mounted gun in list order within 5 units of the player, or null.
    /// </summary>
    private GameObject nearGun() {
        for ( int i = 0; i < guns.Count; i++ ) {
            Transform target = guns[i].transform;
            if ( Vector3.Distance( p.transform.position, target.position ) <= 5 ) {
                return target.gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// Same search over the gun markers, giving the marker whose up the mounted gun aligns with.
    /// </summary>
    private Transform nearGunPos() {
        for ( int i = 0; i < pos.Count; i++ ) {
            Transform target = pos[i];
            if ( Vector3.Distance( p.transform.position, target.position ) <= 5 ) {
                return target;
            }
        }
        return null;
    }

    bool enemySpotSound = false;

    /// <summary>
    /// Ends the level early when its time limit has not been reached yet. Example: at 70 seconds
    /// with a limit of 180, the limit and the pickup time both become 70, so waves stop at once. If
    /// the limit has already passed, both go back to 180.
    /// </summary>
    public void setCurrMaxTime() {
        if ( maxTimeUpdate > totalTime ) {
            maxTimeUpdate = totalTime;
        }
        else {
            maxTimeUpdate = 180;
        }
        timeShipBack = maxTimeUpdate;
    }

    /// <summary>
    /// Direction of the last knockback; the player is pushed the opposite way.
    /// </summary>
    Vector3 backDirection;
    /// <summary>
    /// Starts a knockback lasting speed seconds, pushing the player opposite to pos. A call made
    /// while one is running is ignored, and a zero vector is replaced by this object's forward.
    /// Example: moveBack(dir, 0.3f) pushes away from dir for 0.3 seconds.
    /// </summary>
    public void moveBack( Vector3 pos, float speed ) {
        if ( timeBack > 0 ) {
            return;
        }
        if ( pos == Vector3.zero ) {
            pos = transform.forward;
        }
        backDirection = pos;
        timeBack = speed;
    }
}
