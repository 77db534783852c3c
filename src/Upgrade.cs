/*
 * Runs the upgrade screen, where guns and items are shown in one shared grid list and one detail
 * panel, alongside a timed character HP upgrade, a rewarded-video gift with a cooldown and an
 * animated money counter. init must run first: it resolves every transform and text reference,
 * loads the saved money and timer starts, opens the gun tab and lays out the HP pips. After that,
 * button handlers (selectGun, selectItem, buyItem, setWaitToNextHpLevel, showVideoReward) change
 * state, and Update redraws it each frame. Money, the HP and reward timers and the HP refresh flag
 * are static, so the static timer methods can advance them without a screen instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{

    /// <summary>
    /// Reward cooldown: 10 * 360 = 3600. updateTimeReward compares it with the time elapsed since
    /// currSecondWaitReward, so both must be in the units that Lib.getCurrDateTime returns.
    /// </summary>
    private static long secondMustWaitReward = 10L * 360L;

    private TextMove dialog;

    /// <summary>
    /// HP upgrade cost. setHpLevel replaces this starting value from the saved HP level before it
    /// is ever shown.
    /// </summary>
    private static int currPrice = 10;
    /// <summary>
    /// Cost of skipping the running HP wait. updateHp recomputes it every frame while the wait is
    /// active.
    /// </summary>
    private static int moneyToFastUpdate = 10;
    /// <summary>
    /// Length of the HP upgrade wait. setHpLevel replaces it, and updateHpTimeUpgrade measures the
    /// remaining time against it.
    /// </summary>
    private static long secondMustWait = 2 * 60L;

    private Transform bone;
    public static Sprite focusButton;
    public static Sprite unFocusButton;
    private Transform list;
    private Transform detail;
    public static bool isShow;
    private Transform back;

    private Text timeUpgrade;
    private Text moneyRequire;
    private Text moneyBuy;
    private Text timeHpUpgrade;
    private Text moneyHpRequire;
    private Text timeReward;

    /// <summary>
    /// 0 while the gun tab is open and 1 while the item tab is open. Update uses it to choose which
    /// price and timer labels to fill.
    /// </summary>
    private int type = 0;

    public Item item;
    public Gun gun;

    /// <summary>
    /// While true, Update turns the character model toward vRotateTo. timeRotate caps each turn at
    /// two seconds.
    /// </summary>
    private bool rotateBone = false;
    private Vector3 vRotateTo;
    private float timeRotate = 0f;

    /// <summary>
    /// True when selectGun switched to a different gun. Together with isRefresh it makes the stat
    /// bars jump straight to their values instead of carrying over the old gun's bars.
    /// </summary>
    private bool haveChangegun = false;

    /// <summary>
    /// Timestamp of the last reward claim. A value above zero means the cooldown is running, and -1
    /// means it has ended. It is loaded from "waitReward" in init.
    /// </summary>
    private static long currSecondWaitReward;
    private static long currSecondRemainReward;

    /// <summary>
    /// Start timestamp of the HP upgrade wait, kept under the same rules as the reward timer and
    /// loaded from "waitLevelHpNew2". currSecondRemain holds the remaining time computed from it.
    /// </summary>
    private static long currSecondWait;
    private static long currSecondRemain;

    private static int notifyHP = 0;

    private Transform charHp;
    private static Text moneyText;

    /// <summary>
    /// totalMoney is the real balance and is the only value that addMoney changes and saves.
    /// lastMoney trails it so that updateFillMoney can count the display up or down.
    /// </summary>
    public static float totalMoney;
    public static float lastMoney;
    /// <summary>
    /// Tutorial progress flags, tested in order by updateTutorial. Each one becomes true after a
    /// timer runs out or after the player does the requested action (upgrade started, upgrade
    /// finished, item tab opened).
    /// </summary>
    private bool alreadySelect = false;
    private bool alreadyUpgrade = false;
    private bool alreadyTime = false;
    private bool alreadyTime2 = false;
    private bool alreadyItem = false;
    private bool alreadyBack = false;

    /// <summary>
    /// Index of the next tutorial hint. Each step's setup body checks it and then increments it, so
    /// the setup runs once even though updateTutorial is called every frame.
    /// </summary>
    private int stepTut = 0;
    private float timeTut = 0f;

    public static bool isFinishTutorial = false;

    private Transform focus;

    void Start()
    {

    }

    public int getType()
    {
        return type;
    }

    /// <summary>
    /// A single level-up particle object that is re-parented onto whichever pip just lit. This
    /// means only one effect can show at a time, and each select method hides it first.
    /// </summary>
    Transform levelEff;
    /// <summary>
    /// With on set, parents the effect to parent at its origin, restarts its particles and plays
    /// two sounds. With on cleared, parent is ignored, which is why callers pass null.
    /// </summary>
    private void setEffectLevel(bool on, Transform parent)
    {
        if (on)
        {
            levelEff.gameObject.SetActive(true);
            levelEff.transform.SetParent(parent);
            levelEff.transform.localPosition = Vector3.zero;
            Lib.reActiveParticle(levelEff.gameObject);

            MainUI.sound.PlaySound(51);
            MainUI.sound.PlaySound(69);
        }
        else
        {
            levelEff.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches to the gun tab, hides the item previews, marks grid slots below the saved
    /// "gunUnlock" count as unlocked and then selects gun 0 without rotating the model.
    /// </summary>
    public void setTabGun()
    {
        setEffectLevel(false, null);

        Transform item = transform.Find("Item");
        for (int i = 0; i < item.childCount; i++)
        {
            item.GetChild(i).gameObject.SetActive(false);
        }

        type = 0;
        detail.Find("Item").GetComponent<Image>().sprite = unFocusButton;
        detail.Find("Weapon").GetComponent<Image>().sprite = focusButton;
        detail.Find("DetailWp").gameObject.SetActive(true);
        detail.Find("DetailItem").gameObject.SetActive(false);
        int gunCanUnlock = Rms.loadRMSInt("gunUnlock");

        // A missing key reads as -1, so only the first gun is unlocked. For example, a saved value
        // of 3 leaves slots 0 to 2 unlocked and locks slots 3 and above.
        if (gunCanUnlock == -1)
        {
            gunCanUnlock = 1;
        }

        for (int i = 0; i < list.childCount; i++)
        {
            // Slot 5 is hidden by the item tab, which has only five entries, so it is shown again
            // here.
            if (i == 5)
            {
                list.GetChild(i).gameObject.SetActive(true);
            }
            // Child 2 of each slot is its lock overlay. selectGun later reads whether the overlay
            // is active to decide between showing the unlock text and showing the stats.
            if (i < gunCanUnlock)
            {
                list.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                list.GetChild(i).GetChild(2).gameObject.SetActive(true);
            }

            list.GetChild(i).Find("New").gameObject.SetActive(false);

            // Child 1 holds two alternate labels: child 0 is used on the gun tab, and child 1
            // shows the item count on the item tab.
            list.GetChild(i).GetChild(1).GetChild(0).gameObject.SetActive(true);
            list.GetChild(i).GetChild(1).GetChild(1).gameObject.SetActive(false);
        }
        selectGun(0, false);
    }

    /// <summary>
    /// Switches to the item tab. Grid slots 0 to 4 become items: their lock overlays are set, their
    /// counts are shown as "x" plus the number, each item is initialised and item 0 is selected.
    /// </summary>
    public void setTabItem()
    {
        if (MainUI.isTutorial)
        {
            // Opening this tab is the action the tutorial's item step waits for.
            alreadyItem = true;
        }

        type = 1;
        detail.Find("Text").GetComponent<Text>().text = string.Empty;
        detail.Find("Item").GetComponent<Image>().sprite = focusButton;
        detail.Find("Weapon").GetComponent<Image>().sprite = unFocusButton;
        detail.Find("DetailWp").gameObject.SetActive(false);
        detail.Find("DetailItem").gameObject.SetActive(true);

        int unlockItem = Rms.loadRMSInt("itemUnlock");
        unlockItem = 5;
        list.GetChild(5).gameObject.SetActive(false);
        for (int i = 0; i < 5; i++)
        {

            if (i < unlockItem)
            {
                list.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                list.GetChild(i).GetChild(2).gameObject.SetActive(true);
            }

            list.GetChild(i).GetChild(1).GetChild(0).gameObject.SetActive(false);
            list.GetChild(i).GetChild(1).GetChild(1).gameObject.SetActive(true);
            list.GetChild(i).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "x" + Item.getItem(i).getNum() + string.Empty;
            // Item 4 gets no count label. selectItem also hides its Buy button, so it cannot be
            // bought here.
            if (i == 4)
            {
                list.GetChild(i).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }

        for (int i = 0; i < Item.items.Count; i++)
        {
            Item.items[i].init();
        }
        selectItem(0);
    }

    /// <summary>
    /// Hides the dialog for a null or empty hint and shows it otherwise. The text is always passed
    /// on, and maxTime controls how long TextMove keeps it.
    /// </summary>
    public void setHint(string hint, float maxTime)
    {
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
    public void setHint(string hint)
    {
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
    /// The four getFill methods map a gun ID and level to a 0-to-1 bar fill for the stat panel.
    /// Each ID has either a fixed value or a base plus a per-level step. For example, gun 0 at
    /// level 5 has a reload fill of 0.3 + 0.006 * 5 = 0.33. An ID not listed gives 0.
    /// </summary>
    private float getFillSpeedByGun(Gun g)
    {
        float fillSpeed = 0f;

        if (g.getID() == 0)
        {
            fillSpeed = 0.3f + 0.006f * g.getLevel();
        }

        if (g.getID() == 1)
        {
            fillSpeed = 0.15f + 0.005f * g.getLevel();
        }

        if (g.getID() == 3)
        {
            fillSpeed = 0.1f;
        }

        if (g.getID() == 2)
        {
            fillSpeed = 0.1f;
        }

        if (g.getID() == 4)
        {
            fillSpeed = 1f;
        }

        if (g.getID() == 5)
        {
            fillSpeed = 0.9f;
        }

        return fillSpeed;
    }

    /// <summary>
    /// Ammo-count bar. IDs 4 and 5 stay at 0.1 whatever their level.
    /// </summary>
    private float getFillNumByGun(Gun g)
    {
        float fillNum = 0f;

        if (g.getID() == 0)
        {
            fillNum = 0.1f + 0.008f * g.getLevel();
        }

        if (g.getID() == 1)
        {
            fillNum = 0.25f + 0.025f * g.getLevel();
        }

        if (g.getID() == 3)
        {
            fillNum = 0.2f + 0.0275f * g.getLevel();
        }

        if (g.getID() == 2)
        {
            fillNum = 0.1f + 0.008f * g.getLevel();
        }

        if (g.getID() == 4)
        {
            fillNum = 0.1f;
        }

        if (g.getID() == 5)
        {
            fillNum = 0.1f;
        }

        return fillNum;
    }

    /// <summary>
    /// Damage bar. For example, gun 5 at level 10 gives 0.6 + 0.04 * 10 = 1.0, the full bar.
    /// </summary>
    private float getFillDamageByGun(Gun g)
    {
        float fillDamage = 0f;

        if (g.getID() == 0)
        {
            fillDamage = 0.1f + 0.005f * g.getLevel();
        }

        if (g.getID() == 1)
        {
            fillDamage = 0.2f + 0.0133f * g.getLevel();
        }

        if (g.getID() == 3)
        {
            fillDamage = 0.15f + 0.0175f * g.getLevel();
        }

        if (g.getID() == 2)
        {
            fillDamage = 0.35f + 0.0175f * g.getLevel();
        }

        if (g.getID() == 4)
        {
            fillDamage = 0.25f + 0.035f * g.getLevel();
        }

        if (g.getID() == 5)
        {
            fillDamage = 0.6f + 0.04f * g.getLevel();
        }

        return fillDamage;
    }

    /// <summary>
    /// Fire-rate bar. IDs 3 and 4 are fixed, so their current and next bars always match.
    /// </summary>
    private float getFillRateByGun(Gun g)
    {
        float fillRate = 0f;

        if (g.getID() == 0)
        {
            fillRate = 0.3f + 0.008f * g.getLevel();
        }

        if (g.getID() == 1)
        {
            fillRate = 0.1f + g.getLevel() * 0.0066f;
        }

        if (g.getID() == 3)
        {
            fillRate = 0.85f;
        }

        if (g.getID() == 2)
        {
            fillRate = 0.1f + g.getLevel() * 0.025f;
        }

        if (g.getID() == 4)
        {
            fillRate = 1f;
        }
        if (g.getID() == 5)
        {
            fillRate = 0.1f + 0.01f * g.getLevel();
        }

        return fillRate;
    }

    /// <summary>
    /// Shows item index in the detail panel: its name, its info text and its Buy button and price,
    /// the Update button unless the item is at max level, and its level pips. A pending isRefresh
    /// plays the level effect on the highest lit pip.
    /// </summary>
    public void selectItem(int index)
    {
        // The "Item" preview holds only items 0 to 3. For index 4 the previous preview is left as
        // it is.
        if (index < 4)
        {
            Transform itemBuy = transform.Find("Item");
            for (int i = 0; i < itemBuy.childCount; i++)
            {
                if (i == index)
                {
                    itemBuy.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    itemBuy.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        setEffectLevel(false, null);

        // Update calls this method again whenever the selected item's isRefresh is set. Clearing
        // the flag at the end stops that from repeating every frame.
        item = Item.items[index];
        focus.SetParent(list.GetChild(index));
        focus.transform.localPosition = Vector3.zero;

        detail.Find("Name").GetComponent<Text>().text = item.getName();
        detail.Find("Update").gameObject.SetActive(true);
        if (item.getLevel() == item.getMaxLevel())
        {
            detail.Find("Update").gameObject.SetActive(false);
        }

        Transform detailItem = detail.Find("DetailItem").GetChild(0);
        detail.Find("DetailItem/Info").GetComponent<Text>().text = AllText.itemInfo[index];

        // Buying is offered only below the carry limit, and never for item 4.
        if (item.getNum() >= item.getMaxNum() || index == 4)
        {
            detail.Find("DetailItem/Buy").gameObject.SetActive(false);
        }
        else
        {
            detail.Find("DetailItem/Buy").gameObject.SetActive(true);
            detail.Find("DetailItem/Buy").GetComponentInChildren<Text>().text = item.getPrice() + string.Empty;
        }

        Transform lv = detailItem.GetChild(0);

        for (int i = 0; i < lv.childCount; i++)
        {
            // The pips show the level within the current block of ten, and a whole multiple of ten
            // lights all of them. For example, level 0 lights 0 pips, 13 lights 3, and 10 and 20
            // both light 10.
            int litPips = (item.getLevel() > 0 && item.getLevel() % 10 == 0) ? 10 : item.getLevel() % 10;
            if (i < litPips)
            {
                if (item.isRefresh && i == litPips - 1)
                {
                    setEffectLevel(true, lv.GetChild(i));
                }
                lv.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                lv.GetChild(i).gameObject.SetActive(false);
            }
        }
        item.isRefresh = false;
        detailItem.GetChild(1).GetComponent<Text>().text = "LEVEL " + item.getLevel();
    }

    /// <summary>
    /// Makes Gun.guns[index] the current gun. It shows that gun's model, or the rocket box for
    /// index 2, and either the unlock text for a locked slot or the four stat bars (current level
    /// against next level) plus the level pips. When rotate is set, Update then turns the model.
    /// </summary>
    public void selectGun(int index, bool rotate)
    {
        // Compared before gun is replaced. Re-selecting the same gun, as Update does after a
        // refresh, leaves the flag false.
        if (gun != null && gun.getID() != index)
        {
            haveChangegun = true;
        }
        else
        {
            haveChangegun = false;
        }

        gun = Gun.guns[index];

        // Seeing a newly unlocked gun clears its "New" badge. Writing -1 under "gunUnlockNew" plus
        // the index records that it has been seen.
        if (gun.isUnlock)
        {
            gun.isUnlock = false;
            list.GetChild(gun.getID()).Find("New").gameObject.SetActive(false);

            Rms.saveRMSInt("gunUnlockNew" + index, -1);

        }

        rotateBone = rotate;

        Transform weap = bone.Find("ALL/weapon");

        // Gun 2 is shown as the rocket box rather than a model in the weapon holder, and the
        // character faces 0 degrees instead of 180.
        if (index != 2)
        {
            for (int i = 0; i < weap.childCount; i++)
            {
                if (gun.getID() == i)
                {
                    weap.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    weap.GetChild(i).gameObject.SetActive(false);
                }
            }
            vRotateTo = new Vector3(0f, 180f, 0f);

            bone.Find("ALL/Root/Hip_up/Spine/rocketbox").gameObject.SetActive(false);
        }
        else
        {
            bone.Find("ALL/Root/Hip_up/Spine/rocketbox").gameObject.SetActive(true);
            vRotateTo = new Vector3(0f, 0f, 0f);
        }

        setEffectLevel(false, null);

        // A slot whose lock overlay is active shows only the name and the unlock hint. The method
        // then returns before the stats and the focus frame are moved.
        if (list.GetChild(index).GetChild(2).gameObject.activeSelf)
        {
            detail.Find("Text").GetComponent<Text>().text = AllText.unlockGunInfo[index - 1];
            detail.Find("DetailWp").gameObject.SetActive(false);
            detail.Find("Update").gameObject.SetActive(false);
            detail.Find("Name").GetComponent<Text>().text = gun.getName();
            return;
        }

        detail.Find("Text").GetComponent<Text>().text = string.Empty;
        detail.Find("DetailWp").gameObject.SetActive(true);
        detail.Find("Update").gameObject.SetActive(true);

        // A copy of the gun set one level higher supplies the "next" bars, so the difference
        // between the two bars is what an upgrade adds.
        Gun gNext = new Gun();
        gNext.setID(gun.getID());
        gNext.setGun(gun.getLevel() + 1);
        focus.SetParent(list.GetChild(index));
        focus.transform.localPosition = Vector3.zero;

        detail.Find("Name").GetComponent<Text>().text = gun.getName();
        // At max level gNext is the gun itself, so the current and next bars are equal and the
        // Update button is hidden.
        if (gun.getLevel() == gun.getMaxLevel())
        {
            gNext = gun;
            detail.Find("Update").gameObject.SetActive(false);
        }

        // Rows of DetailWp: 0 is damage, 1 is rate, 2 is ammo count, 3 is reload speed, and 4
        // holds the level pips. In rows 0 to 3, child 3 is the current-level bar and child 1 is
        // the next-level bar.
        for (int i = 0; i < 5; i++)
        {
            Transform detailWp = detail.Find("DetailWp").GetChild(i);
            if (i == 0)
            {//damage
                Image imgbarfg = detailWp.GetChild(3).GetComponent<Image>();
                float fillNow = getFillDamageByGun(gun);

                Image imgbarbg = detailWp.GetChild(1).GetComponent<Image>();
                float fillNext = getFillDamageByGun(gNext);

                // After a gun change, fillAmount is set directly so the bars start from this gun's
                // values. FillImage.setFill then receives the target in every case.
                if (gun.isRefresh && haveChangegun)
                {
                    imgbarfg.GetComponent<Image>().fillAmount = fillNow;
                    imgbarbg.GetComponent<Image>().fillAmount = fillNext;
                }

                imgbarfg.GetComponent<FillImage>().setFill(fillNow);
                imgbarbg.GetComponent<FillImage>().setFill(fillNext);

                // After an upgrade, the next-level bar is given a 0.5 second delay so that it
                // changes after the current bar.
                if (gun.isRefresh)
                {
                    imgbarbg.GetComponent<FillImage>().setDelay(0.5f);

                }

            }

            if (i == 1)
            {//rate
                float fillNow = getFillRateByGun(gun);
                float fillNext = getFillRateByGun(gNext);

                detailWp.GetChild(2).GetComponent<Text>().text = string.Empty;

                if (gun.isRefresh && haveChangegun)
                {
                    detailWp.GetChild(3).GetComponent<Image>().fillAmount = fillNow;
                    detailWp.GetChild(1).GetComponent<Image>().fillAmount = fillNext;
                }

                detailWp.GetChild(3).GetComponent<FillImage>().setFill(fillNow);

                detailWp.GetChild(1).GetComponent<FillImage>().setFill(fillNext);

                if (gun.isRefresh)
                {
                    detailWp.GetChild(1).GetComponent<FillImage>().setDelay(0.5f);

                }

            }

            if (i == 3)
            {//speed reload
                detailWp.GetChild(2).GetComponent<Text>().text = string.Empty;

                if (gun.isRefresh && haveChangegun)
                {
                    detailWp.GetChild(3).GetComponent<Image>().fillAmount = getFillSpeedByGun(gun);
                    detailWp.GetChild(1).GetComponent<Image>().fillAmount = getFillSpeedByGun(gNext);
                }

                detailWp.GetChild(3).GetComponent<FillImage>().setFill(getFillSpeedByGun(gun));
                detailWp.GetChild(1).GetComponent<FillImage>().setFill(getFillSpeedByGun(gNext));

                if (gun.isRefresh)
                {
                    detailWp.GetChild(1).GetComponent<FillImage>().setDelay(0.5f);
                }

            }

            if (i == 2)
            {
                //num
                detailWp.GetChild(2).GetComponent<Text>().text = string.Empty;

                if (gun.isRefresh && haveChangegun)
                {
                    detailWp.GetChild(3).GetComponent<Image>().fillAmount = getFillNumByGun(gun);
                    detailWp.GetChild(1).GetComponent<Image>().fillAmount = getFillNumByGun(gNext);
                }

                detailWp.GetChild(3).GetComponent<FillImage>().setFill(getFillNumByGun(gun));
                detailWp.GetChild(1).GetComponent<FillImage>().setFill(getFillNumByGun(gNext));

                if (gun.isRefresh)
                {
                    detailWp.GetChild(1).GetComponent<FillImage>().setDelay(0.5f);
                }

            }

            if (i == 4)
            {
                Transform lv = detailWp.GetChild(0);
                for (int j = 0; j < lv.childCount; j++)
                {
                    // Same block-of-ten rule as selectItem. For example, level 20 lights all 10
                    // pips.
                    int litPips = (gun.getLevel() > 0 && gun.getLevel() % 10 == 0) ? 10 : gun.getLevel() % 10;
                    if (j < litPips)
                    {
                        if (gun.isRefresh && j == litPips - 1)
                        {
                            setEffectLevel(true, lv.GetChild(j));
                            // The refresh is consumed here. Clearing isRefresh, hiding the badge
                            // and writing -1 under "updateNew" plus the ID stop Update from
                            // selecting the gun again and stop init from restoring the flag.
                            gun.isRefresh = false;

                            list.GetChild(gun.getID()).Find("New").gameObject.SetActive(false);

                            Rms.saveRMSInt("updateNew" + gun.getID(), -1);
                        }

                        lv.GetChild(j).gameObject.SetActive(true);
                    }
                    else
                    {
                        lv.GetChild(j).gameObject.SetActive(false);
                    }
                }

                detailWp.GetChild(1).GetComponent<Text>().text = "LEVEL " + gun.getLevel();
            }
        }
    }

    private static long getCurrSecondMustWait()
    {
        return secondMustWait;
    }

    private static int getMoneyToFastUpdate()
    {
        return moneyToFastUpdate;
    }

    private static int getCurrPrice()
    {
        return currPrice;
    }

    private static long getCurrSecondWaitReward()
    {
        return currSecondWaitReward;
    }

    private static long getCurrSecondWait()
    {
        return currSecondWait;
    }

    private static long getRemainSecondWait()
    {
        return currSecondRemain;
    }

    private static long getRemainSecondWaitReward()
    {
        return currSecondRemainReward;
    }

    private void nexHpLevel()
    {
    }

    /// <summary>
    /// Starts a rewarded video only when the reward cooldown is not running and the device has a
    /// network connection. Otherwise it plays the refusal sound or shows the internet hint for 5
    /// seconds.
    /// </summary>
    public void showVideoReward()
    {
        if (currSecondWaitReward > 0)
        {
            MainUI.sound.PlaySound(50);
            return;
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                setHint(AllText.internet, 5f);
                return;
            }

            // The ad is run by a freshly loaded "Admob" prefab with a 15 second lifetime. The
            // money itself is granted by setWaitToReward.
            GameObject g = Lib.loadGameObj(Lib.loadResource("prefabs/Admob"));
            g.name = "Admob";
            g.GetComponent<Admob>().setTimeLive(15f);
            g.GetComponent<Admob>().showRewardVideo();
        }
    }

    /// <summary>
    /// Grants the video reward if no cooldown is running. It stamps the start time, saves it under
    /// "waitReward", colours the timer red, adds the money and shows a hint with the amount.
    /// </summary>
    public void setWaitToReward()
    {
        if (currSecondWaitReward <= 0)
        {
            currSecondWaitReward = Lib.getCurrDateTime();
            string st = (currSecondWaitReward + string.Empty).ToString();
            Lib.saveDateTime("waitReward", false);

            MainUI.sound.PlaySound(6);

            timeReward.color = Color.red;
            // Integer Random.Range excludes the maximum, so the reward is 2000 to 6999.
            int m = UnityEngine.Random.Range(2000, 7000);
            setHint(AllText.receive + " " + m + " " + AllText.money, 5.0f);
            addMoney(m);
        }
        else
        {
            MainUI.sound.PlaySound(50);
        }
    }

    /// <summary>
    /// Has two modes. With no HP wait running, it pays currPrice and starts the wait. With a wait
    /// running, it pays moneyToFastUpdate to level up at once and ends the wait. Either mode plays
    /// the refusal sound if the balance is too low.
    /// </summary>
    public void setWaitToNextHpLevel()
    {
        if (currSecondWait <= 0)
        {
            if (totalMoney >= currPrice)
            {
                currSecondWait = Lib.getCurrDateTime();
                string st = (currSecondWait + string.Empty).ToString();
                Lib.saveDateTime("waitLevelHpNew2", false);

                addMoney(-currPrice);

                MainUI.sound.PlaySound(53);
                MainUI.sound.PlaySound(72);
            }
            else
            {
                MainUI.sound.PlaySound(50);
            }
        }
        else
        {
            // Skipping the wait mirrors what updateHpTimeUpgrade does when the time runs out: it
            // levels up, saves, and resets the timer to -1.
            if (totalMoney >= moneyToFastUpdate)
            {
                Player.nextLevel();
                Lib.saveDateTime("waitLevelHpNew2", true);
                currSecondWait = -1;

                if (isShow)
                {
                    // The pips are refreshed only while the screen is showing. Update then calls
                    // setHpLevel, which re-reads "charLevel".
                    charHpRefresh = true;
                }

                addMoney(-moneyToFastUpdate);

                MainUI.sound.PlaySound(51);
            }
            else
            {
                MainUI.sound.PlaySound(50);
            }
        }
    }

    /// <summary>
    /// Set when an HP level has just been gained, and persisted as "charHpRefresh" so that the pip
    /// effect still plays after a restart. setHpLevel clears it.
    /// </summary>
    static bool charHpRefresh = false;
    /// <summary>
    /// Loads the HP level, clamped to 0 to 20, and derives the wait and the price for the next
    /// level. It then lights one pip per level and plays the effect on the newest pip if a refresh
    /// is pending.
    /// </summary>
    private void setHpLevel()
    {
        int hpLevel = Rms.loadRMSInt("charLevel");
        if (hpLevel < 0)
        {
            hpLevel = 0;
        }
        if (hpLevel > 20)
        {
            hpLevel = 20;
        }

        Player.setLevel(hpLevel);

        // Wait = 900 + 1200 * L(L+1)/2. For example, level 2 gives 900 + 1200 + 2400 = 4500, and
        // level 20 gives 252900.
        secondMustWait = 60L * 15L;
        for (int i = 0; i < hpLevel; i++)
        {
            secondMustWait += (i + 1) * 60L * 20L;
        }

        // With the InApp doubling option bought, every wait is halved. For example, 4500 becomes
        // 2250.
        if (InApp.alreadyX2Time)
        {
            secondMustWait = secondMustWait / 2L;
        }

        // Price = 1000 + 800 * L(L+1)/2. For example, level 2 gives 1000 + 800 + 1600 = 3400, and
        // level 20 gives 169000.
        currPrice = 1000;
        for (int i = 0; i < hpLevel; i++)
        {
            currPrice += (i + 1) * 800;
        }

        for (int i = 0; i < charHp.childCount; i++)
        {
            int maxHpLevel = 20;
            if (i < hpLevel)
            {
                if (charHpRefresh && i == hpLevel - 1)
                {
                    setEffectLevel(true, charHp.GetChild(i));
                    charHpRefresh = false;
                    Rms.saveRMSInt("charHpRefresh", -1);
                }
                charHp.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                charHp.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Buys one unit of the selected item if it is below its carry limit and affordable. It updates
    /// the grid count, charges the price, re-sets the item at its level and updates the Buy
    /// button's price. The button is hidden once the limit is reached.
    /// </summary>
    public void buyItem()
    {
        if (item.getNum() < item.getMaxNum() && item.getPrice() <= totalMoney)
        {
            item.setNum(item.getNum() + 1);
            list.GetChild(item.getID()).GetChild(1).GetChild(1).GetComponentInChildren<Text>().text = "x" + item.getNum() + string.Empty;

            // The charge uses getPrice from before setItem runs. The button text below shows
            // getPrice after setItem has run.
            addMoney(-item.getPrice());
            item.setItem(item.getLevel());

            if (item.getNum() >= item.getMaxNum())
            {
                detail.Find("DetailItem/Buy").gameObject.SetActive(false);
            }

            detail.Find("DetailItem/Buy").GetComponentInChildren<Text>().text = item.getPrice() + string.Empty;

            MainUI.clickEff(detail.Find("DetailItem/Buy"));

            MainUI.sound.PlaySound(53);
        }
        else
        {
            if (item.getNum() >= item.getMaxNum())
            {
                detail.Find("DetailItem/Buy").gameObject.SetActive(false);
            }
            MainUI.sound.PlaySound(50);
        }
    }

    /// <summary>
    /// Resolves every UI reference under this object, loads money and the two timer starts, opens
    /// the gun tab, builds the HP pips and restores the refresh flags. It also shows or hides the
    /// back button and the tutorial overlay, child 5, depending on the tutorial.
    /// </summary>
    public void init()
    {

        timeRotate = 0f;
        rotateBone = false;
        list = transform.Find("Panel/Scroll/Grid");
        charHp = transform.Find("Panel/Char/hp2");

        bone = transform.GetChild(0);

        for (int i = 0; i < 6; i++)
        {
            if (i < 6)
            {
                if (list.GetChild(i).GetChild(0).gameObject.activeSelf)
                {
                    list.GetChild(i).GetComponentInChildren<Text>().text = string.Empty;
                }
                else
                {
                    list.GetChild(i).GetComponentInChildren<Text>().text = string.Empty;
                }
            }
        }

        // Resets the model to face 180 degrees, which matches vRotateTo for every gun except gun
        // 2.
        bone.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

        if (focus == null)
        {
            focus = transform.Find("Panel/focus");
        }

        if (focusButton == null)
        {
            focusButton = Resources.Load("UI/Char menu/focusButton", typeof(Sprite)) as Sprite;
            unFocusButton = Resources.Load("UI/Char menu/unFocusButton", typeof(Sprite)) as Sprite;
        }
        back = transform.Find("Panel/Back");
        back.transform.GetChild(0).gameObject.SetActive(false);

        // When a "boneUI" child exists, the canvas renders through the "CameraUI" camera.
        if (base.gameObject.transform.Find("boneUI") != null)
        {
            base.gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("CameraUI").GetComponent<Camera>();
        }

        detail = transform.Find("Panel/Detail");
        transform.Find("Panel/UpdateHp").gameObject.SetActive(true);
        transform.Find("Panel/Reward").gameObject.SetActive(true);
        timeUpgrade = detail.Find("Update/time").GetComponent<Text>();
        moneyRequire = detail.Find("Update/money").GetComponentInChildren<Text>();
        timeHpUpgrade = transform.Find("Panel/UpdateHp/time").GetComponent<Text>();
        timeReward = transform.Find("Panel/Reward/time").GetComponent<Text>();
        moneyHpRequire = transform.Find("Panel/UpdateHp/money").GetComponentInChildren<Text>();
        moneyText = transform.Find("Panel/Money").GetComponentInChildren<Text>();
        moneyBuy = detail.Find("DetailItem/Buy").GetComponentInChildren<Text>();

        isShow = true;
        // A missing or empty "money" value counts as 0. Money is saved as text by addMoney and
        // parsed here with int.Parse.
        string m = Rms.loadRMSString("money");

        if (m == null || m == string.Empty)
        {
            m = "0";
        }

        // The tutorial guarantees at least 1000 money and puts gun 0 at level 0, so the first
        // upgrade can be paid for.
        if (MainUI.isTutorial)
        {
            int x = int.Parse(m);
            if (x < 1000)
            {
                x = 1000;
            }
            m = x + string.Empty;

            Gun.getGun(0).setGun(0);
        }

        setMoney(int.Parse(m));

        if (dialog == null)
        {
            dialog = Lib.loadGameObj(Lib.loadResource("prefabs/Dialog")).GetComponentInChildren<TextMove>();
            dialog.transform.parent.gameObject.SetActive(false);
        }

        if (levelEff == null)
        {
            levelEff = detail.Find("DetailWp/Lv/eff");
        }

        // A non-empty saved start means a wait was running when the game closed.
        // updateHpTimeUpgrade then finishes it from the elapsed time.
        string w = Rms.loadRMSString("waitLevelHpNew2");
        if (w != null && w != string.Empty)
        {
            currSecondWait = long.Parse(w);
        }

        string wr = Rms.loadRMSString("waitReward");
        if (wr != null && wr != string.Empty)
        {
            currSecondWaitReward = long.Parse(wr);
        }

        // setTabGun runs before the flags below are restored, so the first gun draw does not play
        // a refresh effect.
        setTabGun();
        setHpLevel();

        for (int i = 0; i < Gun.guns.Count; i++)
        {
            Gun gun = Gun.guns[i];
            // A stored -1 means the refresh was already shown. Any other value, including an
            // absent key if Rms returns -1 for one, is checked against -1 the same way.
            gun.isRefresh = (Rms.loadRMSInt("updateNew" + gun.getID()) == -1) ? false : true;
        }
        charHpRefresh = (Rms.loadRMSInt("charHpRefresh") == -1) ? false : true;

        // The back button is only forced visible outside the tutorial. During the tutorial
        // updateTutorial shows it at the last step.
        if (!MainUI.isTutorial)
        {
            back.gameObject.SetActive(true);
            transform.GetChild(5).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(5).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the balance and the displayed value together, so updateFillMoney has nothing to
    /// animate. It does not save.
    /// </summary>
    public static void setMoney(int m)
    {
        lastMoney = m;
        totalMoney = m;

        if (moneyText != null)
        {
            moneyText.text = m + string.Empty;
        }
    }

    /// <summary>
    /// Changes the balance and saves it. The label is left to updateFillMoney, which animates
    /// lastMoney toward the new total.
    /// </summary>
    public static void addMoney(int a)
    {
        totalMoney += a;
        Rms.saveRMSString("money", totalMoney + string.Empty);
    }

    /// <summary>
    /// Advances the tutorial one stage at a time. Each else-if branch runs only once all earlier
    /// flags are true, and its stepTut check limits its setup to a single run. Stages: an intro
    /// hint for 6 seconds, a request to upgrade, a wait hint for 6 seconds, a request to finish the
    /// upgrade, the item tab, then the back button.
    /// </summary>
    void updateTutorial()
    {
        if (!alreadySelect)
        {
            // The first stage locks the tab buttons, the HP and reward panels, the back button and
            // Update, and moves the dialog 150 units to the left.
            if (stepTut == 0)
            {
                detail.Find("Item").GetComponent<Button>().enabled = false;
                detail.Find("Weapon").GetComponent<Button>().enabled = false;
                transform.Find("Panel/UpdateHp").gameObject.SetActive(false);
                transform.Find("Panel/Reward").gameObject.SetActive(false);
                setHint(AllText.tut2[5]);
                stepTut++;

                RectTransform r = dialog.transform.parent.GetComponent<RectTransform>();
                r.anchoredPosition = new Vector2(r.anchoredPosition.x - 150f, r.anchoredPosition.y);

                back.gameObject.SetActive(false);

                detail.Find("Update").GetComponent<Button>().enabled = false;
            }
            timeTut += Time.deltaTime;

            if (timeTut > 6f)
            {
                timeTut = 0f;
                alreadySelect = true;
            }
        }
        else if (!alreadyUpgrade)
        {
            // alreadyUpgrade becomes true in Update once the selected gun has a running wait.
            if (stepTut == 1)
            {
                setHint(AllText.tut2[6]);
                stepTut++;

                detail.Find("Update/focus").gameObject.SetActive(true);
                detail.Find("Update").GetComponent<Button>().enabled = true;
            }
        }
        else if (!alreadyTime)
        {
            if (stepTut == 2)
            {
                setHint(AllText.tut2[7]);
                stepTut++;

                detail.Find("Update/focus").gameObject.SetActive(false);
                detail.Find("Update").GetComponent<Button>().enabled = false;

                // Disables every grid button so the player cannot change guns during the wait.
                Button[] buttons = list.GetComponentsInChildren<Button>();
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].enabled = false;
                }
            }
            timeTut += Time.deltaTime;

            if (timeTut > 6f)
            {
                timeTut = 0f;
                alreadyTime = true;
            }
        }
        else if (!alreadyTime2)
        {
            if (stepTut == 3)
            {
                setHint(AllText.tut2[8]);
                stepTut++;

                detail.Find("Update/focus").gameObject.SetActive(true);
                detail.Find("Update").GetComponent<Button>().enabled = true;
            }
        }
        else if (!alreadyItem)
        {
            // Unlocks the tabs and highlights Item with the last tutorial hint. setTabItem then
            // sets alreadyItem.
            if (stepTut == 4)
            {
                detail.Find("Update/focus").gameObject.SetActive(false);
                detail.Find("Item").GetComponent<Button>().enabled = true;
                detail.Find("Item").GetChild(1).gameObject.SetActive(true);
                detail.Find("Weapon").GetComponent<Button>().enabled = true;

                setHint(AllText.tut2[AllText.tut2.Length - 1]);
                stepTut++;
            }
        }
        else if (!alreadyBack)
        {
            // The final stage re-enables the grid and shows the back button with its highlight.
            if (stepTut == 5)
            {
                detail.Find("Item").GetChild(1).gameObject.SetActive(false);
                detail.Find("Update/focus").gameObject.SetActive(false);

                setHint(AllText.tut2[9]);
                stepTut++;

                back.gameObject.SetActive(true);
                back.transform.GetChild(0).gameObject.SetActive(true);
                Button[] buttons = list.GetComponentsInChildren<Button>();
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].enabled = true;
                }
            }
        }

    }

    /// <summary>
    /// Static so it can run without this screen. It computes the time left on the reward cooldown,
    /// and at zero or below it saves the end under "waitReward" and resets the timer to -1.
    /// </summary>
    public static void updateTimeReward()
    {
        if (currSecondWaitReward > 0)
        {
            // Remaining = cooldown - elapsed. For example, a claim 600 units ago leaves 3600 - 600
            // = 3000.
            currSecondRemainReward = secondMustWaitReward - (Lib.getCurrDateTime() - currSecondWaitReward);

            if (currSecondRemainReward <= 0)
            {
                Lib.saveDateTime("waitReward", true);
                currSecondWaitReward = -1;
            }
        }
    }

    /// <summary>
    /// Static counterpart for the HP wait. When the time is up it levels the player, saves, resets
    /// the timer to -1 and persists charHpRefresh = 1, so the pip effect plays the next time the
    /// pips are drawn.
    /// </summary>
    public static void updateHpTimeUpgrade()
    {
        if (currSecondWait > 0)
        {
            // Measured against the current secondMustWait, which setHpLevel derives from the saved
            // level and the doubling option.
            currSecondRemain = secondMustWait - (Lib.getCurrDateTime() - currSecondWait);

            if (currSecondRemain <= 0)
            {
                Player.nextLevel();

                Lib.saveDateTime("waitLevelHpNew2", true);
                currSecondWait = -1;
                charHpRefresh = true;

                Rms.saveRMSInt("charHpRefresh", 1);
            }
        }
    }

    /// <summary>
    /// While the cooldown runs, shows the remaining time in red. Otherwise shows the gift text in
    /// white.
    /// </summary>
    private void updateReward()
    {
        if (getCurrSecondWaitReward() > 0)
        {
            timeReward.text = Lib.getTime((int)getRemainSecondWaitReward());
            timeReward.color = Color.red;
        }
        else
        {
            timeReward.text = AllText.gift;
            timeReward.color = Color.white;
        }
    }

    /// <summary>
    /// Fills the HP panel. While a wait runs it shows the time left and the skip cost, and
    /// otherwise it shows the upgrade price. The price turns red when the balance is short.
    /// </summary>
    public void updateHp()
    {
        if (getCurrSecondWait() > 0)
        {
            timeHpUpgrade.text = Lib.getTime((int)getRemainSecondWait());

            moneyHpRequire.text = AllText.updateNow + getMoneyToFastUpdate() + string.Empty;
            if (totalMoney >= getMoneyToFastUpdate())
            {
                moneyHpRequire.color = Color.white;
            }
            else
            {
                moneyHpRequire.color = Color.red;
            }
            // The skip cost scales with the remaining time, and the long division truncates first.
            // For example, remain 4500 gives 4500/65 = 69, then 69/65f = 1.0615, then 1061.5 + 60
            // = 1121. Any remain below 65 gives 60. The label above already shows the value
            // computed in the previous frame.
            float f = (currSecondRemain / 65L) / 65f;
            f = (f * 100.0f) * 10.0f + 60f;
            moneyToFastUpdate = (int)f;
        }
        else
        {
            timeHpUpgrade.text = AllText.upgradeHp;
            moneyHpRequire.text = getCurrPrice() + string.Empty;
            if (totalMoney >= getCurrPrice())
            {
                moneyHpRequire.color = Color.white;
            }
            else
            {
                moneyHpRequire.color = Color.red;
            }
        }
    }

    public Transform getFocus()
    {
        return focus;
    }

    public static bool getCharHpRefresh()
    {
        return charHpRefresh;
    }

    /// <summary>
    /// Per-frame order: guns and storage tick, the tutorial, the model turn, redrawing refreshed
    /// items, HP pips and guns, HP and reward labels and timers, upgrade and buy labels for the
    /// open tab, then the money counter.
    /// </summary>
    void Update()
    {
        Gun.UpdateAll();

        Rms.update();
        if (MainUI.isTutorial)
        {
            updateTutorial();
        }

        if (rotateBone)
        {
            // MoveTowards on Euler angles at 500 degrees per second. A 180 degree turn takes about
            // 0.36 seconds, and the snap after 2 seconds guarantees the final angle.
            bone.transform.localEulerAngles = Vector3.MoveTowards(bone.transform.localEulerAngles, vRotateTo, 500f * Time.deltaTime);
            timeRotate += Time.deltaTime;
            if (timeRotate > 2f)
            {
                timeRotate = 0f;
                bone.transform.localEulerAngles = vRotateTo;
                rotateBone = false;
            }
        }

        // A set isRefresh on the selected item redraws it, and selectItem clears the flag.
        if (item != null && item.isRefresh)
        {
            selectItem(item.getID());
        }

        if (charHpRefresh)
        {
            setHpLevel();
        }

        // In the tutorial only the selected gun is checked. Its refresh marks the end of the timed
        // upgrade, which alreadyTime2 waits for.
        if (MainUI.isTutorial)
        {
            if (gun.isRefresh)
            {
                selectGun(gun.getID(), false);
                alreadyTime2 = true;
            }
        }
        else
        {
            // Outside the tutorial, a refreshed or newly unlocked gun is redrawn if it is
            // selected. Otherwise its slot shows the "New" badge until the player selects it.
            for (int i = 0; i < Gun.guns.Count; i++)
            {
                Gun g = Gun.guns[i];
                if (g.isRefresh || g.isUnlock)
                {
                    if (g == gun)
                    {
                        selectGun(gun.getID(), false);
                    }
                    else
                    {
                        list.GetChild(i).Find("New").gameObject.SetActive(true);
                    }
                }
            }
        }


        // updateHp reads currSecondRemain before updateHpTimeUpgrade recalculates it, so the HP
        // label lags the timer by one frame.
        updateHp();
        updateReward();
        updateHpTimeUpgrade();
        updateTimeReward();

        // On the gun tab the Update button shows either the running wait with its skip cost or the
        // upgrade price. Each cost turns red when the balance cannot cover it.
        if (type == 0)
        {
            if (gun.getCurrSecondWait() > 0)
            {
                if (MainUI.isTutorial)
                {
                    alreadyUpgrade = true;
                }
                timeUpgrade.text = Lib.getTime((int)gun.getRemainSecondWail());
                moneyRequire.text = AllText.updateNow + gun.getMoneyToFastUpdate() + string.Empty;
                if (totalMoney >= gun.getMoneyToFastUpdate())
                {
                    moneyRequire.color = Color.white;
                }
                else
                {
                    moneyRequire.color = Color.red;
                }
            }
            else
            {
                timeUpgrade.text = AllText.update;
                moneyRequire.text = gun.getCurrPrice() + string.Empty;
                if (totalMoney >= gun.getCurrPrice())
                {
                    moneyRequire.color = Color.white;
                }
                else
                {
                    moneyRequire.color = Color.red;
                }
            }
        }
        // On the item tab there is no wait. The button shows the item's upgrade price, and the Buy
        // price is coloured separately.
        if (type == 1)
        {
            timeUpgrade.text = AllText.update;
            moneyRequire.text = item.getPriceUpdate() + string.Empty;
            if (totalMoney >= item.getPriceUpdate())
            {
                moneyRequire.color = Color.white;
            }
            else
            {
                moneyRequire.color = Color.red;
            }
            if (totalMoney >= item.getPrice())
            {
                moneyBuy.color = Color.white;
            }
            else
            {
                moneyBuy.color = Color.red;
            }
        }
        updateFillMoney();
    }

    /// <summary>
    /// Eases the displayed money toward totalMoney and redraws the label only while the two differ.
    /// </summary>
    public void updateFillMoney()
    {
        if (lastMoney != totalMoney)
        {
            // Each frame closes 5 * deltaTime of the gap, about 8% at 60 fps. Once within 1 unit
            // it snaps, so the loop stops and the label shows the exact total.
            lastMoney = Mathf.Lerp(lastMoney, totalMoney, 5f * Time.deltaTime);
            if (Mathf.Abs(lastMoney - totalMoney) <= 1f)
            {
                lastMoney = totalMoney;
            }
            moneyText.text = (int)lastMoney + string.Empty;
        }
    }
}
