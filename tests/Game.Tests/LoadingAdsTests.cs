/*
 * These tests cover the loading transition, popup parents, ad order and reward videos, the boot's
 * publisher video and logo, and the intro. The constructor swaps Console.Out for a StringWriter so
 * tests can match what the game prints, such as the ad lines and "Logo shown". Dispose puts back
 * the console, AdsSettings.configFile and the temp files made by TempFile. Transition tests follow
 * one order: GoIn steps until the logo reaches LoadingLogoReverse, when the scene or interface is
 * swapped. GoOut plays both animators back to Idle, after which onInterfaceWasLoaded fires and the
 * loading object is gone. Ad order is read by reflection from the manager's private arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 6, 20 and 22: the loading transition, the ads and the publisher video, the logo and the intro.
public class LoadingAdsTests : GameTest, IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// configFile is static and the ad tests overwrite it, so its value at construction is kept for
    /// Dispose.
    /// </summary>
    readonly string adsConfigFile = AdsSettings.configFile;
    readonly List<string> tempFiles = new List<string>();

    public LoadingAdsTests()
    {
        // xUnit builds a new instance for each test, so every test starts with an empty log.
        Console.SetOut(log);
    }

    void IDisposable.Dispose()
    {
        // The explicit interface method cannot call itself by simple name. This calls the
        // inherited cleanup first, then restores what this class changed.
        Dispose();
        Console.SetOut(console);
        AdsSettings.configFile = adsConfigFile;
        foreach (string file in tempFiles)
            File.Delete(file);
    }

    #region Loading (job 6)

    [Fact]
    public void LoadNewSceneGoesInLoadsTheSceneAndComesOut()
    {
        GameManager game = Boot();
        AddLoadingPrefabWithTips();
        List<string> loaded = new List<string>();
        game.GetAssetLoader().onInterfaceWasLoaded += name => loaded.Add(name);

        // true asks for the automatic transition. The scene loads only when the logo reaches
        // LoadingLogoReverse, so it is still unloaded after 40 frames.
        game.GetAssetLoader().LoadNewScene(SceneNames.MainMenu.ToString(), true, LoadingDirection.Default);
        Host.Step(40);
        Animator screen = GameObject.Find("LoadingPrefab(Clone)").GetComponent<Animator>();
        Animator logo = GameObject.Find("Logo").GetComponent<Animator>();
        Assert.True(screen.WasTriggered("StartAnimation"));
        Assert.True(logo.WasTriggered("StartAnimation"));
        Assert.Equal("", Application.loadedLevelName);

        logo.Play("LoadingLogoReverse");
        Host.Step(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The load event waits for the transition to go out, not for the scene to arrive.
        Assert.Empty(loaded);

        GoOut();
        Assert.Equal(new[] { "MainMenu" }, loaded);
        Assert.Null(GameObject.Find("LoadingPrefab(Clone)"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void InterfacesAreSwappedBehindTheTransitionOrWaitForTheMiddle()
    {
        GameManager game = Boot();
        AddLoadingPrefabWithTips();
        Host.NewPrefab("Interfaces/GameOver");
        AssetsLoaderManager loader = (AssetsLoaderManager)game.GetAssetLoader();
        List<string> events = new List<string>();
        loader.onInterfaceWasLoaded += name => events.Add("loaded " + name);
        loader.onMiddleTransitionReached += () => events.Add("middle");

        // In the same scene: the old interface goes, the new one comes, then the transition goes out.
        GameObject old = new GameObject("Settings");
        loader.LoadNewInterface(GUIInterfaceNames.GameOver, old, true, LoadingDirection.Default);
        GoIn();
        // A destroyed Unity object compares as false, so this shows the old interface was removed
        // while the transition covered the screen.
        Assert.False(old);
        Assert.NotNull(GameObject.Find("GameOver"));
        GoOut();
        Assert.Equal(new[] { "loaded GameOver" }, events);

        // In a new scene, as LevelController asks for the game over screen.
        events.Clear();
        ((ILoader)loader).LoadInterfaceInNewScene(SceneNames.EmptyScene, GUIInterfaceNames.GameOver);
        GoIn();
        Assert.Equal("EmptyScene", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GameOver"));
        GoOut();
        Assert.Equal(new[] { "loaded GameOver" }, events);

        // Without the automatic transition: the middle is reported once the scene is in, and the caller goes on.
        events.Clear();
        // With false, the loader stops at the middle and reports it. Nothing goes out and no load
        // event fires until ContinueLevelTransition is called.
        loader.LoadNewScene(SceneNames.Credits.ToString(), false, LoadingDirection.Default);
        GoIn();
        Assert.Equal("Credits", Application.loadedLevelName);
        Assert.Equal(new[] { "middle" }, events);
        loader.ContinueLevelTransition();
        GoOut();
        Assert.Equal(new[] { "middle", "loaded Credits" }, events);
        Assert.Null(GameObject.Find("LoadingPrefab(Clone)"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void APopupGetsItsParentAndClosingItNamesTheParent()
    {
        GameManager game = Boot();
        AddPopup<GenericPopup>("Test_Popup");
        GameObject parent = new GameObject("Shop");
        GameObject closed = null;
        // The close event hands back the object given as parent when the popup was loaded.
        game.GetAssetLoader().onPopupWasClosed += p => closed = p;

        game.GetAssetLoader().LoadPopup("Test_Popup", parent);
        Host.Step(2);
        GameObject popup = GameObject.Find("Test_Popup");
        popup.GetComponent<GenericPopup>().ClosePopup();
        Host.Step(1);

        Assert.Same(parent, closed);
        Assert.False(popup);
    }

    #endregion

    #region Ads (job 20)

    /// <summary>
    /// The file's first line sets the interstitial order and its second the video order, as Order
    /// prints them: "first | second".
    /// </summary>
    [Fact]
    public void AdOrderComesFromTheConfigFileAndNoAdIsShownOffline()
    {
        AdsSettings.configFile = "file://" + TempFile("APPLOVIN,CHARTBOOST,ADCOLONY\nADCOLONY,APPLOVIN,CHARTBOOST\n");
        GameManager game = Boot();
        AdvertisementManager ads = game.AdvertisementManagerAds;
        Assert.Equal("APPLOVIN,CHARTBOOST,ADCOLONY | ADCOLONY,APPLOVIN,CHARTBOOST", Order(ads));

        // The boot's full screen ad: none is ready, so the boot goes on.
        Assert.Matches("SHOW FULL SCREEN AD\\s+ShowIntestitial\\s+NU AM RECLAMA", log.ToString());

        // Offline no network has a video ready, so the callback is never called and reward stays
        // null.
        bool? reward = null;
        Assert.False(ads.AreRewardVideoAvailable());
        ads.ShowRewardVideo(result => reward = result);
        Host.Step(30);
        Assert.Null(reward);
        Assert.Null(Host.LastException);
    }

    /// <summary>
    /// Names match only in upper case. The lowercase line "applovin,chartboost,adcolony" matches
    /// nothing, so every place keeps its default, CHARTBOOST,ADCOLONY,APPLOVIN. In "APPLOVIN,none",
    /// the second place keeps ADCOLONY and the absent third keeps APPLOVIN.
    /// </summary>
    [Fact]
    public void AdOrderFileRules()
    {
        // Names are matched upper case inside each entry; other characters (quotes, spaces, CR) are dropped.
        Assert.Equal("ADCOLONY,CHARTBOOST,APPLOVIN | APPLOVIN,ADCOLONY,CHARTBOOST",
            Order(StartAds("file://" + TempFile(" \"ADCOLONY\" , chartboost_CHARTBOOST ,APPLOVIN\r\nAPPLOVIN,ADCOLONY,CHARTBOOST\r\n"))));
        // An entry naming no network keeps that place as it was.
        Assert.Equal("CHARTBOOST,ADCOLONY,APPLOVIN | APPLOVIN,ADCOLONY,APPLOVIN",
            Order(StartAds("file://" + TempFile("applovin,chartboost,adcolony\nAPPLOVIN,none"))));
        // A missing file, or one without the second line, keeps the default order.
        string defaults = "CHARTBOOST,ADCOLONY,APPLOVIN | CHARTBOOST,ADCOLONY,APPLOVIN";
        Assert.Equal(defaults, Order(StartAds("file://" + Path.Combine(Path.GetTempPath(), "no_such_ads_config.txt"))));
        // A single line without a second line is not applied even in part: both orders stay at
        // their defaults.
        Assert.Equal(defaults, Order(StartAds("file://" + TempFile("APPLOVIN,ADCOLONY,CHARTBOOST"))));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void AnAppLovinRewardReachesTheRewardVideosCaller()
    {
        GameManager game = Boot();
        bool? reward = null;
        game.AdvertisementManagerAds.ShowRewardVideo(result => reward = result);

        // The SDK's answer, sent by name to the listener object once its video earned the reward.
        game.gameObject.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|30|coins");
        // No frame is stepped, so the reward reaches the ShowRewardVideo callback within the
        // SendMessage call.
        Assert.Equal(true, reward);
        Assert.Null(Host.LastException);
    }

    #endregion

    #region Publisher video, logo and intro (jobs 20, 22)

    // The boot with showLogo ticked and the logo prefab set (its animation ends with LogoClosed's event), past its first frame.
    static GameManager BootWithLogo(bool showVideo)
    {
        // The prefab is registered before the boot, and the flags and logo are set before the
        // first step, so the boot's first frame reads them.
        GameObject logoPrefab = Host.NewPrefab("DeveloperLogo");
        logoPrefab.AddComponent<LogoClosed>();
        GameManager game = Boot(0);
        game.showLogo = true;
        game.showVideo = showVideo;
        game.logo = logoPrefab;
        Host.Step(1);
        return game;
    }

    [Fact]
    public void TheBootShowsTheLogoAndHandsOverOnceItCloses()
    {
        GameManager game = BootWithLogo(false);
        int handedOver = 0;
        game.GetAssetLoader().onInterfaceWasLoaded += name => handedOver++;
        Host.Step(90);
        Assert.Contains("Logo shown", log.ToString());
        GameObject logo = GameObject.Find("DeveloperLogo(Clone)");
        Assert.NotNull(logo);
        // The logo is on screen, but nothing is handed over until its closing event arrives.
        Assert.Equal(0, handedOver);

        logo.SendMessage("TriggerLogoClosed");
        Host.Step(90);
        // Once the logo closes, the LogoManager component is removed and the boot hands over
        // exactly once.
        Assert.Null(game.GetLogoManager());
        Assert.Null(game.GetComponent<LogoManager>());
        Assert.Equal(1, handedOver);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ThePublisherVideoPlaysBeforeTheLogo()
    {
        // triggered is a private static, so its value would carry over from another test.
        // Resetting it lets this run report the video's end.
        typeof(VideoManager).GetField("triggered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameManager game = BootWithLogo(true);
        string shown = log.ToString();
        int video = shown.IndexOf("Handheld.PlayFullScreenMovie file://" + Application.streamingAssetsPath + "/NuOxy.mp4");
        // InRange also fails when the video line is missing (index -1). Passing means the video
        // was printed before "Logo shown".
        Assert.InRange(video, 0, shown.IndexOf("Logo shown"));
        Assert.False(game.GetComponent<VideoManager>());
        Assert.NotNull(GameObject.Find("DeveloperLogo(Clone)"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TheBootWaitsForThePublisherVideoAndHandsOverOnce()
    {
        // The video plays on: VideoManager reports an end once a run, and that one is spent here.
        FieldInfo triggered = typeof(VideoManager).GetField("triggered", BindingFlags.NonPublic | BindingFlags.Static);
        triggered.SetValue(null, true);
        GameManager game = BootWithLogo(true);
        int handedOver = 0;
        game.GetAssetLoader().onInterfaceWasLoaded += name => handedOver++;
        Host.Step(90);
        // While the video plays, the boot neither shows the full screen ad nor hands over.
        Assert.DoesNotContain("SHOW FULL SCREEN AD", log.ToString());
        Assert.Equal(0, handedOver);

        // Cleared again so the completion event fired next is counted. After it, the logo shows
        // and its closing hands over once.
        triggered.SetValue(null, false);
        game.GetComponent<VideoManager>().TriggerVideoCompleteEvent();
        Host.Step(1);
        GameObject.Find("DeveloperLogo(Clone)").SendMessage("TriggerLogoClosed");
        Host.Step(90);
        Assert.Equal(1, handedOver);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void SkippingTheIntroLoadsTheGarage()
    {
        GameManager game = Boot();
        AddLoadingPrefabWithTips();
        Behaviour lens = AddLensFlare();
        List<string> loaded = new List<string>();
        game.GetAssetLoader().onInterfaceWasLoaded += name => loaded.Add(name);
        GameObject intro = new GameObject("Intro");
        intro.AddComponent<AudioSource>();
        intro.AddComponent<IntroDone>();
        Host.Step(2);
        // During the intro the lens flare layer is off and the cinematic music plays as a
        // one-shot.
        Assert.False(lens.enabled);
        Assert.Equal("MusicCinematic", ((SoundManager)game.GetSoundManager()).fxAudioSource.lastOneShot.name);

        // Only a button named SkipCinematicButton skips; any other button leaves the intro running
        // with no transition.
        game.GetInputManager().TriggerButtonDownEvent(new GameObject("OtherButton"));
        Host.Step(40);
        Assert.Null(GameObject.Find("LoadingPrefab(Clone)"));
        game.GetInputManager().TriggerButtonDownEvent(new GameObject("SkipCinematicButton"));
        GoIn();
        GoOut();
        Assert.Equal("Garage_Small", Application.loadedLevelName);
        Assert.Equal(new[] { "Garage_Small" }, loaded);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TheIntroEndingLoadsTheGarageOnce()
    {
        Boot();
        AddLoadingPrefabWithTips();
        Behaviour lens = AddLensFlare();
        GameObject intro = new GameObject("Intro");
        intro.AddComponent<AudioSource>();
        intro.AddComponent<IntroDone>();
        Host.Step(2);

        // The cinematic's last animation event, sent twice.
        intro.SendMessage("LoadLevel");
        // The second LoadLevel must not start another load: the lens flare comes back on, the
        // audio source is removed, and only one loading screen exists.
        intro.SendMessage("LoadLevel");
        Host.Step(1);
        Assert.True(lens.enabled);
        Assert.Null(intro.GetComponent<AudioSource>());
        Assert.Single(GameObject.FindObjectsOfType(typeof(LoadingPrefabTextChange)));
        GoIn();
        Assert.Equal("Garage_Small", Application.loadedLevelName);
    }

    [Fact]
    public void SkipControlPutsTheHandOnSkipAndConfirmsInGameOnly()
    {
        Boot();
        AddLoadingPrefabWithTips();
        GameObject cinematic = new GameObject("CinematicInterface");
        GameObject skip = Child(cinematic, "RightSide/SkipCinematic");
        skip.transform.position = new Vector3(3f, -2f, 0f);
        SkipControl control = cinematic.AddComponent<SkipControl>();
        control.JoyHandPre = Host.NewPrefab("JoyHand");
        Host.Step(1);
        Assert.Same(skip.transform, control.joyHand.transform.parent);
        Assert.Equal(skip.transform.position, control.joyHand.transform.position);

        // Return outside the InGame panel is ignored; once curPanel is InGame, the same key skips
        // to the garage.
        Host.PressKey(KeyCode.Return);
        Host.Step(40);
        Assert.Null(GameObject.Find("LoadingPrefab(Clone)"));

        GameManager.curPanel = PanelType.InGame;
        Host.PressKey(KeyCode.Return);
        Host.Step(1);
        GoIn();
        Assert.Equal("Garage_Small", Application.loadedLevelName);
    }

    [Fact]
    public void TheTestLevelsMenuLoadsTheGroundChosen()
    {
        Boot();
        AddLoadingPrefabWithTips();
        new GameObject("TestLevels").AddComponent<LoadLevels>();
        Host.Step(1);

        // The button label with a space loads the scene named with an underscore, GroundVulcan_14.
        Host.PressGUIButton("GroundVulcan 14");
        Host.Step(1);
        GoIn();
        Assert.Equal("GroundVulcan_14", Application.loadedLevelName);
    }

    [Fact]
    public void TheStoryAnimationStartsTheCountInWorldLevelsOnly()
    {
        Boot();
        Host.NewPrefab("Interfaces/TimeCounter").AddComponent<Animator>();
        // The level's controller, kept from starting: only its count is wanted here.
        new GameObject("LevelController").AddComponent<LevelController>().enabled = false;
        GameObject story = new GameObject("Story");
        story.AddComponent<OnStoryLevelDone>();

        // In a scene that is not a world level, the story's end starts no count.
        story.SendMessage("AnimationStoryDone");
        Assert.Null(GameObject.Find("TimeCounter(Clone)"));

        Application.LoadLevel("Pack1_World2_Level3");
        Host.Step(1);
        // LoadLevel removes the previous scene's objects, so the controller and story are made
        // again in the level scene, where the TimeCounter is then instantiated.
        new GameObject("LevelController").AddComponent<LevelController>().enabled = false;
        story = new GameObject("Story");
        story.AddComponent<OnStoryLevelDone>();
        story.SendMessage("AnimationStoryDone");
        Assert.NotNull(GameObject.Find("TimeCounter(Clone)"));
    }

    [Fact]
    public void TheLoadingScreenShowsOneOfTheLoadingTips()
    {
        GameManager game = Boot();
        AddLoadingPrefabWithTips();
        game.GetAssetLoader().LoadNewScene("Pack1_World1_Level1", true, LoadingDirection.Default);
        Host.Step(1);

        string tip = GameObject.Find("LoadingText").GetComponent<TextMesh>().text.Trim();
        List<string> tips = new List<string>();
        // The six tip ids LoadingText1_id to LoadingText6_id. The trimmed shown text must equal
        // one of them.
        for (int i = 1; i <= 6; i++)
            tips.Add(game.GetTextmanager().GetText("LoadingText" + i + "_id"));
        Assert.Contains(tip, tips);
    }

    #endregion

    #region Helpers

    // The transition (GameTest.AddLoadingPrefab) played by GoIn and GoOut, its tip text filled by LoadingPrefabTextChange.
    static void AddLoadingPrefabWithTips()
    {
        // AddLoadingPrefab returns the prefab root. The tip text is a child named LoadingText,
        // which the tips test reads after the transition is instantiated.
        GameObject text = Child(AddLoadingPrefab(false), "LoadingText");
        TextMesh tip = text.AddComponent<TextMesh>();
        tip.characterSize = 0.1f;
        text.AddComponent<BoxCollider>().size = new Vector3(100f, 10f, 1f);
        text.AddComponent<LoadingPrefabTextChange>().instructionsText = tip;
    }

    // The transition comes in: StartAnimation after 1.1 s, then the logo's animation reaches LoadingLogoReverse.
    static void GoIn()
    {
        Host.Step(40);
        GameObject.Find("Logo").GetComponent<Animator>().Play("LoadingLogoReverse");
        Host.Step(1);
    }

    // The transition goes out: the logo back to Idle, then the screen's reverse animation back to Idle.
    static void GoOut()
    {
        GameObject.Find("Logo").GetComponent<Animator>().Play("Idle");
        Host.Step(1);
        Animator screen = GameObject.Find("LoadingPrefab(Clone)").GetComponent<Animator>();
        // The screen's reverse trigger must already have fired before the test forces it to Idle,
        // which ends the transition.
        Assert.True(screen.WasTriggered("ReverseAnimation"));
        screen.Play("Idle");
        Host.Step(2);
    }

    // The GUI camera's lens flare layer, switched by FlareLayerComponent.
    static Behaviour AddLensFlare()
    {
        // The GUI camera comes from the boot and is found by name.
        GameObject camera = GameObject.Find("GUICamera");
        Behaviour lens = camera.AddComponent<LensFlareLayer>();
        camera.AddComponent<FlareLayerComponent>().lensFlare = lens;
        return lens;
    }

    string TempFile(string text)
    {
        // GetTempFileName creates the file; the path is kept so Dispose deletes it.
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        tempFiles.Add(path);
        return path;
    }

    static AdvertisementManager StartAds(string configUrl)
    {
        // Set before the component is added, because the manager reads the file as it starts
        // during the two steps below.
        AdsSettings.configFile = configUrl;
        AdvertisementManager ads = new GameObject("Ads").AddComponent<AdvertisementManager>();
        Host.Step(2);
        return ads;
    }

    // "interstitial order | video order", by the private arrays the manager shows ads in.
    static string Order(AdvertisementManager ads)
    {
        // The manager's private arrays adOrder and videoAdOrder. Renaming either makes GetField
        // return null and these tests fail.
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        AdOrder[] interstitials = (AdOrder[])typeof(AdvertisementManager).GetField("adOrder", flags).GetValue(ads);
        VIdeoAdOrder[] videos = (VIdeoAdOrder[])typeof(AdvertisementManager).GetField("videoAdOrder", flags).GetValue(ads);
        return string.Join(",", Array.ConvertAll(interstitials, o => o.advertiser.ToString())) + " | " +
            string.Join(",", Array.ConvertAll(videos, o => o.advertiser.ToString()));
    }

    #endregion
}

// Stands for the camera's FlareLayer, which FlareLayerComponent switches.
public class LensFlareLayer : MonoBehaviour
{
}
