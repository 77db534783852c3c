/*
 * Animates a Text and scales its parent as a popup. Type 0 types one character per frame, and type
 * 1 swaps in the whole string and fades it in. After maxTime seconds with haveParent set, the
 * popup hides itself. show and hide only set a direction, which Update applies by scaling the
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMove : MonoBehaviour {
    private Text text;
    public int type;
    private string startText;
    private int charIndex;
    private char[] charArray;
    private float timeText, maxTime = 100;
    private Transform parent;
    /// <summary>
    /// 1 grows the parent, 0 shrinks it and -1 idles; the default of 0 keeps a freshly woken popup
    /// collapsed.
    /// </summary>
    private int way;
    public bool haveParent = true;

    private void Awake() {
        parent = transform.parent;
        parent.transform.localScale = Vector3.zero;
    }

    // Use this for initialization
    void Start () {
        text = GetComponent<Text>();
    }

    public void setText(string t, float max) {
        // This is skipped when the call comes before Start has fetched the Text.
        if (text != null) text.text = string.Empty;
        if (type == 0) {
            timeText = 0;
            startText = string.Empty;
            charIndex = 0;
            maxTime = max;
            charArray = t.ToCharArray();
        }
        if (type == 1) {
            timeText = 0;
            maxTime = max;
            startText = t;
        }
    }

    public void show() {
        parent.gameObject.SetActive(true);
        way = 1;
    }

    public void hide() {
        way = 0;
    }

    /// <summary>
    /// Restarts the animation but keeps the previous maxTime.
    /// </summary>
    public void setText(string t) {
        if (type == 0) {
            timeText = 0;
            startText = string.Empty;
            charIndex = 0;
            charArray = t.ToCharArray();
        }
        if (type == 1) {
            timeText = 0;
            startText = t;
        }
    }

    void Update () {
        if (type == 0) {
            if (charArray != null && charIndex < charArray.Length) {
                startText += charArray[charIndex];
                charIndex++;
                text.text = startText;
            }
            // Dividing by timeScale counts real seconds, so a slowed game does not stretch the
            // display time; type 1 below counts scaled time instead.
            timeText += Time.deltaTime * 1 / Time.timeScale;

            if (timeText > maxTime && haveParent == true) {
                timeText = 0;
                hide();
            }
        }
        if (type == 1) {
            if (text.text != startText) {
                text.text = startText;
                // A changed string restarts at alpha 0 and rises by 2 per second, so it is opaque
                // after half a second.
                text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
            }
            else {
                float a = text.color.a;
                a = Mathf.MoveTowards(a, 1, 2 * Time.deltaTime * 1 / Time.timeScale);
                text.color = new Color(text.color.r, text.color.g, text.color.b, a);
            }
            timeText += Time.deltaTime;
            if (timeText > maxTime && haveParent == true) {
                timeText = 0;
                hide();
            }
        }
        if (way == 1) {
            parent.localScale = Vector3.MoveTowards(parent.localScale, Vector3.one, Time.deltaTime * 10 * 1 / Time.timeScale);
            // Snapping near the target ends the motion; at 10 units a second, growth from zero
            // takes about 0.17 s.
            if (parent.localScale.x >= 0.95f) {
                way = -1;
                parent.localScale = Vector3.one;
            }
        }
        if (way == 0) {
            parent.localScale = Vector3.MoveTowards(parent.localScale, Vector3.zero, Time.deltaTime * 10 * 1 / Time.timeScale);
            if (parent.localScale.x <= 0.1f) {
                way = -1;
                parent.localScale = Vector3.zero;
            }
        }
    }
}
