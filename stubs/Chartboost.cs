// Stand-in for the Chartboost SDK (namespace ChartboostSDK), an ad service that can't run here. A
// cache call makes an ad ready at once; a shown ad prints a line and is closed by the viewer, and a
// video is always watched to the end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ChartboostSDK
{
    public class CBLocation
    {
        string name;
        public static readonly CBLocation HomeScreen = new CBLocation { name = "Home Screen" };

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError { Internal, NoAdFound }
    public enum CBClickError { Internal }

#pragma warning disable 67
    public static class Chartboost
    {
        static bool autoCache;
        static HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), videos = new HashSet<CBLocation>();

        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
        public static event Action<CBLocation, CBClickError> didFailToRecordClick;
        public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
        public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo, willDisplayVideo;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action didPauseClickForConfirmation;
#pragma warning restore 67

        /// <summary>
        /// Forgets every ad and handler, as a new run of the game.
        /// </summary>
        public static void Reset()
        {
            autoCache = false;
            interstitials.Clear();
            videos.Clear();
            foreach (var handlers in typeof(Chartboost).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                handlers.SetValue(null, null);
            }
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
            didCacheInterstitial?.Invoke(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            videos.Add(location);
            didCacheRewardedVideo?.Invoke(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return videos.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Contains(location) || shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
            {
                return;
            }
            interstitials.Remove(location);
            didDisplayInterstitial?.Invoke(location);
            // Display, close and dismiss all fire inside this one call; the real SDK puts the ad
            // on screen and raises close and dismiss later, when the viewer leaves it.
            Console.WriteLine("Ad: Chartboost interstitial shown at " + location);
            didCloseInterstitial?.Invoke(location);
            didDismissInterstitial?.Invoke(location);
            if (autoCache)
            {
                cacheInterstitial(location);
            }
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!videos.Contains(location) || shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
            {
                return;
            }
            videos.Remove(location);
            willDisplayVideo?.Invoke(location);
            didDisplayRewardedVideo?.Invoke(location);
            Console.WriteLine("Ad: Chartboost rewarded video shown at " + location);
            didCompleteRewardedVideo?.Invoke(location, 1);
            didCloseRewardedVideo?.Invoke(location);
            didDismissRewardedVideo?.Invoke(location);
            if (autoCache)
            {
                cacheRewardedVideo(location);
            }
        }

        public static void trackInAppGooglePlayPurchaseEvent(string title, string description, string price, string currency, string productID, string purchaseData, string purchaseSignature)
        {
            // Only prints; the real SDK reports the purchase to the Chartboost service.
            Console.WriteLine("Chartboost: tracked purchase " + productID + " " + price + " " + currency);
        }
    }
}
