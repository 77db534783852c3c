using UnityEngine;

/// <summary>
/// Sits on the Admob and InApp overlays. The overlay goes away after its time to live; the ads are
/// shown through the ad network, and a rewarded video watched to the end hands the reward on to
/// the upgrade screen.
/// </summary>
public class Admob : MonoBehaviour
{
    private float timeLive = -1;

    public void setTimeLive(float t)
    {
        timeLive = t;
    }

    void Update()
    {
        if (timeLive > 0)
        {
            timeLive -= Time.deltaTime;
            if (timeLive <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void showInternalAdmob()
    {
        AdNetwork.ShowInterstitial(() => Debug.Log("interstitial closed"));
    }

    public void showRewardVideo()
    {
        AdNetwork.ShowRewardedVideo(() =>
        {
            if (MainUI.charactor != null)
            {
                MainUI.charactor.GetComponent<Upgrade>().setWaitToReward();
            }
        });
    }
}

public class Ads
{
    public static void initAdmob()
    {
        AdNetwork.Initialize();
    }
}
