// Stand-in for the Screen Fader asset: a fade queue run by the player loop. FadeIn, the chained
// StartCoroutine or LoadLevel, then FadeOut run in turn, each fade taking its time; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour
{
    static Fader instance;
    static readonly List<Func<bool>> steps = new List<Func<bool>>();

    /// <summary>The fader of the current scene, made again after a scene change; the queue carries over.</summary>
    public static Fader Instance
    {
        get
        {
            if (instance == null) instance = new GameObject("[Fader]").AddComponent<Fader>();
            return instance;
        }
    }

    Fader Wait(float seconds)
    {
        float left = seconds;
        steps.Add(() => (left -= Time.deltaTime) <= 0f);
        return this;
    }

    public Fader FadeIn(float time) { return Wait(time); }

    public Fader FadeOut(float time) { return Wait(time); }

    public Fader StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        steps.Add(() => { if (owner != null) owner.StartCoroutine(routine); return true; });
        return this;
    }

    public Fader LoadLevel(string levelName)
    {
        steps.Add(() => { SceneManager.LoadScene(levelName); return true; });
        return this;
    }

    void Update()
    {
        while (steps.Count > 0 && steps[0]())
            steps.RemoveAt(0);
    }
}
