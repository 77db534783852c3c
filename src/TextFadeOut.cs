/*
 * Fades its Text in from transparent to opaque over one second, then removes this component,
 * leaving the Text fully visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFadeOut : MonoBehaviour {
    private Text t;
    public int type;
    private float timeAlpha = 0;

    void Start() {
        t = GetComponent<Text>();
        Lib.setAlpha(t, 0);
    }

    void Update() {
        timeAlpha += Time.deltaTime;
        if (timeAlpha > 1) {
            timeAlpha = 1;
            Destroy(this);
        }
        Lib.setAlpha(t, timeAlpha);
    }
}
