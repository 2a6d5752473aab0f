// Stand-in for the AdMob plug-in (namespace admob), an ad service that can't run here. It prints a
// line for every ad it shows or takes down; a shown interstitial is closed by the viewer at once.
using System;
using System.Collections.Generic;

namespace admob
{
    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdClosed = "onAdClosed";
    }

    public enum AdPosition { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT }

    public class AdSize
    {
        string text;
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(0, 0) { text = "smart" };

        public AdSize(int width, int height)
        {
            text = width + "x" + height;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Admob
    {
        static Admob instance;
        bool started, interstitialReady;
        // What is on screen, by name.
        Dictionary<string, string> banners = new Dictionary<string, string>(), natives = new Dictionary<string, string>();
        public event Action<string, string> interstitialEventHandler, bannerEventHandler, nativeBannerEventHandler;

        public static Admob Instance()
        {
            return instance ?? (instance = new Admob());
        }

        /// <summary>
        /// Forgets every ad and handler, as a new run of the game.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }

        public void initAdmob(string bannerID, string fullID)
        {
            started = true;
            Console.WriteLine("Ad: AdMob started, banner " + bannerID + ", interstitial " + fullID);
        }

        public void loadInterstitial()
        {
            // The interstitial is ready at once here, and only after initAdmob, with no loaded
            // event raised, whereas the real plug-in fetches the ad over the network and is ready
            // only later.
            interstitialReady = started;
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            if (interstitialReady)
            {
                interstitialReady = false;
                Console.WriteLine("Ad: AdMob interstitial shown");
                interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
            }
        }

        /// <summary>
        /// marginY is ignored in this stub, so the printed line gives only size and position.
        /// </summary>
        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            Show(banners, "banner", instanceName, size + " at " + position, bannerEventHandler);
        }

        public void showNativeBannerRelative(AdSize size, AdPosition position, int marginY, string nativeID, string instanceName)
        {
            Show(natives, "native banner", instanceName, size + " at " + position + " from " + nativeID, nativeBannerEventHandler);
        }

        public void removeBanner(string instanceName)
        {
            Remove(banners, "banner", instanceName);
        }

        public void removeNativeBanner(string instanceName)
        {
            Remove(natives, "native banner", instanceName);
        }

        // A show under a name in use replaces what stood there.
        static void Show(Dictionary<string, string> shown, string kind, string name, string what, Action<string, string> handler)
        {
            shown[name] = what;
            Console.WriteLine("Ad: AdMob " + kind + " " + name + " shown, " + what);
            handler?.Invoke(AdmobEvent.onAdLoaded, name);
        }

        static void Remove(Dictionary<string, string> shown, string kind, string name)
        {
            if (shown.Remove(name))
            {
                Console.WriteLine("Ad: AdMob " + kind + " " + name + " taken down");
            }
        }
    }
}
