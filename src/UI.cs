/*
 * Runs a menu canvas for choosing a level and opening the upgrade and shop panels. The first Start
 * loads the upgrade and shop prefabs, finds "Main", and keeps them in static fields that later
 * instances reuse. The button handlers switch which of these panels is active. The level picked is
 * the currLevel entry of the levelPlanet row chosen by the child ScrollSnapRect's current page.
 * playerGame loads that entry through Fader and also stores it in Main.level.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class UI : MonoBehaviour
{
    public static bool isStart = false;
    public static Camera c;
    public static int currLevel = 0;
    public static string[] mapName = new string[] { "Map0", "Map1", "Map2", "Map3", "Map4", "Map5" };
    /// <summary>
    /// Each row belongs to one ScrollSnapRect page, and rows differ in length. Each entry is the
    /// number that playerGame appends to "level" to name the scene.
    /// </summary>
    public static int[][] levelPlanet = new int[][]{
        new int[]{1,9},
        new int[]{0,4},
        new int[]{2,5,6},
        new int[]{3,7},
        new int[]{8,10},
        new int[]{12,13},
        new int[]{11,14},

    };
    public static SoundMn sound;//讓中控的音效管理元件，給其他地方可以使用,靜態宣告
    public static GameObject weapon;
    public static GameObject charactor;
    public static GameObject main;
    GameObject playerUI;
    public float index = 0;
    public void Awake()
    {
         
        Fader.Instance.FadeOut(1f);
         
    }
    // Start is called before the first frame update
    void Start()
    {



         
        // The fields are static, so only the first Start across all instances loads the prefabs
        // and sets c. Later instances reuse those objects.
        if (charactor == null)
        {
             
            charactor = Lib.loadGameObj(Lib.loadResource("prefabs/Upgrade"));
            weapon = Lib.loadGameObj(Lib.loadResource("prefabs/Shop"));
            main = GameObject.Find("Main");
            charactor.SetActive(false);
            weapon.SetActive(false);

            c = GetComponent<Canvas>().worldCamera;
        }
        
        // A "boneUI" child switches this canvas to the "CameraUI" camera and hides main. Update
        // then spins that child slowly.
        if (transform.Find("boneUI") != null)
        {
            playerUI = transform.Find("boneUI").gameObject;
            GetComponent<Canvas>().worldCamera = GameObject.Find("CameraUI").GetComponent<Camera>();
            main.SetActive(false);
        }
        showAllButton();
        isStart = false;
        sound = gameObject.GetComponent<SoundMn>();
        GameObject soundgame = GameObject.Find("Sound");
        // The array is rebuilt on every Start from the children of "Sound", in hierarchy order.
        // The indices passed to PlaySound therefore follow that child order.
        sound.SoundAudioSources = new AudioSource[soundgame.transform.childCount];
        for (int i = 0; i < soundgame.transform.childCount; i++)
        {
            sound.SoundAudioSources[i] = soundgame.transform.GetChild(i).GetComponent<AudioSource>();
        }
         
    }

    // Update is called once per frame
    void Update()
    {
        if (playerUI != null)
        {
            playerUI.transform.Rotate(new Vector3(0, 10 * Time.deltaTime, 0));
        }
        // index only moves in whole steps and is clamped to 0..mapName.Length-1, which is 0..5.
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
    }

    public void goToShop()
    {
        charactor.SetActive(false);
        weapon.SetActive(true);
        main.SetActive(false);
        sound.PlaySound(15);
    }
    public void goToChar()
    {
        charactor.SetActive(true);
        weapon.SetActive(false);
        main.SetActive(false);
        sound.PlaySound(15);
    }

    /// <summary>
    /// Deactivating this object also stops its Update until it is shown again.
    /// </summary>
    public void close()
    {
        gameObject.SetActive(false);
        main.SetActive(true);
        sound.PlaySound(15);
    }
    void hideAllButton()
    {
        transform.Find("Button").gameObject.SetActive(false);
        Transform left = transform.Find("left");
        if (left != null)
        {
            left.gameObject.SetActive(false);
        }
        Transform right = transform.Find("right");
        if (right != null)
        {
            right.gameObject.SetActive(false);
        }
    }
    void showAllButton()
    {
        transform.Find("Button").gameObject.SetActive(true);
        Transform left = transform.Find("left");
        if (left != null)
        {
            left.gameObject.SetActive(true);
        }
        Transform right = transform.Find("right");
        if (right != null)
        {
            right.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The upper bound comes from the current page's row. On page 2, which has three entries,
    /// currLevel stops at 2 and the label reads "Level 3".
    /// </summary>
    public void levelUp()
    {
        currLevel++;
        int planet = GetComponentInChildren<ScrollSnapRect>().getCurrPage();
        if (currLevel > UI.levelPlanet[planet].Length - 1)
        {
            currLevel = UI.levelPlanet[planet].Length - 1;
        }
        transform.Find("Button").GetComponentInChildren<Text>().text = "Level " + (currLevel + 1);
        sound.PlaySound(15);
    }
    /// <summary>
    /// Only the lower bound of 0 is checked here. The page's row length is not involved.
    /// </summary>
    public void levelDown()
    {
        currLevel--;
        if (currLevel < 0)
        {
            currLevel = 0;
        }
        transform.Find("Button").GetComponentInChildren<Text>().text = "Level " + (currLevel + 1);
        sound.PlaySound(15);
    }
    public void playerGame()
    {
        int planet = GetComponentInChildren<ScrollSnapRect>().getCurrPage();
        // The scene name is "level" plus the chosen entry, so planet 2 at currLevel 1 loads
        // "level5". A level raised on a longer row is clamped to this planet's row.
        if (currLevel > UI.levelPlanet[planet].Length - 1)
        {
            currLevel = UI.levelPlanet[planet].Length - 1;
        }
        Fader.Instance.FadeIn(2f).LoadLevel("level" + UI.levelPlanet[planet][currLevel]).FadeOut(1f);
        // Main.level receives the same entry as the scene being loaded. For page 2 at currLevel 1
        // that is 5.
        Main.level = UI.levelPlanet[planet][currLevel];
        Debug.Log("level = " + Main.level);
        hideAllButton();
        // isStart stays true until a later Start resets it to false.
        isStart = true;
        Main.isInitShip = true;
        sound.PlaySound(15);
    }
}
