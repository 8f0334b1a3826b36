/*
 * Runs the game's shared services: an ad manager that loads and shows interstitials and rewarded
 * videos from three ad networks, a cursor switcher, a static camera registry, a loader that swaps
 * interfaces and scenes behind a transition animation, and a cloud-save event source. The ad
 * manager sets up the networks in Awake, builds a default priority order in Start, and then
 * replaces that order from a downloaded config file. Show requests walk that order and hand off to
 * the first network that reports a ready ad. Each network's completion callback funnels into one
 * method, which invokes the caller's stored reward callback. The loader hooks one-shot handlers
 * onto the animation's events and raises its own events when the middle and the end of a
 * transition are reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine.Events;


#region IAdvertisementManager

public class AdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// When true, OnGUI draws test buttons for every loaded ad plus the full log text; when false
    /// OnGUI draws nothing.
    /// </summary>
    public bool showButtons;
    /// <summary>
    /// One slot per enum value. Both Start and SetAdOrderFromServer set each slot's order to its
    /// own index, so the show loops end up scanning slots from index 0 upward.
    /// </summary>
    AdOrder[] adOrder;
    VIdeoAdOrder[] videoAdOrder;

    /// <summary>
    /// Reward callback saved by ShowRewardVideo and cleared by OnCompleteFunction after it is
    /// invoked, so each callback fires at most once.
    /// </summary>
    UnityAction<bool> CompleteAction;
    string url;
    int nrOfAdvertisers;
    /// <summary>
    /// Diagnostic text that nearly every step appends to; OnGUI draws it on screen when showButtons
    /// is set.
    /// </summary>
    string logText;
    int nrOfVideoAdvertisers;

    /// <summary>
    /// Only Chartboost readiness is kept locally: the cache callbacks set these to true and the
    /// show methods set them to false. AdColony and AppLovin readiness below is asked of the SDK
    /// each time it is read.
    /// </summary>
    bool interstitialLoadedChartboost { get; set; }
    bool rewardedVideoLoadedChartboost { get; set; }

    bool interstitialLoadedAdColony { get { return AdColony.IsVideoAvailable(AdsSettings.adColonyInterstitialZoneString); } }
    bool rewardedVideoLoadedAdColony { get { return AdColony.IsV4VCAvailable(AdsSettings.adColonyRewardedZoneString); } }


    bool interstitialLoadedAppLovin { get { return AppLovin.HasPreloadedInterstitial(); } }
    bool rewardedVideoLoadedAppLovin { get { return AppLovin.IsIncentInterstitialReady(); } }

    bool showGuiButtons = true;
    /// <summary>
    /// Delay in seconds passed to Invoke before a failed load is retried.
    /// </summary>
    float reloadTime = 60;

    /// <summary>
    /// Awake runs before Start, so the Chartboost prefab and its app id and signature are in place
    /// before Start begins caching ads.
    /// </summary>
    void Awake()
    {
        // Instantiate Chartboost prefab and attach it to this object
        GameObject chartboostObject = Instantiate(Resources.Load<GameObject>("Ads/Chartboost")) as GameObject;
        // Parenting the prefab under this object makes it share the lifetime that
        // DontDestroyOnLoad gives this object in Start.
        chartboostObject.transform.SetParent(transform);

        // Setup Chartboost
        ChartboostSDK.CBSettings.Instance.SetAndroidAppId(AdsSettings.chartboostAppId);
        ChartboostSDK.CBSettings.Instance.SetAndroidAppSecret(AdsSettings.chartboostAppSignature);

        // Setup AppLovin
        AppLovin.InitializeSdk();
    }


    void Start()
    {
        //Prevent to destroy
        DontDestroyOnLoad(this.gameObject);

        // Set Supported Advertisers
        nrOfAdvertisers = Enum.GetNames(typeof(SuportedAdsSKDs)).Length;
        nrOfVideoAdvertisers = Enum.GetNames(typeof(SuportedVIdeoAdsSKDs)).Length;

        adOrder = new AdOrder[nrOfAdvertisers];
        videoAdOrder = new VIdeoAdOrder[nrOfVideoAdvertisers];

        // Load Ad Order from the Server
        url = AdsSettings.configFile;


        logText = "LOCAL: \n" + url;

        // Setup First Ad Order
        for (int i = 0; i < adOrder.Length; i++)
        {
            // Default order before the server answers: slot i holds the advertiser whose enum
            // value is i, with order i.
            adOrder[i] = new AdOrder();
            adOrder[i].advertiser = ((SuportedAdsSKDs)i);
            adOrder[i].order = i;

            logText += "Interstitial " + adOrder[i].advertiser + " are odrinea " + adOrder[i].order + "\n";
        }

        // Setup First Ad Order
        for (int i = 0; i < videoAdOrder.Length; i++)
        {
            videoAdOrder[i] = new VIdeoAdOrder();
            videoAdOrder[i].advertiser = ((SuportedVIdeoAdsSKDs)i);
            videoAdOrder[i].order = i;

            logText += "Video " + videoAdOrder[i].advertiser + " are odrinea " + videoAdOrder[i].order + "\n";
        }

        // Load Ad Order from the Server
        StartCoroutine(LoadFile());

        // Load all Ads
        LoadAllInterstitials();
        LoadAllRewardedVideos();
    }


    IEnumerator LoadFile()
    {
        // The yield suspends the coroutine until the request finishes, whether it succeeds or
        // fails.
        WWW www = new WWW(url);
        yield return www;

        // An empty error string means success. On failure the default order from Start stays in
        // effect and the error is only logged.
        if (String.IsNullOrEmpty(www.error))
        {
            SetAdOrderFromServer(www.text);
        }
        else
        {
            logText += "\nCould not download config file";
            logText += "\n" + www.error;
        }

    }



    /// <summary>
    /// Reads the first line as the interstitial order and the second as the rewarded-video order.
    /// For example, "CHARTBOOST, APPLOVIN\nAPPLOVIN" puts CHARTBOOST in slot 0 and APPLOVIN in slot
    /// 1 with orders 0 and 1, leaves slot 2 at its default, and puts APPLOVIN in video slot 0.
    /// </summary>
    void SetAdOrderFromServer(string text)
    {
        // Any exception lands in the catch block, which only logs. A file with a single line
        // throws at the second-line index before either loop runs, so neither order changes.
        try
        {
            text = text.Trim();

            // Extra names beyond the slot count are ignored, and slots without a matching name
            // keep their Start defaults.
            string[] adsNamesString = text.Split('\n')[0].Split(',');
            string[] adsRewardNamesString = text.Split('\n')[1].Split(',');

            for (int i = 0; i < adsNamesString.Length && i < adOrder.Length; i++)
            {
                // Cleaning strips spaces and the carriage return left by Windows line endings,
                // which would otherwise sit next to the name.
                adsNamesString[i] = RemoveSpecialCharacters(adsNamesString[i]);

                for (int j = 0; j < nrOfAdvertisers; j++)
                {
                    // The match is a case-sensitive substring test. Lower-case names match
                    // nothing, and if an entry contains several enum names, the last one in enum
                    // order wins.
                    if (adsNamesString[i].Contains(((SuportedAdsSKDs)j).ToString()))
                    {
                        adOrder[i].advertiser = (SuportedAdsSKDs)j;
                        adOrder[i].order = i;
                        Debug.Log(adOrder[i].advertiser + " are odrinea " + adOrder[i].order);
                    }
                }
            }

            for (int i = 0; i < adsRewardNamesString.Length && i < videoAdOrder.Length; i++)
            {
                adsRewardNamesString[i] = RemoveSpecialCharacters(adsRewardNamesString[i]);

                for (int j = 0; j < nrOfVideoAdvertisers; j++)
                {
                    if (adsRewardNamesString[i].Contains(((SuportedVIdeoAdsSKDs)j).ToString()))
                    {
                        videoAdOrder[i].advertiser = (SuportedVIdeoAdsSKDs)j;
                        videoAdOrder[i].order = i;
                        Debug.Log(videoAdOrder[i].advertiser + " are odrinea " + videoAdOrder[i].order);
                    }
                }
            }


            logText += "FROM SERVER: " + url + "\n";

            for (int i = 0; i < adOrder.Length; i++)
            {
                logText += "Interstitial " + adOrder[i].advertiser + " are odrinea " + adOrder[i].order + "\n";
            }
            for (int i = 0; i < videoAdOrder.Length; i++)
            {
                logText += "Video " + videoAdOrder[i].advertiser + " are odrinea " + videoAdOrder[i].order + "\n";
            }
        }
        catch
        {
            // Somethign is happening on the server
            logText += "There are errors on received file";

        }




    }


    /// <summary>
    /// Keeps only ASCII digits, letters, '.' and '_'. For example " APPLOVIN\r" becomes "APPLOVIN",
    /// and an empty or all-symbol string becomes empty.
    /// </summary>
    public string RemoveSpecialCharacters(string str)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in str)
        {
            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_')
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }


    #region PublicMethos

    /// <summary>
    /// True as soon as any configured video network reports a ready video; order plays no part in
    /// this check.
    /// </summary>
    public bool AreRewardVideoAvailable()
    {
        for (int j = 0; j < videoAdOrder.Length; j++)
        {

            if (IsRewardVideoLoaded(videoAdOrder[j].advertiser))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The callback is stored before searching. If no network has a video ready, nothing is shown
    /// and the callback stays stored without being called until some later completion event.
    /// </summary>
    public void ShowRewardVideo(UnityAction<bool> CompleteMethod)
    {
        CompleteAction = CompleteMethod;

        bool found = false;

        // For each priority j, the method finds the slot with order j and plays the first ready
        // one. The found flag exits both loops, so at most one video starts per call.
        for (int j = 0; j < nrOfVideoAdvertisers; j++)
        {
            for (int i = 0; i < videoAdOrder.Length; i++)
            {
                if (videoAdOrder[i].order == j)
                {
                    if (IsRewardVideoLoaded(videoAdOrder[i].advertiser))
                    {
                        found = true;
                        PlayRewardVideo(videoAdOrder[i].advertiser);
                        logText += " show video from " + videoAdOrder[i].advertiser;
                        break;
                    }
                }
            }

            if (found)
            {
                break;
            }
        }
    }


    /// <summary>
    /// This is the single completion point for all three networks. It logs the outcome, forwards it
    /// to the stored callback, and clears the callback so a second event from any network cannot
    /// reward twice.
    /// </summary>
    void OnCompleteFunction(bool giveReward)
    {

        if (giveReward)
        {
            logText += "\nGIVE ME THE REWARD";
        }
        else
        {
            logText += "\nI DON'T DESERVE YOUR MONEY";
        }

        if (CompleteAction != null)
        {
            CompleteAction.Invoke(giveReward);
        }

        CompleteAction = null;
    }

    /// <summary>
    /// Uses the same priority walk as ShowRewardVideo over the interstitial order. When no network
    /// is ready it falls back to ShowOfflineAd, which here only writes a log line.
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log("ShowIntestitial");

        bool found = false;


        for (int j = 0; j < nrOfAdvertisers; j++)
        {
            for (int i = 0; i < adOrder.Length; i++)
            {
                if (adOrder[i].order == j)
                {
                    if (IsAdLoaded(adOrder[i].advertiser))
                    {
                        found = true;
                        ShowAd(adOrder[i].advertiser);
                        logText += " show ad from " + adOrder[i].advertiser;
                        break;
                    }
                }
            }
            if (found)
            {
                break;
            }
        }

        if (!found)
        {
            ShowOfflineAd();
        }

    }

    void ShowOfflineAd()
    {
        Debug.Log("NU AM RECLAMA");
    }
    #endregion
    #region AdLoadingMethods
    /// <summary>
    /// AdColony gets no separate rewarded load here, because LoadInterstitialAdColony configures
    /// both its interstitial and rewarded zones.
    /// </summary>
    void LoadAllRewardedVideos()
    {
        LoadRewardedVideoChartboost();
        LoadRewardedVideoAppLovin();
    }

    void LoadAllInterstitials()
    {
        LoadInterstitialChartboost();
        LoadInterstitialAdColony();
        LoadInterstitialAppLovin();
    }
    #endregion

    #region HelpingMethods
    /// <summary>
    /// Any advertiser value without a case here reports not loaded.
    /// </summary>
    bool IsRewardVideoLoaded(SuportedVIdeoAdsSKDs advertiser)
    {
        switch (advertiser)
        {
            case SuportedVIdeoAdsSKDs.CHARTBOOST: return rewardedVideoLoadedChartboost;
            case SuportedVIdeoAdsSKDs.ADCOLONY: return rewardedVideoLoadedAdColony;
            case SuportedVIdeoAdsSKDs.APPLOVIN: return rewardedVideoLoadedAppLovin;
        }

        return false;
    }

    bool IsAdLoaded(SuportedAdsSKDs advertiser)
    {
        switch (advertiser)
        {
            case SuportedAdsSKDs.CHARTBOOST: return interstitialLoadedChartboost;
            case SuportedAdsSKDs.ADCOLONY: return interstitialLoadedAdColony;
            case SuportedAdsSKDs.APPLOVIN: return interstitialLoadedAppLovin;
        }

        return false;
    }

    /// <summary>
    /// Readiness is checked again before showing, so a network that stopped being ready since the
    /// caller's check is skipped silently.
    /// </summary>
    void PlayRewardVideo(SuportedVIdeoAdsSKDs advertiser)
    {
        switch (advertiser)
        {
            case SuportedVIdeoAdsSKDs.CHARTBOOST: if (rewardedVideoLoadedChartboost) { ShowRewardedVideoChartboost(); } break;
            case SuportedVIdeoAdsSKDs.ADCOLONY: if (rewardedVideoLoadedAdColony) { ShowRewardedVideoAdColony(); }; break;
            case SuportedVIdeoAdsSKDs.APPLOVIN: if (rewardedVideoLoadedAppLovin) { ShowRewardedVideoAppLovin(); } break;
        }
    }

    void ShowAd(SuportedAdsSKDs advertiser)
    {
        switch (advertiser)
        {
            case SuportedAdsSKDs.CHARTBOOST: if (interstitialLoadedChartboost) { ShowInterstitialAdChartboost(); } break;
            case SuportedAdsSKDs.ADCOLONY: if (interstitialLoadedAdColony) { ShowInterstitialAdAdColony(); } break;
            case SuportedAdsSKDs.APPLOVIN: if (interstitialLoadedAppLovin) { ShowInterstitialAdAppLovin(); } break;
            default: break;
        }
    }

    #endregion

    #region AdColony


    void LoadInterstitialAdColony()
    {
        logText += "\nADCOLONY: LoadInterstitialAdColony";
        logText += "\nADCOLONY: InterstitialZoneString" + AdsSettings.adColonyInterstitialZoneString;
        logText += "\nADCOLONY: RewardedZoneString" + AdsSettings.adColonyRewardedZoneString;

        string[] zoneIds = new string[] { AdsSettings.adColonyInterstitialZoneString, AdsSettings.adColonyRewardedZoneString };
        // Passes both zone ids in one Configure call, which is why AdColony's rewarded readiness
        // needs no load step of its own.
        AdColony.Configure(AdsSettings.adColonyAppVersion,     // Game version
                            AdsSettings.adColonyAppId     //'App ID'
                            , zoneIds);
    }


    void ShowRewardedVideoAdColony()
    {
        logText += "\nADCOLONY: ShowRewardedVideoAdColony";

        AdColony.ShowV4VC(false, AdsSettings.adColonyRewardedZoneString);

        // The handler is attached after each show and detached inside itself, so each show
        // produces one finish callback.
        AdColony.OnVideoFinished += AdColonyVideoFinished;
    }


    /// <summary>
    /// Passes the SDK's shown flag straight to OnCompleteFunction, so an unfinished or unshown
    /// video reports false to the caller.
    /// </summary>
    void AdColonyVideoFinished(bool ad_shown)
    {
        logText += "\nADCOLONY: AdColonyVideoFinished";

        AdColony.OnVideoFinished -= AdColonyVideoFinished;

        if (ad_shown)
        {
            OnCompleteFunction(true);
        }
        else
        {
            OnCompleteFunction(false);
        }
    }

    void ShowInterstitialAdAdColony()
    {
        logText += "\nADCOLONY: ShowInterstitialAdAdColony";
        AdColony.ShowVideoAd(AdsSettings.adColonyInterstitialZoneString);
    }

    #endregion

    #region AppLovin
    private void LoadInterstitialAppLovin()
    {
        logText += "\nAPPLOVIN: LoadInterstitialAppLovin";
        AppLovin.PreloadInterstitial();
        // Registers this GameObject's name as the AppLovin listener; the plugin's events arrive as
        // strings in onAppLovinEventReceived.
        AppLovin.DefaultPlugin.setAdListener(this.gameObject.name);
    }
    private void LoadRewardedVideoAppLovin()
    {
        logText += "\nAPPLOVIN: LoadRewardedVideoAppLovin";
        AppLovin.LoadRewardedInterstitial();
    }
    /// <summary>
    /// Events are matched by substring in independent ifs rather than else-ifs, so one string
    /// containing several keys triggers each matching branch. A hidden ad is reloaded at once,
    /// while a failed load is retried after reloadTime seconds.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        logText += "\nAPPLOVIN: EventReceived " + ev;

        if (ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();
        }

        if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }

        if (ev.Contains("LOADINTERFAILED"))
        {
            // Invoke finds the method by its string name, so renaming ReloadInterstitial or
            // ReloadVideo breaks the retry without a compile error.
            base.Invoke("ReloadInterstitial", reloadTime);
        }

        if (ev.Contains("LOADREWARDEDFAILED"))
        {
            base.Invoke("ReloadVideo", reloadTime);
        }

        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // Only the reward-approved event reaches the callback from AppLovin, and always with
            // true.
            OnCompleteFunction(true);
        }
    }

    void ReloadVideo()
    {
        AppLovin.LoadRewardedInterstitial();
    }
    void ReloadInterstitial()
    {
        AppLovin.PreloadInterstitial();
    }

    void ShowInterstitialAdAppLovin()
    {
        logText += "\nAPPLOVIN: ShowInterstitialAdAppLovin";
        AppLovin.ShowInterstitial();
    }
    void ShowRewardedVideoAppLovin()
    {
        logText += "\nAPPLOVIN: ShowRewardedVideoAppLovin";
        AppLovin.ShowRewardedInterstitial();
    }


    #endregion

    #region Chartboost

    /// <summary>
    /// Caches one interstitial and hooks the SDK events. A failed load schedules a retry, a cached
    /// ad sets the ready flag, and a dismissed ad starts caching the next one.
    /// </summary>
    void LoadInterstitialChartboost()
    {
        logText += "\nCHARTBOOST: LoadInterstitialChartboost id:" + ChartboostSDK.CBSettings.Instance.androidAppId;

        // Cache an interstitial
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

        // Events
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += Fail;
        ChartboostSDK.Chartboost.didCacheInterstitial += ChartboostAdLoaded;
        ChartboostSDK.Chartboost.didDismissInterstitial += ReloadChartboostAd;
    }

    /// <summary>
    /// Follows the same cache, fail-retry, ready-flag and recache-on-dismiss cycle as the
    /// interstitial, using the rewarded-video events.
    /// </summary>
    void LoadRewardedVideoChartboost()
    {
        logText += "\nCHARTBOOST: LoadRewardedVideoChartboost id:" + ChartboostSDK.CBSettings.Instance.iOSAppId;

        // Cache a rewarded video
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);

        // Events
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += FailVideo;
        ChartboostSDK.Chartboost.didCacheRewardedVideo += ChartboostVideoLoaded;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += ReloadRewardedVideoChartboost;
    }

    /// <summary>
    /// Retries through ReloadVideoCB after reloadTime seconds, because Invoke can only call methods
    /// that take no parameters.
    /// </summary>
    void FailVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        logText += "\nCHARTBOOST: FailVideo Reason:" + error;

        // Wait 60 second and cache again the video
        base.Invoke("ReloadVideoCB", reloadTime);
    }

    void Fail(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        logText += "\nCHARTBOOST: FailInterstitial Reason:" + error;

        // Wait 60 second and cache again the interstitial
        base.Invoke("ReloadInterstitialCB", reloadTime);
    }

    /// <summary>
    /// Adapter that lets the parameterless Invoke reach the location-taking reload handler.
    /// </summary>
    void ReloadInterstitialCB()
    {
        ReloadChartboostAd(ChartboostSDK.CBLocation.Default);
    }

    void ReloadVideoCB()
    {
        ReloadRewardedVideoChartboost(ChartboostSDK.CBLocation.Default);
    }

    // When Chartboost Ad was cached 
    private void ChartboostAdLoaded(ChartboostSDK.CBLocation location)
    {
        logText += "\nCHARTBOOST: ChartboostAdLoaded";
        interstitialLoadedChartboost = true;
    }


    // When Chartboost Ad was cached 
    private void ChartboostVideoLoaded(ChartboostSDK.CBLocation location)
    {
        logText += "\nCHARTBOOST: ChartboostVideoLoaded";
        rewardedVideoLoadedChartboost = true;
    }

    // Reload Chartboost Ad 
    private void ReloadChartboostAd(ChartboostSDK.CBLocation location)
    {
        logText += "\nCHARTBOOST: ReloadChartboostAd";
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

    }

    // Reload Chartboost Rewarded Video
    private void ReloadRewardedVideoChartboost(ChartboostSDK.CBLocation location)
    {
        logText += "\nCHARTBOOST: ReloadRewardedVideoChartboost";
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);

    }


    // Show Chartboost Interstitial Ad
    private void ShowInterstitialAdChartboost()
    {
        logText += "\nCHARTBOOST: ShowInterstitialAdChartboost";
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        // The flag is cleared as soon as the ad is shown, so IsAdLoaded stays false until
        // didCacheInterstitial fires again after the dismiss-triggered recache.
        interstitialLoadedChartboost = false;
    }

    // Show Chartboost Rewarded Video Ad
    private void ShowRewardedVideoChartboost()
    {
        logText += "\nCHARTBOOST: ShowRewardedVideoChartboost";
        ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        rewardedVideoLoadedChartboost = false;

        // Subscribed once per show and removed in the handler, so each shown video delivers one
        // completion.
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += RewardedVideoCompletedChartboost;
    }

    // Event when completed Chartboost Rewarded Video
    private void RewardedVideoCompletedChartboost(ChartboostSDK.CBLocation location, int reward)
    {
        logText += "\nCHARTBOOST: RewardedVideoCompletedChartboost";
        // Delete the event
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= RewardedVideoCompletedChartboost;

        logText += "\nChartboost ad completed";
        logText += "\n" + location;
        logText += "\n" + reward;

        // Chartboost completion always grants the reward; the reward amount from the SDK is only
        // logged.
        OnCompleteFunction(true);
    }
    #endregion

    /// <summary>
    /// Buttons are sized from the shorter screen side. For a 1080x1920 screen, the width is (1080 -
    /// 40) / 3 ≈ 346.7 and the height is 1920 / 10 = 192, with positions given as multiples of
    /// these.
    /// </summary>
    void OnGUI()
    {
        if (showButtons)
        {
            float buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40f) / 3f;
            float buttonHeight = Screen.height / 10f;

            // Each condition checks readiness before GUI.Button, so a button is neither drawn nor
            // clickable until its network has an ad ready. These test buttons bypass the priority
            // order and the reward callback.
            if (showGuiButtons)
            {
                // Interstitial
                if (IsAdLoaded(SuportedAdsSKDs.CHARTBOOST) && (GUI.Button(new Rect(buttonWidth * 2, 0, buttonWidth, buttonHeight), "Chartboost")))
                {
                    ShowInterstitialAdChartboost();
                }

                if (IsAdLoaded(SuportedAdsSKDs.ADCOLONY) && (GUI.Button(new Rect(buttonWidth * 1, buttonHeight * 2, buttonWidth, buttonHeight), "AdColony")))
                {
                    ShowInterstitialAdAdColony();
                }

                if (IsAdLoaded(SuportedAdsSKDs.APPLOVIN) && (GUI.Button(new Rect(buttonWidth * 2, buttonHeight * 2, buttonWidth, buttonHeight), "AppLovin")))
                {
                    ShowInterstitialAdAppLovin();
                }

                // RewardedVideo
                if (IsRewardVideoLoaded(SuportedVIdeoAdsSKDs.CHARTBOOST) && (GUI.Button(new Rect(buttonWidth * 2, buttonHeight * 4, buttonWidth, buttonHeight), "Chartboost")))
                {
                    ShowRewardedVideoChartboost();
                }

                if (IsRewardVideoLoaded(SuportedVIdeoAdsSKDs.ADCOLONY) && (GUI.Button(new Rect(0, buttonHeight * 5, buttonWidth, buttonHeight), "AdColony")))
                {
                    ShowRewardedVideoAdColony();
                }

                if (IsRewardVideoLoaded(SuportedVIdeoAdsSKDs.APPLOVIN) && (GUI.Button(new Rect(buttonWidth * 1, buttonHeight * 5, buttonWidth, buttonHeight), "AppLovin")))
                {
                    ShowRewardedVideoAppLovin();
                }
            }


            // Drawn after the buttons over the whole screen, so the accumulated log overlays
            // everything.
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), logText);
        }
    }

    /// <summary>
    /// Logs a result in the UnityAction&lt;bool&gt; shape that ShowRewardVideo accepts.
    /// </summary>
    void Complete(bool result)
    {
        Debug.Log("COMPLETE EVENT" + result);
        logText += "\nCOMPLETE EVENT" + result;
    }
}
#endregion





#region Cursor
/// <summary>
/// Swaps the hardware cursor between two textures with the hotspot at the top-left. The two flags
/// skip repeated SetCursor calls when the requested cursor is already active, which matters if
/// these are called every frame.
/// </summary>
public class CursorManager : MonoBehaviour, ICursor
{
    public Texture2D defaultCursor;
    public Texture2D hoverCursor;
    bool hoverCursorActive = false;
    bool defaultCursorActive = false;

    void Start()
    {
        SetDefaultCursor();
    }

    public void SetDefaultCursor()
    {
        if (!defaultCursorActive)
        {
            Cursor.SetCursor(defaultCursor, Vector2.zero, CursorMode.Auto);
            defaultCursorActive = true;
            hoverCursorActive = false;
        }
    }

    public void SetHoverCursor()
    {
        if (!hoverCursorActive)
        {
            Cursor.SetCursor(hoverCursor, Vector2.zero, CursorMode.Auto);
            hoverCursorActive = true;
            defaultCursorActive = false;
        }


    }
}
#endregion


#region Camera

/// <summary>
/// Keeps cameras in static fields so any code can reach them without a reference to this singleton.
/// The object survives scene loads.
/// </summary>
public class CameraManagerGlobal : Singleton<CameraManagerGlobal>
{
    public static Camera guiCamera;
    public static Camera popupCamera;
    public static Camera mainCamera;


    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        // Expects child objects named exactly "GUICamera" and "PopupCamera" that carry Camera
        // components, otherwise the lookup fails at startup.
        InitiateAllCameras(transform.FindChild("GUICamera").camera, transform.FindChild("PopupCamera").camera);
    }

    public static void InitiateAllCameras(Camera _guiCamera, Camera _popupCamera)
    {
        guiCamera = _guiCamera;
        popupCamera = _popupCamera;
    }

    public static void SetCameraStatus(Camera _camera, bool active)
    {
        _camera.enabled = active;
    }

    public static bool GetCameraStatus(Camera _camera)
    {
        return _camera.enabled;
    }

    public static Vector2 GetScreenResolution()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// The float casts avoid integer division: 1920x1080 gives 1.777 rather than 1.
    /// </summary>
    public static float GetAspectRatio()
    {
        return (float)Screen.width / (float)Screen.height;
    }
}
#endregion

#region AssetsLoading
/// <summary>
/// Runs every interface or scene change in three phases. The animation covers the screen, then the
/// content is swapped at the midpoint, then the animation uncovers the screen. Each phase hooks a
/// handler onto an animation event and removes it when it fires, so handlers do not pile up across
/// loads.
/// </summary>
public class AssetsLoaderManager : Singleton<AssetsLoaderManager>, ILoader
{
    ILoadingAnimation loadingAnimation;

    string levelToLoad;
    string interfaceToLoad;
    GameObject interfaceToDestroy;

    bool loadInterface;

    GameObject currentLoadingInterface;

    bool continueTransition;

    public event MiddleTransitionReached onMiddleTransitionReached;
    public event InterfaceWasLoaded onInterfaceWasLoaded;
    public event PopupWasClosed onPopupWasClosed;
    void Start()
    {
        // The animation component is created in Start, so any load call made before Start runs
        // finds loadingAnimation null.
        loadingAnimation = gameObject.AddComponent<LoadingAnimationManager>();
    }

    public void TriggerMiddleTransitionReachedEvent()
    {
        if (onMiddleTransitionReached != null)
        {
            onMiddleTransitionReached();
        }
    }

    public void TriggerInterfaceWasLoadedEvent(string currentLoadedInterface)
    {
        if (onInterfaceWasLoaded != null)
        {
            onInterfaceWasLoaded(currentLoadedInterface);
        }
    }

    public void TriggerPopupWasClosedEvent(GameObject parent)
    {
        if (onPopupWasClosed != null)
        {
            onPopupWasClosed(parent);
        }
    }


    /// <summary>
    /// Only starts the covering animation and records what to swap. The actual swap happens in
    /// BeginLoadingInterfaceProcess once onPositiveTransitionDone fires.
    /// </summary>
    public void LoadNewInterface(GUIInterfaceNames interfaceName, GameObject _interfaceToDestroy, bool autotransition, LoadingDirection direction)
    {
        Debug.Log("1 LoadNewInterface");
        loadingAnimation.StartInterfaceTransition(direction);

        interfaceToLoad = interfaceName.ToString();
        interfaceToDestroy = _interfaceToDestroy;
        continueTransition = autotransition;

        loadingAnimation.onPositiveTransitionDone += BeginLoadingInterfaceProcess;

    }

    public void LoadNewScene(string sceneName, bool autoTransition, LoadingDirection direction)
    {
        // Begin ChangeLevel
        DebugMessages.Write("I LoadNewScene");
        loadingAnimation.StartInterfaceTransition(direction);

        // Set properties
        levelToLoad = sceneName;
        // Copies the scene name into interfaceToLoad, so the final onInterfaceWasLoaded event
        // reports the scene name.
        interfaceToLoad = levelToLoad;
        continueTransition = autoTransition;

        loadingAnimation.onPositiveTransitionDone += BeginLoadingLevelProcess;
    }

    public void LoadInterfaceInNewScene(SceneNames sceneName, GUIInterfaceNames interfaceName, bool autotransition, LoadingDirection direction)
    {


        Debug.Log("i. LoadInterfaceInNewScene");
        loadingAnimation.StartInterfaceTransition(direction);

        // Set properties
        levelToLoad = sceneName.ToString();
        interfaceToLoad = interfaceName.ToString();
        continueTransition = autotransition;
        // This flag makes ContinueLevelTransition run the interface swap after the scene loads,
        // instead of finishing the transition directly.
        loadInterface = true;

        loadingAnimation.onPositiveTransitionDone += BeginLoadingLevelProcess;
    }

    /// <summary>
    /// Loads a prefab from Resources/Popups by name and renames the instance so it lacks Unity's
    /// "(Clone)" suffix. The prefab must carry a GenericPopup component.
    /// </summary>
    public void LoadPopup(string popupName, GameObject parent)
    {
        GameObject popup = Instantiate(Resources.Load("Popups/" + popupName.ToString())) as GameObject;

        popup.name = popupName.ToString();

        popup.GetComponent<GenericPopup>().SetParent(parent);
    }

    /// <summary>
    /// Removes itself first so the next transition does not run it again. When reached through
    /// ContinueLevelTransition it was never subscribed, and removing an unsubscribed handler does
    /// nothing.
    /// </summary>
    void BeginLoadingInterfaceProcess()
    {
        loadingAnimation.onPositiveTransitionDone -= BeginLoadingInterfaceProcess;
        Destroy(interfaceToDestroy);
        currentLoadingInterface = Instantiate(Resources.Load("Interfaces/" + interfaceToLoad)) as GameObject;
        currentLoadingInterface.name = interfaceToLoad;


        // continue transition

        if (continueTransition)
        {
            // With autotransition, the animation uncovers the screen right away. Otherwise only
            // the middle event is raised, and something listening for it has to drive the rest.
            ContinueInterfaceTransition();
        }
        else
        {
            TriggerMiddleTransitionReachedEvent();
        }

    }

    void ContinueInterfaceTransition()
    {
        loadingAnimation.ContinueInterfaceTransition();

        loadingAnimation.onNegativeTransitionDone += LoadingInterfaceComplete;
    }

    /// <summary>
    /// Frees assets left unreferenced by the destroyed interface before announcing that the load is
    /// complete.
    /// </summary>
    void LoadingInterfaceComplete()
    {
        loadingAnimation.onNegativeTransitionDone -= LoadingInterfaceComplete;

        // Clean up unused memory
        Resources.UnloadUnusedAssets();

        TriggerInterfaceWasLoadedEvent(interfaceToLoad);
    }




    /// <summary>
    /// Starts the scene load and drops the handler so it runs once per transition; the rest
    /// continues in OnLevelWasLoaded.
    /// </summary>
    void BeginLoadingLevelProcess()
    {
        Application.LoadLevel(levelToLoad);
        loadingAnimation.onPositiveTransitionDone -= BeginLoadingLevelProcess;
    }

    /// <summary>
    /// Unity calls this after each scene load. The scene named "TestLevelsScene" is excluded, so
    /// loading it neither continues the transition nor raises the middle event.
    /// </summary>
    void OnLevelWasLoaded(int iLevel)
    {
        if (Application.loadedLevelName != "TestLevelsScene")
        {
            if (continueTransition)
            {
                ContinueLevelTransition();
            }
            else
            {
                TriggerMiddleTransitionReachedEvent();
            }
        }
    }

    /// <summary>
    /// Public so that a listener to the middle event can resume a non-automatic scene transition.
    /// </summary>
    public void ContinueLevelTransition()
    {
        if (loadInterface)
        {
            loadInterface = false;
            BeginLoadingInterfaceProcess();
        }
        else
        {
            // Begin Transition
            loadingAnimation.ContinueInterfaceTransition();

            loadingAnimation.onNegativeTransitionDone += LoadingLevelComplete;
        }
    }

    void LoadingLevelComplete()
    {
        // Dereference the function
        loadingAnimation.onNegativeTransitionDone -= LoadingLevelComplete;

        // Clean up unused memory
        Resources.UnloadUnusedAssets();

        TriggerInterfaceWasLoadedEvent(interfaceToLoad);
    }
}
#endregion

#region CloudSave

/// <summary>
/// A plain class rather than a component. It only relays the cloud-loading result to subscribers,
/// and the null check avoids invoking an event that has no subscribers.
/// </summary>
public class CloudSaveManager : ICloudSave<SavedProperties>
{

    public event CloudLoadingDone onCloudLoadingDone;

    public void TriggerCloudLoadingDoneEvent(LoadMessages errorMessage)
    {
        if (onCloudLoadingDone != null)
        {
            onCloudLoadingDone(errorMessage);
        }
    }
}
#endregion
