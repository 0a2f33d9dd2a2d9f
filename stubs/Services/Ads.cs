// Stand-in for the ad service. It shows no ad: it keeps what would be on screen and prints it. A
// rewarded video that is shown plays to its end at once.
using System;
using UnityEngine;

public enum BigBannerPosition { Right }

public enum AdType { LevelCompleted }

public static class AdsUtility
{
    public static bool bannerShown;
    public static bool bigBannerShown;
    /// <summary>The last interstitial asked for.</summary>
    public static string lastAd;

    public static void showBanner() { Show(ref bannerShown, true, "banner"); }
    public static void hideBanner() { Show(ref bannerShown, false, "banner"); }
    public static void showBigBanner(BigBannerPosition position) { Show(ref bigBannerShown, true, "big banner " + position); }
    public static void hideBigBanner() { Show(ref bigBannerShown, false, "big banner"); }
    public static void showAd(int index) { showAd(index.ToString()); }
    public static void showAd(AdType type) { showAd(type.ToString()); }

    static void showAd(string ad)
    {
        lastAd = ad;
        Debug.Log("Ad: interstitial " + ad);
    }

    static void Show(ref bool shown, bool show, string what)
    {
        shown = show;
        Debug.Log("Ad: " + what + (show ? " shown" : " hidden"));
    }

    public static void showRewardedVideo()
    {
        Debug.Log("Ad: rewarded video played to its end");
        ConsoliAds.RewardedVideoCompleted();
    }
}

public static class ConsoliAds
{
    public static event Action onRewardedVideoAdCompletedEvent;

    internal static void RewardedVideoCompleted()
    {
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
