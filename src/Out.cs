/*
 * Forwards messages and exceptions to the Unity console.
 */
using System;

public class Out
{
    public Out()
    {
    }
    public static void logError(Exception log)
    {
        UnityEngine.Debug.LogError(log);
    }

    public static void log(string info)
    {
        UnityEngine.Debug.Log(info);
    }
}
