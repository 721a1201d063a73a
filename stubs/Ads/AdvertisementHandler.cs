// Stand-in for the ad service plug-in (AdvertisementHandler): it prints what it is asked.
using UnityEngine;

public static class AdvertisementHandler
{
    static bool disabled;

    public static void ShowAds()
    {
        Engine.Log(disabled ? "[ads] ShowAds -> ads are disabled" : "[ads] ShowAds");
    }

    public static void HideAds()
    {
        Engine.Log("[ads] HideAds");
    }

    public static void DisableAds()
    {
        disabled = true;
        Engine.Log("[ads] DisableAds");
    }
}
