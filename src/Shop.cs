/*
 * Drives the shop panel. Start fills the item descriptions, creates one hidden Dialog popup for
 * hints and shows child 4 only on iPhone or in the Windows editor. Update reapplies purchase state
 * every frame, so a purchase completed while the shop is open appears on the next frame. One-time
 * items are greyed and their buttons disabled, and items 0 to 2 lose their more marker.
 */
using DigitalRuby.SoundManagerNamespace;
using SA.Android.App;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
    private TextMove dialog;
    private Transform items;

    private void Start() {
        items = transform.Find("Scroll/Panel");
        // Description texts are not in order: item 3 takes shopInfo3, item 4 shopInfo1 and item 5
        // shopInfo2.
        items.GetChild(3).GetChild(3).GetComponent<Text>().text = AllText.shopInfo3;
        items.GetChild(4).GetChild(3).GetComponent<Text>().text = AllText.shopInfo1;
        items.GetChild(5).GetChild(3).GetComponent<Text>().text = AllText.shopInfo2;

        if (dialog == null) {
            // The TextMove sits under the prefab root, and hiding that parent keeps the popup off
            // screen until setHint shows it.
            dialog = Lib.loadGameObj(Lib.loadResource(Main.prefabs + "Dialog")).GetComponentInChildren<TextMove>();
            dialog.transform.parent.gameObject.SetActive(false);
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            gameObject.transform.GetChild(4).gameObject.SetActive(true);
        }
        else {
            gameObject.transform.GetChild(4).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An empty or null hint starts the shrink animation instead of showing; maxTime is how long
    /// TextMove keeps the text before hiding itself.
    /// </summary>
    public void setHint(string hint, float maxTime) {
        if (hint == string.Empty || hint == null) {
            dialog.hide();
        } else {
            dialog.show();
        }
        dialog.setText(hint, maxTime);
    }

    private void Update() {
        // Items 3 to 6 follow the remove ads, double money, double time and auto flags; disabling
        // the Button component stops the button reacting, and half alpha greys it.
        if (InApp.alreadyRemoveAds) {
            var item = items.GetChild(3);
            item.GetChild(0).GetComponent<Button>().enabled = false;
            item.GetChild(1).gameObject.SetActive(false);
            var i = item.GetChild(0).GetComponent<Image>();
            var t = item.GetChild(0).GetComponentInChildren<Text>();
            // Moves the label to x 0 in its parent and keeps its y, now that child 1 is hidden.
            t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, t.GetComponent<RectTransform>().anchoredPosition.y);
            t.text = AllText.bought;
            Lib.setAlpha(i, 0.5f);
            Lib.setAlpha(t, 0.5f);
        }
        if (InApp.alreadyX2Money) {
            var item = items.GetChild(4);
            item.GetChild(0).GetComponent<Button>().enabled = false;
            item.GetChild(1).gameObject.SetActive(false);
            var i = item.GetChild(0).GetComponent<Image>();
            var t = item.GetChild(0).GetComponentInChildren<Text>();
            t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, t.GetComponent<RectTransform>().anchoredPosition.y);
            t.text = AllText.bought;
            Lib.setAlpha(i, 0.5f);
            Lib.setAlpha(t, 0.5f);
        }
        if (InApp.alreadyX2Time) {
            var item = items.GetChild(5);
            item.GetChild(0).GetComponent<Button>().enabled = false;
            item.GetChild(1).gameObject.SetActive(false);
            var i = item.GetChild(0).GetComponent<Image>();
            var t = item.GetChild(0).GetComponentInChildren<Text>();
            t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, t.GetComponent<RectTransform>().anchoredPosition.y);
            t.text = AllText.bought;
            Lib.setAlpha(i, 0.5f);
            Lib.setAlpha(t, 0.5f);
        }
        if (InApp.alreadyAuto) {
            var item = items.GetChild(6);
            item.GetChild(0).GetComponent<Button>().enabled = false;
            item.GetChild(1).gameObject.SetActive(false);
            var i = item.GetChild(0).GetComponent<Image>();
            var t = item.GetChild(0).GetComponentInChildren<Text>();
            t.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, t.GetComponent<RectTransform>().anchoredPosition.y);
            t.text = AllText.bought;
            Lib.setAlpha(i, 0.5f);
            Lib.setAlpha(t, 0.5f);
        }
        // These only hide the more child; their buttons stay active.
        if (InApp.alreadyMore1) {
            Transform item = items.GetChild(0);
            item.Find("more").gameObject.SetActive(false);
        }
        if (InApp.alreadyMore2) {
            Transform item = items.GetChild(1);
            item.Find("more").gameObject.SetActive(false);
        }
        if (InApp.alreadyMore3) {
            Transform item = items.GetChild(2);
            item.Find("more").gameObject.SetActive(false);
        }
    }
}
