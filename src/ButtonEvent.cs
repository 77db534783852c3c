/*
 * Handlers for UI buttons on the menu, pause, end, shop, upgrade and in-game screens, each acting
 * on static state held in Main, MainUI, Upgrade, Gun and Item. Scene changes go through Fader
 * chains that fade in, load a level or run a coroutine, then fade out. The pressed button, and
 * often every button on the pause and end screens, is disabled first so further taps do nothing
 * during the fade. Gun buttons set Main.myGun and the player's weapon and start a slide of their
 * parent bar, which Update animates. Update also drives the reload fill of the shotgun and plasma
 * buttons from Main.timeShot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class ButtonEvent : MonoBehaviour
{
    private int dem;
    public void showConsole()
    {

    }
    public void setAuto(){
        // Auto-shoot can be toggled only when page, level and difficulty are all 0, unless
        // InApp.alreadyAuto is set; otherwise a hint shows for 5 seconds and nothing changes.
        if((MainUI.currPage!=0 || MainUI.currLevel!=0 || Main.difficult!=0) && !InApp.alreadyAuto){
            Main.setHint(AllText.auto_require, 5f);
            return;
        }

        Main.autoShoot = !Main.autoShoot;
        // Stored as 1 when on and -1 when off, and child 0 of this button mirrors the new state.
        Rms.saveRMSInt("auto",Main.autoShoot?1:-1);
        if(Main.autoShoot){
            transform.GetChild(0).gameObject.SetActive(true);
        }else{
            transform.GetChild(0).gameObject.SetActive(false);
        }
        Main.sound.PlaySound(15);
        MainUI.clickEff(transform);
    }
    public void pauseGame()
    {
        Main.getInstance().isPause = true;
        MainUI.clickEff(transform);
        // Time is slowed to 0.01 rather than stopped, so time-scaled motion still creeps while
        // paused; resetGame and home put it back to 1 before fading.
        Time.timeScale=0.01f;
        GameObject pauseUI = Lib.loadGameObj(LoadResources.pauseUI);
        // Named so that resumeGame, resetGame and home can find it with GameObject.Find.
        pauseUI.name="pause";
        Main.sound.PlaySound(15);
        MainUI.jumToNextLevel = false;
        MainUI.jumToNextPage  = false;
        // The game canvas under the object named Game is hidden while paused and re-enabled by
        // resumeGame.
        GameObject.Find("Game").GetComponentInChildren<Canvas>().enabled = false;
    }
    public void resumeGame(){
        Main.getInstance().isPause = false;
        MainUI.clickEff(transform);
        Time.timeScale = 1;
        Main.sound.PlaySound(15);
        Destroy(GameObject.Find("pause"));
        GameObject.Find("Game").GetComponentInChildren<Canvas>().enabled = true;
    }
    /// <summary>
    /// Run by backToMain between its fade in and fade out, after waiting one frame. It closes this
    /// screen's root, reactivates the main menu, re-enables the back button that backToMain
    /// disabled and clears Upgrade.isShow. In the tutorial it also clears the upgrade hint and
    /// marks the tutorial finished.
    /// </summary>
    private IEnumerator IBack()
    {
        yield return null;
        if (MainUI.isTutorial)
        {
            transform.root.GetComponent<Upgrade>().setHint(string.Empty);
            Upgrade.isFinishTutorial = true;
        }
        transform.root.gameObject.SetActive(false);
        MainUI.main.GetComponent<MainUI>().activeMain();
        GetComponent<Button>().enabled = true;
        Upgrade.isShow = false;
    }
    public void restorePurchase(){
        InApp ap = new InApp();
        ap.restorePurchase();
    }
    public void backToMain()
    {
        MainUI.sound.PlaySound(15);
        // Stays disabled until IBack re-enables it, so repeated taps during the fade don't start
        // more transitions.
        GetComponent<Button>().enabled = false;
        Fader.Instance.FadeIn(0.3f).StartCoroutine(this, IBack()).FadeOut(0.3f);
        MainUI.clickEff(transform);
    }
    /// <summary>
    /// Waits one frame, reloads the scene named level plus Main.level and shows the game canvas
    /// again.
    /// </summary>
    IEnumerator IReset(){
        yield return null;
        SceneManager.LoadScene("level" + Main.level);
        Main.getInstance().getCanvas().SetActive(true);
    }
    public void resetGame()
    {
        // timeScale is set to 1 first, so the fade durations below (Time.timeScale/2) come out as
        // 0.5 seconds, even when called from the pause screen where the scale was 0.01.
        Time.timeScale = 1;
        MainUI.clickEff(transform);
        Main.sound.PlaySound(15);
        Main.getInstance().hideShip();
        Main.isInitShip = false;
        Main.getInstance().isPause = true;
        
        // Every button on the pause and end screens, where present, is disabled so no other choice
        // can run during the reload fade.
        if (GameObject.Find("pause") != null) {
            Button[] bts = GameObject.Find("pause").GetComponentsInChildren<Button>();
            for (int i = 0; i < bts.Length; i++) {
                bts[i].enabled = false;
            }
        }

        if (GameObject.Find("end") != null) {
            Button[] bts = GameObject.Find("end").GetComponentsInChildren<Button>();
            for (int i = 0; i < bts.Length; i++) {
                bts[i].enabled = false;
            }
        }

        Main.getInstance().stopMusic();

        // Reloads the scene named level plus Main.level, e.g. level3 when Main.level is 3, fading
        // in and out over 0.5 seconds each.
        Fader.Instance.FadeIn(Time.timeScale/2).LoadLevel("level" + Main.level).FadeOut(Time.timeScale/2);
        GetComponent<Button>().enabled = false;
    }
    public void addMoney(){
        Upgrade.addMoney(100000);
    }
    public void home()
    {
        // Reset to 1 for the same reason as in resetGame: the fade times below depend on it.
        Time.timeScale = 1;
        Main.sound.PlaySound(15);
        MainUI.clickEff(transform);

        if (GameObject.Find("pause") != null) {
            Button[] bts = GameObject.Find("pause").GetComponentsInChildren<Button>();
            for (int i = 0; i < bts.Length; i++) {
                bts[i].enabled = false;
            }
        }

        if (GameObject.Find("end") != null) {
            Button[] bts = GameObject.Find("end").GetComponentsInChildren<Button>();
            for (int i = 0; i < bts.Length; i++) {
                bts[i].enabled = false;
            }
        }
        
        GetComponent<Button>().enabled = false;
        if (Main.isTutorial) {
            Main.resetDialogPos();
        }
        Main.getInstance().stopMusic();

        // Fades in over 0.5 seconds, loads the main scene, then fades out over 0.05 seconds
        // (timeScale/20).
        Fader.Instance.FadeIn(Time.timeScale/2).LoadLevel("main").FadeOut(Time.timeScale/20);
    }
    public void buy()
    {
        // With no network, a hint shows on the object named Shop for 5 seconds and no purchase
        // starts.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameObject shop = GameObject.Find("Shop");
            shop.GetComponent<Shop>().setHint(AllText.internet, 5);
            return;
        }
        MainUI.sound.PlaySound(15);
        MainUI.clickEff(transform);
        InApp ap = new InApp();
        // The product is chosen by the sibling index of this button's parent, so reordering the
        // shop entries changes which product is bought.
        ap.purchase(transform.parent.GetSiblingIndex());
    }
    bool isShotGun;
    bool isPlasma;
    float fill;
    /// <summary>
    /// Started on Main's instance because skipDemo has already deactivated this object, and Unity
    /// won't start a coroutine on an inactive object. It saves demo as 1, starts the tutorial and
    /// destroys the demo UI's root.
    /// </summary>
    IEnumerator close()
    {
        yield return new WaitForSeconds(0);
        Main.isStartDemo=false;
        Rms.saveRMSInt("demo",1);
        Main.getInstance().setTutorial();
        if(gameObject!=null){
            Destroy(transform.root.gameObject);
        }
    }
    public void skipDemo(){
        gameObject.SetActive(false);
        Fader.Instance.FadeIn(1).StartCoroutine(Main.getInstance(),close()).FadeOut(1);
    }
    public void skip()
    {
        // In the tutorial, skipping loads the main scene, clears both tutorial flags and calls
        // setGun(0) on guns 0, 1 and 3 and setItem(0) on item 2; otherwise Main's skip coroutine
        // runs inside a half-second fade.
        if (Main.isTutorial)
        {
            Fader.Instance.FadeIn(0.5f).LoadLevel("main").FadeOut(0.05f);
            MainUI.isTutorial = true;
            Main.isTutorial = false;
            Gun.getGun(0).setGun(0);
            Gun.getGun(1).setGun(0);
            Gun.getGun(3).setGun(0);
            Item.getItem(2).setItem(0);
            // Slots 0 to 4 of Item.items are re-initialized, and empty slots are skipped.
            for(int i=0;i<5;i++){
                Item item = Item.items[i];
                if(item!=null){
                    item.init();
                }
            }
        }
        else
        {
            Fader.Instance.FadeIn(0.5f).StartCoroutine(Main.getInstance(), Main.getInstance().skip()).FadeOut(0.5f);
        }
        // The whole UI root is destroyed in both branches right after the fade is scheduled.
        Destroy(gameObject.transform.root.gameObject);
    }
    public void skipTutorial(){
        Fader.Instance.FadeIn(0.5f).LoadLevel("main").FadeOut(0.1f);
        // stopTutorial is called only when the main menu object and its MainUI component both
        // exist.
        if (MainUI.main != null && MainUI.main.GetComponent<MainUI>() != null)
        {
            MainUI.main.GetComponent<MainUI>().stopTutorial();
        }
        Destroy(gameObject);
    }
    IEnumerator ISkipTutorial()
    {
        yield return new WaitForSeconds(0);
    }
    public void throwBomb()
    {
        Main.getInstance().useItem(0);
    }
    public static int deadCount;
    /// <summary>
    /// The two anchored x positions that the weapon bar, this button's parent, slides between.
    /// </summary>
    float xFrom = 246f;
    float xTo = -411f;
    /// <summary>
    /// -1 means no slide is running, 1 slides the bar to xTo and 0 slides it back to xFrom; Update
    /// advances the slide and sets this back to -1 on arrival.
    /// </summary>
    int wayGun = -1;
    /// <summary>
    /// Unlike gun2 to gun5, this handler has no lock check.
    /// </summary>
    public void gun1()
    {
        Debug.Log("1");
        isShotGun = false;
        isPlasma = false;
        Main.myGun = 0;
        // A press while the bar rests at xFrom starts a slide to xTo. A press at xTo slides it
        // back and moves this button to sibling slot 0, so the chosen gun comes first. The exact
        // == tests only match once a slide has snapped to its end.
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xFrom)
        {
            wayGun = 1;
        }
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo)
        {
            wayGun = 0;
        }
        if (wayGun == 0)
        {
            transform.SetSiblingIndex(0);
        }
        Main.p.setWeapon(0);
        Main.sound.PlaySound(15);
    }
    public void gun2()
    {
        Debug.Log("2");

        Main.sound.PlaySound(15);
        // While the child named lock is visible, the press plays the sound and changes nothing
        // else.
        if(transform.Find("lock").gameObject.activeSelf){
            return;
        }
        // Marks this button as the one whose fill Update drives while Main.myGun is 1.
        isShotGun = true;
        isPlasma = false;
        Main.myGun = 1;
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xFrom)
        {
            wayGun = 1;
        }
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo)
        {
            wayGun = 0;
        }
        if (wayGun == 0)
        {
            transform.SetSiblingIndex(0);
        }
        Main.p.setWeapon(1);
    }

    public void gun3()
    {
        Debug.Log("3");
        Main.sound.PlaySound(15);
        if(transform.Find("lock").gameObject.activeSelf){
            return;
        }
        isShotGun = false;
        isPlasma = false;
        // Main.myGun and the setWeapon index differ here: myGun 3, weapon 2. gun4 and gun5
        // likewise use 4/3 and 5/4.
        Main.myGun = 3;
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xFrom)
        {
            wayGun = 1;
        }
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo)
        {
            wayGun = 0;
        }
        if (wayGun == 0)
        {
            transform.SetSiblingIndex(0);
        }
        Main.p.setWeapon(2);
    }

    public void gun4()
    {
        Main.sound.PlaySound(15);
        if(transform.Find("lock").gameObject.activeSelf){
            return;
        }
        isShotGun = false;
        isPlasma = false;
        Main.myGun = 4;
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xFrom)
        {
            wayGun = 1;
        }
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo)
        {
            wayGun = 0;
        }
        if (wayGun == 0)
        {
            transform.SetSiblingIndex(0);
        }
        Main.p.setWeapon(3);
    }
    public void gun5()
    {
        Main.sound.PlaySound(15);
        if(transform.Find("lock").gameObject.activeSelf){
            return;
        }
        isShotGun = false;
        // Marks this button as the one whose fill Update drives while Main.myGun is 5.
        isPlasma = true;
        Main.myGun = 5;
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xFrom)
        {
            wayGun = 1;
        }
        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo)
        {
            wayGun = 0;
        }
        if (wayGun == 0)
        {
            transform.SetSiblingIndex(0);
        }
        Main.p.setWeapon(4);
    }

    public void Update()
    {
        // Only the shotgun and plasma buttons show a reload fill, while their gun is the one in use.
        if ((isShotGun && Main.myGun == 1) || (isPlasma && Main.myGun == 5))
        {
            // A positive Main.timeShot restarts the fill at 0 and sets the refill time, e.g. 2
            // seconds gives 0.5 fill per second.
            if (Main.timeShot > 0)
            {
                GetComponent<Image>().fillAmount=0;
                fill = Main.timeShot;
                // Cleared so that the same shot doesn't restart the fill every frame.
                Main.timeShot = 0;
            }
            // Image clamps fillAmount to 1, so the fill stops once full.
            if (GetComponent<Image>().fillAmount != 1)
            {
                GetComponent<Image>().fillAmount += (1 / fill) * Time.deltaTime;
            }
        }
        if (wayGun == -1) { return; }
        RectTransform rt = transform.parent.GetComponent<RectTransform>();
        if (wayGun == 1)
        {
            Vector3 targetPos = new Vector3(xTo, rt.anchoredPosition.y, 0);
            if (Vector3.Distance(targetPos, rt.anchoredPosition) > 1f)
            {
                // The factor 10/timeScale*deltaTime cancels time scaling, so the slide keeps the
                // same pace when time is slowed; at 100 fps it covers about 10% of the remaining
                // gap per frame.
                rt.anchoredPosition = Vector3.Lerp(rt.anchoredPosition, targetPos, 10f/Time.timeScale * Time.deltaTime);
            }
            else
            {
                // Within 1 unit the slide ends and the position snaps exactly to xTo, so the ==
                // tests in the gun handlers can match on the next press.
                wayGun = -1;
                rt.anchoredPosition = new Vector3(xTo, rt.anchoredPosition.y, 0);


                // In the tutorial, until getAlreadyWp is true, the guide arrow moves to
                // IconGun2/ArrowPos, this button's child 2 is hidden and child 2 of the bar's
                // second and third buttons is shown.
                if(Main.isTutorial && !Main.getInstance().getAlreadyWp()){
                    Main.getInstance().getArrow().SetParent(Main.getInstance().getCanvas().transform.Find("IconGun2/ArrowPos"));
                    Main.getInstance().getArrow().localPosition = Vector3.zero;
                    Main.getInstance().getArrow().localEulerAngles = new Vector3(0, 0, 0);
                    Main.getInstance().getArrow().localScale = Vector3.one;

                    transform.GetChild(2).gameObject.SetActive(false);
                    transform.parent.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    transform.parent.GetChild(2).GetChild(2).gameObject.SetActive(true);
                }
            }
        }
        else if (wayGun == 0)
        {
            Vector3 targetPos = new Vector3(xFrom, rt.anchoredPosition.y, 0);
            if (Vector3.Distance(targetPos, rt.anchoredPosition) > 1f)
            {
                rt.anchoredPosition = Vector3.Lerp(rt.anchoredPosition, targetPos, 10f/Time.timeScale * Time.deltaTime);
            }
            else
            {

                if(Main.isTutorial && !Main.getInstance().getAlreadyWp()){

                    Main.getInstance().getArrow().SetParent( Main.getInstance().getCanvas().transform.Find("IconGun/ArrowPos"));
                    Main.getInstance().getArrow().localPosition = Vector3.zero;
                    Main.getInstance().getArrow().localEulerAngles = new Vector3(0, 0, 0);
                    Main.getInstance().getArrow().localScale = Vector3.one;

                    // After sliding back, child 2 is shown only if this button is now first in the
                    // bar.
                    if(transform.GetSiblingIndex()==0){
                        transform.GetChild(2).gameObject.SetActive(true);
                    }else{
                        transform.GetChild(2).gameObject.SetActive(false);
                    }
                }
                wayGun = -1;
                // Snaps exactly to xFrom so the gun handlers' == test matches on the next press.
                rt.anchoredPosition = new Vector3(xFrom, rt.anchoredPosition.y, 0);
            }
        }
    }
    public void setTabGun()
    {
        transform.root.GetComponent<Upgrade>().setTabGun();
        MainUI.sound.PlaySound(15);
    }
    public void setTabItem()
    {
        transform.root.GetComponent<Upgrade>().setTabItem();
        MainUI.sound.PlaySound(15);
    }
    public void useHP()
    {
        MainUI.clickEff(transform);
        // Healing is refused with sound 50 when HP is full, no HP items remain or this button's
        // Cooldown is still filling. Otherwise item 1 is used and the cooldown restarts from that
        // item's duration.
        if (Main.p.getHp() == Main.p.getMaxHp())
        {
            Main.sound.PlaySound(50);
            return;
        }
        Item item = Item.getItem(1);
        if(item.getNum()<=0){
            Main.sound.PlaySound(50);
            return;
        }
        if(GetComponent<Cooldown>().isWaiting()){
            Main.sound.PlaySound(50);
            return;
        }
        Main.getInstance().useItem(1);
        GetComponent<Cooldown>().setCoolDown(Item.getItem(1).getCoolDown());
    }
    public void useShield()
    {
        MainUI.clickEff(transform);
        // Same checks as useHP, minus the full-HP test.
        Item item = Item.getItem(2);
        if(item.getNum()<=0){
            Main.sound.PlaySound(50);
            return;
        }
        if(GetComponent<Cooldown>().isWaiting()){
            Main.sound.PlaySound(50);
            return;
        }
        Main.getInstance().useItem(2);
        GetComponent<Cooldown>().setCoolDown(Item.getItem(2).getCoolDown());
    }
    public void useEnergy()
    {
        MainUI.clickEff(transform);
        Item item = Item.getItem(3);
        if(item.getNum()<=0){
            Main.sound.PlaySound(50);
            return;
        }
        if(GetComponent<Cooldown>().isWaiting()){
            Main.sound.PlaySound(50);
            return;
        }
        Main.getInstance().useItem(3);
        GetComponent<Cooldown>().setCoolDown(Item.getItem(3).getCoolDown());
    }
    public void updateGun()
    {
        // Acts on whichever gun Main.myGun currently selects.
        Gun.getGun(Main.myGun).nextLevel();
    }
    public void resetGun()
    {
        Gun.getGun(Main.myGun).setGun(0);
    }
    static MNPopup.MNPopupAction gq;
    static MNPopup.MNPopupAction gr;
    public void selectGunUpdate()
    {
        // When child 2 is active, sound 50 plays and only type 0 selects the gun at this button's
        // sibling index. Otherwise type 0 selects that gun, any other type selects the item at
        // that index, and sound 55 plays.
        if(transform.gameObject.transform.GetChild(2).gameObject.activeSelf){
            MainUI.sound.PlaySound(50);
            Upgrade ugs = transform.root.GetComponent<Upgrade>();
            if(ugs.getType()==0){
                ugs. selectGun(transform.GetSiblingIndex(), true);
            }
        }else{
            Upgrade ugs = transform.root.GetComponent<Upgrade>();
            if (ugs.getType() == 0)
            {
                ugs.selectGun(transform.GetSiblingIndex(), true);
            }
            else
            {
                ugs.selectItem(transform.GetSiblingIndex());
            }
            MainUI.sound.PlaySound(55);
        }
    }

    public void buyItem(){
        Upgrade ugs = transform.root.GetComponent<Upgrade>();
        ugs.buyItem();
    }
    
    public void showReward()
    {
        // Watch asks the Upgrade on this screen's root to play the reward video; Close and dismiss
        // only log.
        MNPopup popup = new MNPopup("Message", AllText.adsAsk);
        popup.AddAction("Watch", new MNPopup.MNPopupAction(() => {
                        Upgrade ugs = transform.root.GetComponent<Upgrade>();
                        ugs.showVideoReward();
                    }));
        popup.AddAction("Close", new MNPopup.MNPopupAction(() => {
                    Debug.Log("action 2 action callback");
                }));
        popup.AddDismissListener(new MNPopup.MNPopupAction(() => {
                    Debug.Log("dismiss listener");
                }));
        popup.Show();
    }

    public void nextHpLevel()
    {
        Upgrade ugs = transform.root.GetComponent<Upgrade>();
        // HP upgrades stop at player level 20; from there the press only plays sound 50.
        if(Player.getLevel()>=20){
            MainUI.sound.PlaySound(50);
            return;
        }
        ugs.setWaitToNextHpLevel();

    }
    public void nextGunLevel()
    {
        Upgrade ugs = transform.root.GetComponent<Upgrade>();
        // Type 0 upgrades the selected gun and any other type the selected item. At max level only
        // sound 50 plays; otherwise the gun or item is looked up by its ID and queued for its next
        // level.
        if(ugs.getType()==0){
            if (ugs.gun.getLevel() == ugs.gun.getMaxLevel())
            {

                MainUI.sound.PlaySound(50);
                return;
            }
            int id = ugs.gun.getID();
            MainUI.clickEff(transform);
            Gun.getGun(id).setWaitToNextLevel();
        }else{
            if (ugs.item.getLevel() == ugs.item.getMaxLevel())
            {
                MainUI.sound.PlaySound(50);
                return;
            }
            int id = ugs.item.getID();
            MainUI.clickEff(transform);
            Item.getItem(id).setWaitToNextLevel();
        }



    }
}
