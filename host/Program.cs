// Stand-in for the Unity player: it builds the boot scene's few objects, registers the prefab that
// the boot loads, and runs frames at 60 a second until the boot has loaded its first scene.
// The scenes themselves are Unity assets and are not built here.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        string loaded = null;
        foreach (string scene in new[] { "level0", "main" })
        {
            string name = scene;
            EngineLoop.RegisterScene(name, () => loaded = name);
        }

        var loadSave = new GameObject("LoadSave");
        loadSave.AddComponent<LoadSave>();
        EngineLoop.RegisterAsset("prefabs/LoadSave", loadSave);

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var background = new GameObject("Image");
        background.AddComponent<Image>();
        background.transform.SetParent(canvas.transform);

        var splash = new GameObject("Splash");
        splash.AddComponent<Splash>();
        var logos = new GameObject("Logos");
        logos.transform.SetParent(splash.transform);
        for (int i = 0; i < 3; i++)
        {
            var effect = new GameObject("Effect" + i);
            effect.transform.SetParent(logos.transform);
            effect.SetActive(false);
        }
        var loading = new GameObject("Loading");
        loading.transform.SetParent(splash.transform);
        loading.SetActive(false);

        Console.WriteLine("Saved data: " + Application.persistentDataPath);
        var clock = Stopwatch.StartNew();
        for (int frame = 1; loaded == null && frame <= 60 * 60; frame++)
        {
            EngineLoop.RunFrame(1f / 60f);
            int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Console.WriteLine(loaded == null ? "No scene was loaded." : "First scene: " + loaded);
        return loaded == null ? 1 : 0;
    }
}
