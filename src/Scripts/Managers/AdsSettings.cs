using System;

// Settings of the ad services (AdvertisementManager, Assets.cs).
public static class AdsSettings
{
    // The app's ids at the ad services; empty here (no ad account is set up for this build).
    public static string chartboostAppId = "";
    public static string chartboostAppSignature = "";
    public static string adColonyAppId = "";
    public static string adColonyAppVersion = "1.0";
    /// <summary>
    /// Zone ids for the interstitial and rewarded ads, the two kinds that the ad-order file orders
    /// separately.
    /// </summary>
    public static string adColonyInterstitialZoneString = "";
    public static string adColonyRewardedZoneString = "";

    // URL of the ad-order file, read at start with WWW. Two lines of comma-separated names,
    // first the interstitial order, then the rewarded video order, e.g.
    //   CHARTBOOST,ADCOLONY,APPLOVIN
    //   CHARTBOOST,APPLOVIN,ADCOLONY
    // A name counts when it contains a SuportedAdsSKDs / SuportedVIdeoAdsSKDs name (upper case).
    // Without the file the enums' order is kept. Set ADS_CONFIG_URL to use another address.
    public static string configFile = Environment.GetEnvironmentVariable("ADS_CONFIG_URL") ?? "http://127.0.0.1:8085/ads/config.txt";
}
