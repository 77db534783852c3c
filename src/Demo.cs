/*
 * Plays the intro demo as a timed slideshow over this object's children. Start fills and hides the
 * seven text labels and shows the first panel. setFadeOut then reveals one child of the current
 * panel every three seconds and moves to the next panel two seconds later. After the fifth panel,
 * close() clears the demo flag, stores "demo" as 1 and starts the tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Demo : MonoBehaviour
{
    private float timeStep;
    private int step;
    private float maxTime;

    void Start()
    {
        Fader.Instance.FadeOut(2f);
        maxTime = 3f;
        Text[] texts = this.GetComponentsInChildren<Text>();
        // Assumes at least seven Text children and seven AllText.demo entries.
        for (int i = 0; i < 7; i++)
        {
            texts[i].text = AllText.demo[i];
            texts[i].gameObject.SetActive(false);
            texts[i].transform.parent.gameObject.SetActive(false);
        }
        this.transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(setFadeOut());
    }

    IEnumerator setFadeOut()
    {
        yield return new WaitForSeconds(1f);
        // step indexes the current panel; each child reveal is followed by a 3-second wait.
        for (int i = 0; i < this.transform.GetChild(step).childCount; i++)
        {
            this.transform.GetChild(step).GetChild(i).gameObject.SetActive(true);
            yield return new WaitForSeconds(3f);
        }

        yield return new WaitForSeconds(2f);
        step++;
        // Panels 0 to 4 are shown; when step reaches 5, the demo ends.
        if (step == 5)
        {
            Fader.Instance.FadeIn(1f).StartCoroutine(Main.getInstance(), close()).FadeOut(1f);
            yield return null;
        }
        else
        {
            this.transform.GetChild(step).gameObject.SetActive(true);
            this.transform.GetChild(step).gameObject.AddComponent<ImageTextFadeIn>();
            // Restarts the coroutine for the next panel, which begins with its own 1-second wait.
            StartCoroutine(setFadeOut());
        }


    }
    void Update()
    {

    }

    IEnumerator close()
    {
        yield return new WaitForSeconds(0f);
        Main.isStartDemo = false;
        // Storing "demo" as 1 records that the demo has been seen.
        Rms.saveRMSInt("demo", 1);
        Main.getInstance().setTutorial();
        Destroy(this.gameObject);
    }
}
