// Stand-in for the ad services (the AdMob banner and the Chartboost interstitial): no ad is
// shown, a line is printed instead.
using UnityEngine;

public static class AdNetwork
{
    public static bool bannerShown;

    public static void showAdMob()
    {
        if (!bannerShown)
        {
            Debug.Log("ad: banner up");
        }
        bannerShown = true;
    }

    public static void stopAdMob()
    {
        if (bannerShown)
        {
            Debug.Log("ad: banner down");
        }
        bannerShown = false;
    }

    public static void ShowChartBoost()
    {
        Debug.Log("ad: interstitial");
    }
}
