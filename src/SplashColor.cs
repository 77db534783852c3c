/*
 * Flashes an Image white after splash() is called: a 0.15 s delay, then full alpha, then four
 * seconds of easing toward transparent, all scaled by Main.scale().
 */
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.UI;

public class SplashColor : MonoBehaviour {
    private Image img;
    private float time = 0, delay = 0;

    void Start() {
        img = GetComponent<Image>();
        img.color = Color.white;
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0f);
    }

    void Update() {
        if (delay > 0) {
            delay -= Time.deltaTime * Main.scale();
            if (delay <= 0) {
                time = 4f;
                img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
            }
        }
        else {
            if (time > 0) {
                time -= Time.deltaTime * Main.scale();
                // A Lerp by deltaTime each frame decays alpha exponentially; at 60 fps and scale 1
                // it falls to about 0.36 after one second.
                img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0f, 1 * Time.deltaTime*Main.scale()));
            }
        }
    }

    public void splash() {
        delay = 0.15f;
    }
}
