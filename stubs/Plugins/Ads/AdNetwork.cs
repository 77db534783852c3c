// Stand-in for the ad network behind the game's own Admob component: it shows nothing, reports an
// interstitial as shown and a rewarded video as watched to the end, on a later frame.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static void Initialize() { Debug.Log("Ads: network ready"); }

    public static void ShowInterstitial(Action onShown)
    {
        Debug.Log("Ads: interstitial shown");
        Later.Run(onShown);
    }

    public static void ShowRewardedVideo(Action onWatchedToEnd)
    {
        Debug.Log("Ads: rewarded video watched to the end");
        Later.Run(onWatchedToEnd);
    }
}
