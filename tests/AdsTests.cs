/*
 * Tests AdsManager's ad calls in the first scene. Each test runs the first frame, clicks named
 * calls and compares the printed ad lines with the expected ones. Network readiness is set up
 * directly through the Chartboost, Unity Ads and AdMob APIs and reset between cases. Rewards are
 * checked through the Winscore PlayerPrefs value. Ads() is often called with its result dropped,
 * so that the next read covers only the following click.
 */
using System.Linq;
using admob;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// AdsManager as scene 0 holds it, over the ad stand-ins.
/// </summary>
public class AdsTests : Play
{
    /// <summary>
    /// Exact lines each network prints when it shows an interstitial or video; the theory rows list
    /// the expected order with these.
    /// </summary>
    const string CB = "Ad: Chartboost interstitial shown at Home Screen", Unity = "Ad: Unity Ads video shown", AdMob = "Ad: AdMob interstitial shown";

    /// <summary>
    /// Runs the first frame, where AdsManager starts, and gives the ad lines it printed.
    /// </summary>
    string[] Started()
    {
        Engine.Frame();
        return Ads();
    }

    /// <summary>
    /// Reward balance read from PlayerPrefs; each paid rewarded video in these tests adds 1000, and
    /// nothing paid leaves 0.
    /// </summary>
    static int Winscore => PlayerPrefs.GetInt("Winscore");

    /// <summary>
    /// Each row gives a moment's click and the networks in the order it tries them; for example,
    /// Level_Pause tries Unity Ads, then Chartboost, then AdMob.
    /// </summary>
    [Theory]
    [InlineData("Level_Clear_CB_Unity_Admob", CB, Unity, AdMob)]
    [InlineData("Level_Fail_CB_Unity_Admob", CB, Unity, AdMob)]
    [InlineData("Level_Exit_CB_Unity_Admob", CB, Unity, AdMob)]
    [InlineData("Level_Pause_Unity_CB_Admob", Unity, CB, AdMob)]
    [InlineData("Main_Menu_Admob_Unity_CB", AdMob, Unity, CB)]
    [InlineData("Level_Selection_Admob_Unity_CB", AdMob, Unity, CB)]
    public void EachMomentShowsOnlyTheFirstReadyNetworkInItsOrder(string moment, params string[] order)
    {
        Started();
        // first runs up to order.Length inclusive. With first = 1 only the second and third
        // networks are readied, so the second must be shown. With first = 3 nothing is readied and
        // nothing may print.
        for (int first = 0; first <= order.Length; first++)
        {
            // Every network is reset each round so readiness from startup or the previous round
            // does not carry over.
            Admob.Reset();
            Chartboost.Reset();
            Advertisement.Reset();
            foreach (var network in order.Skip(first))
            {
                if (network == CB)
                {
                    Chartboost.cacheInterstitial(CBLocation.HomeScreen);
                }
                else if (network == Unity)
                {
                    Advertisement.Initialize("unity-test");
                }
                else
                {
                    Admob.Instance().initAdmob("banner-test", "interstitial-test");
                    Admob.Instance().loadInterstitial();
                }
            }
            // Drops the lines printed while readying the networks, so only the click's output is
            // compared.
            Ads();
            Click(moment);
            // Take(1) gives the first readied network, or an empty sequence when first equals
            // order.Length.
            Assert.Equal(order.Skip(first).Take(1), Ads());
        }
        // After the final round, with nothing readied, the click must not have left a Chartboost
        // or AdMob interstitial ready.
        Assert.False(Chartboost.hasInterstitial(CBLocation.HomeScreen) || Admob.Instance().isInterstitialReady());
    }

    [Fact]
    public void AdMobStartsWithItsIdsAndLoadsAgainWhenAnInterstitialCloses()
    {
        Assert.Contains("Ad: AdMob started, banner banner-test, interstitial interstitial-test", Started());
        // Both clicks print, so a second interstitial must already be loaded when the first one
        // has been shown.
        Click("ShowInterstitial");
        Click("ShowInterstitial");
        Assert.Equal(new[] { AdMob, AdMob }, Ads());
        // AdMob is restarted by hand and shown directly, and those lines are dropped;
        // LoadInterstitial followed by ShowInterstitial must then print exactly one interstitial.
        Admob.Reset();
        AdsManager.Instance.InitAdmob("banner-test", "interstitial-test");
        Admob.Instance().showInterstitial();
        Ads();
        Click("LoadInterstitial");
        Click("ShowInterstitial");
        Assert.Equal(new[] { AdMob }, Ads());
    }

