// Stand-in for the ad SDKs (Chartboost, AdColony, AppLovin, AdMob): no ad is ever ready, so the game takes its "no ad" paths.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        Internal, InternetUnavailable, NetworkFailure, NoAdFound
    }

    public class CBSettings
    {
        static readonly CBSettings instance = new CBSettings();

        public static CBSettings Instance { get { return instance; } }

        public string androidAppId = "";
        public string androidAppSecret = "";
        public string iOSAppId = "";

        public void SetAndroidAppId(string id)
        {
            androidAppId = id;
        }

        public void SetAndroidAppSecret(string secret)
        {
            androidAppSecret = secret;
        }
    }

    public static class Chartboost
    {
        /// <summary>
        /// No method of this class raises any of these events, so code waiting for a cache,
        /// failure, dismiss or reward callback never gets one, unlike Chartboost, which reports the
        /// outcome of a cache or show through them.
        /// </summary>
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost (stand-in): cacheInterstitial " + location + ": no ad");
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost (stand-in): cacheRewardedVideo " + location + ": no ad");
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost (stand-in): showInterstitial " + location + ": no ad");
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost (stand-in): showRewardedVideo " + location + ": no ad");
        }
    }
}

public static class AdColony
{
    public static event Action<bool> OnVideoFinished;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        Debug.Log("AdColony (stand-in): Configure " + appId);
    }

    /// <summary>
    /// Always false in this stub, whereas AdColony reports whether a video is ready for the zone;
    /// IsV4VCAvailable below is likewise always false.
    /// </summary>
    public static bool IsVideoAvailable(string zoneId)
    {
        return false;
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return false;
    }

    public static void ShowV4VC(bool popup, string zoneId)
    {
        Debug.Log("AdColony (stand-in): ShowV4VC " + zoneId + ": no ad");
    }

    public static void ShowVideoAd(string zoneId)
    {
        Debug.Log("AdColony (stand-in): ShowVideoAd " + zoneId + ": no ad");
    }
}

public class AppLovin
{
    static readonly AppLovin defaultPlugin = new AppLovin();

    public static AppLovin DefaultPlugin { get { return defaultPlugin; } }

    // The real SDK answers through the message onAppLovinEventReceived on this object; the stand-in never does.
    public void setAdListener(string gameObjectName)
    {
        Debug.Log("AppLovin (stand-in): setAdListener " + gameObjectName);
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin (stand-in): InitializeSdk");
    }

    /// <summary>
    /// Always false in this stub, unlike AppLovin, which reports whether an interstitial has been
    /// preloaded; IsIncentInterstitialReady is likewise always false.
    /// </summary>
    public static bool HasPreloadedInterstitial()
    {
        return false;
    }

    public static bool IsIncentInterstitialReady()
    {
        return false;
    }

    public static void PreloadInterstitial()
    {
        Debug.Log("AppLovin (stand-in): PreloadInterstitial: no ad");
    }

    public static void LoadRewardedInterstitial()
    {
        Debug.Log("AppLovin (stand-in): LoadRewardedInterstitial: no ad");
    }

    public static void ShowInterstitial()
    {
        Debug.Log("AppLovin (stand-in): ShowInterstitial: no ad");
    }

    public static void ShowRewardedInterstitial()
    {
        Debug.Log("AppLovin (stand-in): ShowRewardedInterstitial: no ad");
    }
}

public class AdmobAd
{
    static readonly AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance()
    {
        return instance;
    }

    public void DisableAd()
    {
        Debug.Log("AdmobAd (stand-in): DisableAd");
    }
}
