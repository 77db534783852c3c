/*
 * Runs the splash sequence, then either spawns the LoadSave prefab or picks the first scene. The
 * timer t first drives the alpha of the first Image under Canvas from 1 down to 0 over about one
 * second. After that, three children of child 0 are switched on one every quarter second. Once
 * more than three seconds have passed, t climbs back to 1 as a further one-second delay before
 * loading.
 */
using System.Collections;
using DigitalRuby.SoundManagerNamespace;
using SA.Automation;
using SA.Common.Pattern;
using SA.Foundation.Async;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// To change scene
/// </summary>
public class Splash : MonoBehaviour {
    private Image img;
    private bool f;
    private float l, effT;
    private int indexEff = 0;
    private float t = 1f;

    void Start () {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.targetFrameRate = 60;
        }
        else {
            Application.targetFrameRate = 60;
        }
        // Only a stored -1 marks the service as off; that branch skips the LoadSave prefab and
        // loads a scene directly.
        Setting.isServiceOff = Rms.loadRMSInt("serviceOff") == -1;
        img = GameObject.Find("Canvas").GetComponentInChildren<Image>();
        Lib.setAlpha(img, 0);
    }

    IEnumerator ELoad() {
        yield return new WaitForSeconds(0f);
        Lib.loadGameObj(Lib.loadResource(Main.prefabs + "wait"));
    }

    void Update() {
        if (!f) {
            t -= Time.deltaTime;
            if (t <= 0) {
                t = 0;
                f = true;
            }
            Lib.setAlpha(img, t);
        }
        else {
            l += Time.deltaTime;
            effT += Time.deltaTime;
            if (effT > 0.25f && indexEff <= 2) {
                effT = 0;
                transform.GetChild(0).GetChild(indexEff).gameObject.SetActive(true);
                indexEff++;
            }
            if (l > 3) {
                t += Time.deltaTime;                
                if (t > 1) {
                    t = 1;
                    // Pushing l far below 3 stops this block from running again, so loading
                    // happens once.
                    l = -1000;
                    if (!Setting.isServiceOff) {
                        GameObject wait = Lib.loadGameObj(Lib.loadResource(Main.prefabs + "LoadSave"));
                    }
                    else {
                        Debug.Log("1");
                        // level0 is loaded unless both demo and tutorial are stored as 1.
                        Main.isStartDemo = Rms.loadRMSInt("demo") != 1 ? true : false;
                        Main.isTutorial = Rms.loadRMSInt("tutorial") != 1 ? true : false;
                        if (Main.isStartDemo || Main.isTutorial) {
                            SceneManager.LoadScene("level0");
                        }
                        else {
                            SceneManager.LoadScene("main");
                        }
                    }
                    transform.GetChild(1).gameObject.SetActive(true);
                }
            }
        }
    }
}