    [Fact]
    public void BannersAllShowAndHideUnderDefaultBanner()
    {
        Started();
        Click("ShowSmartBannerAtBottom");
        Click("ShowSmartBannerAtTop");
        Click("ShowBannerAtBottom");
        Click("ShowBannerAtTop");
        // The second HideBanner prints nothing, since only one taken-down line is expected.
        Click("HideBanner");
        Click("HideBanner");
        Assert.Equal(new[]
        {
            "Ad: AdMob banner defaultBanner shown, smart at BOTTOM_CENTER",
            "Ad: AdMob banner defaultBanner shown, smart at TOP_CENTER",
            "Ad: AdMob banner defaultBanner shown, 320x50 at BOTTOM_CENTER",
            "Ad: AdMob banner defaultBanner shown, 320x50 at TOP_CENTER",
            "Ad: AdMob banner defaultBanner taken down",
        }, Ads());
    }

    [Fact]
    public void NativeAdsShowTogetherAndComeDownByName()
    {
        Started();
        Click("nativemultiple");
        Click("nativeadddestroy");
        Click("Nativealargedestroy");
        Click("Nativeamediumdestroy");
        Click("NativeaSmalldestroy");
        Click("ShowNativeAdatTop");
        Click("ShowNativeAdatTopcenter");
        // Keeps the fifth and sixth words of each line, split on spaces and commas, so names and
        // actions are compared without sizes or positions.
        Assert.Equal(new[]
        {
            "nativebanner1 shown", "nativelarge shown", "nativemedium shown", "nativesmall shown",
            "nativebanner1 taken", "nativelarge taken", "nativemedium taken", "nativesmall taken",
            "defaultNativeBanner shown", "defaultNativeBanner shown",
        }, Ads().Select(l => l.Split(' ', ',')[4] + " " + l.Split(' ', ',')[5]));
    }

    [Fact]
    public void UnityAdsStartsOnceAndShowsVideos()
    {
        Assert.Contains("Ad: Unity Ads started, game unity-test", Started());
        // A second start with the same id prints no second started line, since the next read holds
        // only the two videos.
        AdsManager.Instance.InitUnityadd("unity-test");
        Click("ShowUnityAdd");
        Click("ShowUnityRewardedAdd");
        Assert.Equal(new[] { Unity, "Ad: Unity Ads rewardedVideo shown, Finished" }, Ads());
        Assert.Equal(1000, Winscore);
    }

    [Fact]
    public void ChartboostShowsACachedAdElseRequestsOne()
    {
        Started();
        Click("ShowCBInterstitial");
        Click("ShowCBInterstitial");
        Click("ShowCBVideoRew");
        Assert.Equal(new[] { CB, CB, "Ad: Chartboost rewarded video shown at Home Screen" }, Ads());
        Assert.Equal(1000, Winscore);
        // With auto caching off, the first click shows the cached rewarded video. The second finds
        // none and only requests one, which leaves a video cached and prints nothing.
        Chartboost.setAutoCacheAds(false);
        Click("ShowCBVideoRew");
        Click("ShowCBVideoRew");
        Assert.Single(Ads());
        Assert.True(Chartboost.hasRewardedVideo(CBLocation.HomeScreen));
    }

    [Fact]
    public void RemoveadsSkipsEveryCallThatChecksIt()
    {
        // With Removeads at 2, startup prints nothing, and every listed call prints and pays
        // nothing; the Chartboost calls are not in the list.
        PlayerPrefs.SetInt("Removeads", 2);
        Assert.Empty(Started());
        foreach (var call in new[] { "Level_Clear_CB_Unity_Admob", "Level_Fail_CB_Unity_Admob", "Level_Pause_Unity_CB_Admob", "Level_Exit_CB_Unity_Admob",
            "Main_Menu_Admob_Unity_CB", "Level_Selection_Admob_Unity_CB", "LoadInterstitial", "ShowInterstitial", "ShowNativeAdatTopcenter", "ShowNativeAdatTop",
            "ShowSmartBannerAtBottom", "ShowSmartBannerAtTop", "ShowBannerAtBottom", "ShowBannerAtTop", "HideBanner", "ShowUnityAdd", "ShowUnityRewardedAdd" })
        {
            Click(call);
        }
        Assert.Empty(Ads());
        Assert.Equal(0, Winscore);
    }

    [Fact]
    public void RewardsArePaidOnlyWhileNoRewardIsZero()
    {
        Started();
        // With NoReward at 1, the Chartboost rewarded video pays nothing, while the Unity Ads
        // rewarded video still pays 1000.
        PlayerPrefs.SetInt("NoReward", 1);
        Click("ShowCBVideoRew");
        Assert.Equal(0, Winscore);
        Click("ShowUnityRewardedAdd");
        Assert.Equal(1000, Winscore);
    }
}
