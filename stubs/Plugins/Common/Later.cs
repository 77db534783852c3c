// Part of the plugin stand-ins: hands their callbacks on to a later frame of the player loop, as
// the real services answer asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class Later : MonoBehaviour
{
    static Later runner;
    static readonly List<Action> queue = new List<Action>();

    public static void Run(Action action)
    {
        queue.Add(action);
        if (runner == null) runner = new GameObject("[service callbacks]").AddComponent<Later>();
    }

    void Update()
    {
        Action[] batch = queue.ToArray();
        queue.Clear();
        foreach (Action action in batch) action();
    }
}
