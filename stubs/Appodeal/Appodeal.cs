// Stand-in for the Appodeal ad network SDK: ads "load" at initialize (unless noFill) and showing one calls the listeners in order.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded();
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1, BANNER = 2, BANNER_TOP = 4, BANNER_BOTTOM = 8, REWARDED_VIDEO = 16;

        // Tests: the network has no ads to give, so initialize loads nothing.
        public static bool noFill;

        static IBannerAdListener banner;
        static IInterstitialAdListener interstitial;
        static IRewardedVideoAdListener video;
        static int loaded;
        static bool bannerShowing;

        public static void disableLocationPermissionCheck() { }
        public static void setTesting(bool on) { }
        public static void setLogging(bool on) { }
        /// <summary>
        /// The auto-cache setting is ignored in this stub: initialize loads every type it is given,
        /// while the Appodeal SDK leaves a type with auto-cache turned off unloaded until cache is
        /// called for it.
        /// </summary>
        public static void setAutoCache(int adTypes, bool on) { }
        public static void setBannerCallbacks(IBannerAdListener listener) { banner = listener; }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { video = listener; }

        public static void initialize(string appKey, int adTypes)
        {
            int kinds = Kinds(adTypes);
            loaded = noFill ? 0 : kinds;
            if ((kinds & INTERSTITIAL) != 0)
            {
                if (noFill) interstitial?.onInterstitialFailedToLoad(); else interstitial?.onInterstitialLoaded();
            }
            if ((kinds & BANNER) != 0)
            {
                if (noFill) banner?.onBannerFailedToLoad(); else banner?.onBannerLoaded();
            }
            if ((kinds & REWARDED_VIDEO) != 0)
            {
                if (noFill) video?.onRewardedVideoFailedToLoad(); else video?.onRewardedVideoLoaded();
            }
        }

        public static bool isLoaded(int adTypes)
        {
            int kinds = Kinds(adTypes);
            return kinds != 0 && (loaded & kinds) == kinds;
        }

        // Shown ads stay loaded (the network caches the next one at once).
        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            if ((adTypes & INTERSTITIAL) != 0)
            {
                Debug.Log("Appodeal: showing interstitial");
                interstitial?.onInterstitialShown();
                // Shown and closed fire back to back inside show in this stub, whereas the
                // Appodeal SDK reports closed only when the player dismisses the interstitial.
                interstitial?.onInterstitialClosed();
            }
            if ((Kinds(adTypes) & BANNER) != 0)
            {
                string where = (adTypes & BANNER_TOP) != 0 ? " at the top" : (adTypes & BANNER_BOTTOM) != 0 ? " at the bottom" : "";
                Debug.Log("Appodeal: showing banner" + where);
                bannerShowing = true;
                banner?.onBannerShown();
            }
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                Debug.Log("Appodeal: showing rewarded video");
                video?.onRewardedVideoShown();
                // The reward here is always 1 of "coins", while the Appodeal SDK passes the amount
                // and currency name set up for the app.
                video?.onRewardedVideoFinished(1, "coins");
                video?.onRewardedVideoClosed();
            }
            return true;
        }

        public static void hide(int adTypes)
        {
            if ((Kinds(adTypes) & BANNER) == 0 || !bannerShowing) return;
            bannerShowing = false;
            Debug.Log("Appodeal: hiding banner");
        }

        // BANNER_TOP and BANNER_BOTTOM are the BANNER ad in a position.
        static int Kinds(int adTypes) =>
            (adTypes & (INTERSTITIAL | REWARDED_VIDEO)) | ((adTypes & (BANNER | BANNER_TOP | BANNER_BOTTOM)) != 0 ? BANNER : 0);
    }
}
