/*
 * Drives the end-of-level screen. setWin picks the win or lose panel. setMoney sets the score
 * target, which Update animates toward each frame. setArrayWin records completed missions, counts
 * new stars, and persists level and page unlock jumps and mission flags through Rms. Awake must
 * run first, because it finds the child objects that the other methods use. unlockGun plays a
 * delayed gun-unlock reveal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    private Transform effect;
    public bool isWin;
    private GameObject win;
    private GameObject lose;
    /// <summary>
    /// One entry per mission, where 1 means completed in this run; setArrayWin reads at least four
    /// entries.
    /// </summary>
    private int[] arrayWin;
    private string[] arrayInfo;
    private Text score;
    private float money;
    private float totalMoney;
    private float delay;
    private static int deadCount;
    /// <summary>
    /// Count of mission lines lit so far, used as the score multiplier shown on a win.
    /// </summary>
    private int sub;
    private float tt;
    private Transform home;
    private Transform restart;
    /// <summary>
    /// Seconds before the Home and Restart buttons start growing in.
    /// </summary>
    private float timeEnable = 2f;
    public void setArrayWin(int[] a, string[] info)
    {
        arrayWin = a;
        arrayInfo = info;
        Transform mission = this.transform.Find("Mission");
        for (int i = 0; i < mission.childCount; i++)
        {
            mission.GetChild(i).GetComponent<Text>().text = info[i];
            mission.GetChild(i).GetComponent<Text>().color = Color.grey;
        }

        int star = 0;
        int lengthMission = 0;
        if (!Main.isTutorial)
        {
            for (int i = 0; i < a.Length; i++)
            {
                // A star counts only when a completed mission was not already marked complete;
                // lengthMission counts all completed missions.
                if (a[i] == 1 && MainUI.getCurrMissionByIndex(i) != 1)
                {
                    star++;
                }
                if(a[i]==1)
                {
                    lengthMission++;
                }
            }
        }
        else
        {
            // The tutorial always reports two completed missions to the star effect.
            lengthMission = 2;
        }
        if(GetComponentInChildren<starFxController>()!=null)
        {
             GetComponentInChildren<starFxController>().ea=lengthMission;
        }
        if (star >= 1 && !Main.isTutorial)
        {
            // Sets the next-level jump only when a next level exists on the current page and its
            // lockMap entry is true.
            if (MainUI.currLevel < MainUI.lockMap[MainUI.currPage].Length - 1 && MainUI.lockMap[MainUI.currPage][MainUI.currLevel + 1])
            {
                MainUI.jumToNextLevel = true;
                Rms.saveRMSInt("jumToNextLevel", 1);
            }

            int pageLock = 0;
            bool pageBefore = true;
            // Finds the first page whose lockMap entry at index 0 is true; if none is found,
            // pageLock stays 0 and the page check is skipped.
            for (int i = 0; i < MainUI.lockMap.Length; i++)
            {
                if (MainUI.lockMap[i][0])
                {
                    pageLock = i;
                    break;
                }
            }
            if (pageLock - 1 >= 0)
            {
                if (pageLock - 1 <= MainUI.lockMap.Length - 1)
                {
                    // pageBefore turns false if any level on the previous page has a true lockMap
                    // entry.
                    for (int i = 0; i < MainUI.lockMap[pageLock - 1].Length; i++)
                    {
                        if (MainUI.lockMap[pageLock - 1][i])
                        {
                            pageBefore = false;
                        }
                    }
                }
                int[][][] f = MainUI.star;
                int n = pageLock - 1;
                int l = MainUI.lockMap[n].Length - 1;
                bool hasStar = false;
                // The previous page's last level must hold a nonzero star entry, or the page jump
                // is not allowed.
                for (int i = 0; i < f[n][l].Length; i++)
                {
                    if (f[n][l][i] != 0)
                    {
                        hasStar = true;
                        break;
                    }
                }

                if (!hasStar)
                {
                    pageBefore = false;
                }
                // For example, with pageLock 2, page 2 is flagged as the jump target only if page
                // 1 passed the checks above and the total stars meet starRequire[1].
                if (pageBefore && MainUI.getTotalStar() >= MainUI.starRequire[pageLock - 1] && MainUI.lockMap[pageLock][0] && !MainUI.lockMap[pageLock - 1][MainUI.levelPlanet[pageLock - 1].Length - 1])
                {
                    MainUI.jumToNextPage = true;
                    MainUI.pageToJump = pageLock;
                    Rms.saveRMSInt("pageToJump", pageLock);
                    Rms.saveRMSInt("jumToNextPage", 1);
                    Rms.saveRMSInt("totalStar", MainUI.getTotalStar());
                }
            }

        }
        print("star check =" + lengthMission);
        if (lengthMission >= 1 && !Main.isTutorial)
        {
            // Persists each completed mission as "m0" to "m3" and leaves flags already set
            // unchanged.
            for (int i = 0; i < 4; i++)
            {
                int missionbefore = Rms.loadRMSInt("m" + i);
                if (a[i] == 1 && missionbefore != 1)
                {
                    Rms.saveRMSInt("m" + i, 1);
                }
                Debug.Log("mission comple= " + a[i]);
            }
            Rms.saveRMSInt("missionComplete", 1);
            MainUI.missionComplete = a;
        }
    }

    void Awake()
    {

        home = this.transform.Find("Home");
        restart = this.transform.Find("Restart");

        // Clears the jump flags each time a new end screen is created, before setArrayWin may set
        // them again.
        MainUI.jumToNextLevel = false;
        MainUI.jumToNextPage = false;
        effect = this.transform.Find("Complete/Effect");
        win = this.transform.Find("Complete").gameObject;
        lose = this.transform.Find("Lose").gameObject;

        score = this.transform.Find("Score").GetComponentInChildren<Text>();
        // money starts at 0, so the score label shows 0 until Update animates it toward
        // totalMoney.
        score.text = money + string.Empty;
    }

    public void setMoney(int mn)
    {
        totalMoney = mn;
    }

    void Start()
    {
    }

    private void scaleToOne(Transform tr)
    {
        if (tr.localScale.x < 1)
        {
            // Grows the scale by 5 units per second, reaching full size in about 0.2 seconds from
            // zero.
            tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one, 5 * Time.deltaTime);
        }
        else
        {
            tr.localScale = Vector3.one;
        }
    }

    void Update()
    {
        tt += Time.deltaTime;
        if (tt > timeEnable)
        {
            scaleToOne(home);
            scaleToOne(restart);
        }
        if (isWin)
        {
            if (money != totalMoney)
            {
                // Eases toward the target and snaps once within 1, so the count always ends at
                // totalMoney exactly.
                money = Mathf.Lerp(money, totalMoney, 5 * Time.deltaTime);
                if (Mathf.Abs(money - totalMoney) <= 1f)
                {
                    money = totalMoney;
                }
            }
            int tem = sub;
            if (InApp.alreadyX2Money)
            {
                // For example, with two missions lit and alreadyX2Money set, the label shows "x4";
                // with one mission lit it shows "x2".
                tem = sub * 2;
            }
            score.text = (int)money + (tem >= 2 ? "x" + tem : string.Empty);
            effect.Rotate(new Vector3(0, 0, 100 * Time.deltaTime));
            delay += Time.deltaTime;
            // Lights at most one grey completed mission line every half second, increasing the
            // multiplier each time.
            if (delay > 0.5f)
            {
                delay = 0;
                Transform mission = this.transform.Find("Mission");
                for (int i = 0; i < arrayInfo.Length; i++)
                {
                    if (arrayWin[i] == 1 && mission.GetChild(i).GetComponent<Text>().color == Color.grey)
                    {
                        mission.GetChild(i).GetComponent<Text>().color = Color.white;
                        sub++;
                        break;
                    }
                }
            }
        }
        else
        {
            if (money != totalMoney)
            {
                // On a loss the count moves faster and snaps once within 100.
                money = Mathf.Lerp(money, totalMoney, 20 * Time.deltaTime);
                if (Mathf.Abs(money - totalMoney) <= 100f)
                {
                    money = totalMoney;
                }
            }
            score.text = (int)money + string.Empty;
        }
    }

    IEnumerator IUnlockgun(int gun)
    {
        int star = 0;
        for (int i = 0; i < arrayWin.Length; i++)
        {
            if (arrayWin[i] == 1)
            {
                star++;
            }
        }
        // The wait grows with completed missions; for example, three missions give a 3-second
        // delay.
        yield return new WaitForSeconds(1.5f + star * 0.5f);
        this.transform.Find("Mission").gameObject.SetActive(false);
        this.transform.Find("Score").gameObject.SetActive(false);
        Transform gTrans = this.transform.Find("Complete/Star/bone/StarAll").GetChild(4);
        gTrans.gameObject.SetActive(true);
        gTrans.Find("Image").gameObject.SetActive(false);
        // The gun index is 1-based, so gun 1 uses spriteGun[0].
        gTrans.GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex", LoadResources.spriteGun[gun - 1]);
        gTrans.GetChild(0).GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex", LoadResources.spriteGun[gun - 1]);
        yield return new WaitForSeconds(0.3f);
        gTrans.Find("Image").gameObject.SetActive(true);
        gTrans.GetComponentInChildren<Text>().text = "UNLOCK " + Gun.getGun(gun).getName().ToUpper();
        gTrans.GetComponent<AudioSource>().Play();
    }

    public void unlockGun(int gun)
    {
        Rms.saveRMSInt("gunUnlockNew" + gun, 1);
        this.StartCoroutine(IUnlockgun(gun));
        // Delays the buttons to 3 seconds; setWin(true) resets this to 2, so setWin must be called
        // first.
        timeEnable = 3f;
    }

    public void setWin(bool w)
    {
        if (w)
        {
            timeEnable = 2f;
            isWin = true;
            win.SetActive(true);
            lose.SetActive(false);
            // On a win, the buttons start at zero scale so Update can grow them in after
            // timeEnable.
            home.localScale = Vector3.zero;
            restart.localScale = Vector3.zero;
        }
        else
        {
            isWin = false;
            win.SetActive(false);
            lose.SetActive(true);
        }
    }
}
