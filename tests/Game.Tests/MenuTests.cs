/*
 * Drives the main menu through a simulated host and checks what the player would see. The
 * constructor resets static flags for each test, and StartMenu seeds PlayerPrefs, boots the
 * GameManager, registers prefabs with buttons at known x positions, builds the menu stage and runs
 * 60 frames. Tests then send key presses, button-up events or mouse states and advance time with
 * Host.Step. They judge the result by GameObject.Find, by animator triggers and by where the
 * cursor hand stands. The daily-bonus tests work on the "sysString" and "consecutiveDays"
 * PlayerPrefs, which ReplayBonusManager reads and rewrites.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 8, 14 and 21: title screen, exit and first guide popups, navigation bar and menu stage, daily bonus.
public class MenuTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. consecutiveDays is
    /// a private static of ReplayBonusManager and outlives a single test. Resetting it by
    /// reflection keeps one test's day count from leaking into the next.
    /// </summary>
    public MenuTests()
    {
        GameManager.firstRun = false;
        GameStatus.introIsPlaying = true;
        typeof(ReplayBonusManager).GetField("consecutiveDays", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
    }

    /// <summary>
    /// This holds the result of BuildStage from the latest StartMenu. It keeps references to
    /// objects that MenuController later deactivates, because GameObject.Find can no longer return
    /// those.
    /// </summary>
    static Dictionary<string, GameObject> stage;

    // The boot, then the MainMenu scene as it loads: its MenuController loads the title screen (or what GameManager asks for).
    // firstGuideSeen and bonusSeenToday keep the first guide and the daily bonus out of tests about other things.
    static GameManager StartMenu(bool firstGuideSeen = true, bool bonusSeenToday = true, MenuInterfaces ask = MenuInterfaces.TitleScreen)
    {
        // A value of 1 marks the guide as seen. The first-guide test leaves this unset and expects
        // the key to read 1 once the guide has opened.
        if (firstGuideSeen)
            PlayerPrefs.SetInt("FirstGuide", 1);
        // Saving the current time as the last bonus time means no reward is due, so no reward
        // popup opens.
        if (bonusSeenToday)
            ReplayBonusManager.SaveTime();
        GameManager game = Boot();
        // This has to be set before the frames run so the menu picks it up on load. The Settings
        // test expects it to read Null afterwards, which shows it was consumed.
        game.SetInterfaceToLoad(ask);
        AddPrefabs(game);
        stage = BuildStage();
        // Sixty frames let the scene start and its first interface finish appearing before a test
        // acts.
        Host.Step(60);
        return game;
    }

    // What the MainMenu scene holds: the menu stage, with the menu truck's bodies and the logo. It returns the objects
    // MenuController turns on and off, by name (the inactive ones cannot be found).
    static Dictionary<string, GameObject> BuildStage()
    {
        // This local shadows the static field of the same name and reaches it only through
        // StartMenu's assignment.
        Dictionary<string, GameObject> stage = new Dictionary<string, GameObject>();
        BuildMenuStage(body =>
        {
            // The loop makes four bodies, Body_Transformation00 to Body_Transformation03. For
            // example, i = 2 gives "Body_Transformation02".
            for (int i = 0; i < 4; i++)
                Child(body, "Body_Transformation0" + i).AddComponent<Animator>();
            body.AddComponent<MenuCarTransformManager>();
            // RoundPlatform must already exist from BuildMenuStage, because GameObject.Find
            // returns null for a missing object and GetComponent would then throw.
            GameObject.Find("RoundPlatform").GetComponent<Animator>().Play("Idle");
            new GameObject("Logo_Trucksform_2").AddComponent<Animator>();
            // These lookups run inside the callback, while the objects are all still active and
            // GameObject.Find can see them.
            foreach (string name in new[] { "Projector", "LevelSelect_CylinderNo1", "LevelSelect_CylinderNo2", "PopUpToRotate", "Truck_Holder" })
                stage[name] = GameObject.Find(name);
        });
        return stage;
    }

    // The button at path under prefab, with its collider on layer Buttons, its holder (the button's parent) at x.
    static void ButtonAt(GameObject prefab, string path, float x)
    {
        GameObject button = Child(prefab, path);
        // The holder moves and the button stays at local zero, so both sit at world x. That is
        // where the tests expect the hand to land.
        button.transform.parent.position = new Vector3(x, 0f, 0f);
        // The collider and the Buttons layer give the mouse-click test something at the button's
        // screen point.
        button.AddComponent<BoxCollider>();
        button.layer = LayerMask.NameToLayer("Buttons");
    }

    // The remote's hand, the title screen (Play at x -2, Settings at x 2), its popups (No at x -1, Yes at x 1), the navigation bar and the reward popup.
    static void AddPrefabs(GameManager game)
    {
        // Hand() reads the hand made from this prefab through GameManager.joyHand.
        game.joyHandPre = Host.NewPrefab("Test/JoyHand");

        // The prefab paths are Resources paths, and RewardDaysRunFromNotPlayedToTheLastDaysCoins
        // loads "Popups/Reward_PopUp" by this same path.
        GameObject title = Host.NewPrefab("MenuInterfaces/TitleScreen");
        ButtonAt(title, "Buttons/PlayButtonHolder/PlayButton_TitleScreen", -2f);
        ButtonAt(title, "Buttons/SettingsButtonHolder/SettingsButton_TitleScreen", 2f);
        title.AddComponent<Animator>();
        title.AddComponent<TitleScreenController>();

        GameObject exit = Host.NewPrefab("Popups/ExitConfirmation_Popup");
        ButtonAt(exit, "NoButtonHolder/NoButton_ConfirmationPopup", -1f);
        ButtonAt(exit, "YesButtonHolder/YesButton_ConfirmationPopup", 1f);
        exit.AddComponent<ExitConfirmationPopup>();

        GameObject guide = Host.NewPrefab("Popups/FirstGuide_Popup");
        // The close button gets no collider, so it can only be used through Click, which sends an
        // event, or through Return.
        Child(guide, "AlignCenter/CloseButtonHolder/CloseButton_StoryPopup");
        guide.AddComponent<GuidePop>();

        AddNavigationBarPrefab();

        GameObject reward = Host.NewPrefab("Popups/Reward_PopUp");
        // Day0, Day1 and Day2 are wired to yesterday, today and tomorrow, which the reward tests
        // read back.
        TextMesh[] days = new TextMesh[3];
        for (int i = 0; i < 3; i++)
            days[i] = AddText(reward, "Day" + i);
        RewardPopUp popup = reward.AddComponent<RewardPopUp>();
        popup.yesterday = days[0];
        popup.today = days[1];
        popup.tomorrow = days[2];
    }

    /// <summary>
    /// This sends a button-up event for the named descendant to the singleton GameManager's input
    /// manager, the event that activates buttons in these tests. The one frame gives its handlers
    /// time to run.
    /// </summary>
    static void Click(GameObject root, string button)
    {
        Singleton<GameManager>.Instance.GetInputManager().TriggerButtonUpEvent(Find(root, button));
        Host.Step(1);
    }

    /// <summary>
    /// It passes true so inactive descendants are searched too, unlike GameObject.Find. It returns
    /// the first match in hierarchy order. When nothing matches it throws with both names, so a
    /// failing test shows which button was missing.
    /// </summary>
    static GameObject Find(GameObject root, string name)
    {
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            if (t.name == name)
                return t.gameObject;
        throw new InvalidOperationException(name + " not under " + root.name);
    }

    static string Text(GameObject root, string name)
    {
        return Find(root, name).GetComponent<TextMesh>().text;
    }

    /// <summary>
    /// The hand's world position, which the tests compare with a button holder's x.
    /// </summary>
    static Vector3 Hand()
    {
        return Singleton<GameManager>.Instance.joyHand.transform.position;
    }

    static Animator AnimatorOf(string name)
    {
        return GameObject.Find(name).GetComponent<Animator>();
    }

    [Fact]
    public void TitleScreenKeysMoveTheCursorAndReturnOnSettingsOpensSettings()
    {
        // Play is selected first, which is why the hand starts at x -2.
        GameManager game = StartMenu();
        Assert.Equal(PanelType.TitleScreen, GameManager.curPanel);
        Assert.Equal("TS_Music", ((SoundManager)game.GetSoundManager()).loopAudioSource.clip.name);
        Assert.Equal(new Vector3(-2f, 0f, 0f), Hand());

        // Right moves the cursor from Play at -2 to Settings at 2, and Return then opens Settings.
        Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(2f, 0f, 0f), Hand());
        Press(KeyCode.Return);
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartSettings"));
        Assert.True(AnimatorOf("Logo_Trucksform_2").WasTriggered("ReverseLogo"));
        // The swap takes more than 15 frames and finishes within 31. After 15 frames the title is
        // still there, and after 16 more Settings has replaced it.
        Host.Step(15);
        Assert.NotNull(GameObject.Find("TitleScreen"));
        Assert.Null(GameObject.Find("Settings"));
        Host.Step(16);

        Assert.Null(GameObject.Find("TitleScreen"));
        Assert.NotNull(GameObject.Find("Settings"));
        Assert.Equal(MenuInterfaces.Settings, MenuController.Instance.GetCurrentInterface());
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void MouseClickOnTheSettingsButtonOpensSettings()
    {
        GameManager game = StartMenu();
        // The GUI camera, ten units in front of the interfaces, given to the input as the intro's IntroDone gives it.
        CameraManagerGlobal.guiCamera.transform.position = new Vector3(0f, 0f, -10f);
        game.GetInputManager().SetCamera(CameraManagerGlobal.guiCamera);
        // The button's world position is converted to a screen point so a mouse position can hit
        // its collider.
        Vector3 settings = CameraManagerGlobal.guiCamera.WorldToScreenPoint(Find(GameObject.Find("TitleScreen"), "SettingsButton_TitleScreen").transform.position);

        // The mouse is held for one frame and released on the next, making a full click.
        Host.SetMouse(settings, true);
        Host.Step(1);
        Host.SetMouse(settings, false);
        Host.Step(1);
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartSettings"));
        Host.Step(31);
        Assert.NotNull(GameObject.Find("Settings"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TitleScreenCursorStaysWithinItsTwoButtons()
    {
        StartMenu();
        // Left at index 0 keeps the index at 0 and the hand at -2.
        Press(KeyCode.LeftArrow);
        Assert.Equal(0, GameManager.buttonIndex);
        Assert.Equal(new Vector3(-2f, 0f, 0f), Hand());
        // After Down and then Right the index is 1, and Up brings it back to 0.
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        Assert.Equal(1, GameManager.buttonIndex);
        Assert.Equal(new Vector3(2f, 0f, 0f), Hand());
        Press(KeyCode.UpArrow);
        Assert.Equal(0, GameManager.buttonIndex);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PlayByReturnOrByClickOpensUpgrades1(bool byClick)
    {
        StartMenu();
        GameObject title = GameObject.Find("TitleScreen");
        if (byClick)
            Click(title, AllButtons.PlayButton_TitleScreen.ToString());
        else
            Press(KeyCode.Return);
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartUpgrades1"));
        Assert.True(AnimatorOf("RoundPlatform").WasTriggered("StartCar"));
        Host.Step(31);

        Assert.Null(GameObject.Find("TitleScreen"));
        Assert.NotNull(GameObject.Find("Upgrades1"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void EscapeOpensTheExitPopupWhoseNoGivesTheCursorBackAndYesQuits()
    {
        StartMenu();
        GameObject title = GameObject.Find("TitleScreen");
        Press(KeyCode.Escape);
        Host.Step(1);
        GameObject popup = GameObject.Find("ExitConfirmation_Popup");
        Assert.NotNull(popup);
        Assert.Equal(PanelType.ExitGamePop, GameManager.curPanel);
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartIntroReverse"));
        // While the exit popup is up, a click on the title's Play button must not start the
        // Upgrades1 transition.
        Click(title, AllButtons.PlayButton_TitleScreen.ToString());
        Assert.False(AnimatorOf("MenuCamera").WasTriggered("StartUpgrades1"));

        // Once the popup has settled, the hand stands on No at -1, and Right moves it to Yes at 1.
        Host.Step(40);
        Assert.Equal(new Vector3(-1f, 0f, 0f), Hand());
        Press(KeyCode.RightArrow);
        Assert.Equal(new Vector3(1f, 0f, 0f), Hand());
        // Left goes back to No, and Return on No closes the popup. The hand is then re-parented to
        // the title screen on Play at -2, and no quit is requested.
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        Host.Step(40);
        Assert.Null(GameObject.Find("ExitConfirmation_Popup"));
        Assert.Equal(PanelType.TitleScreen, GameManager.curPanel);
        Assert.Same(title.transform, Singleton<GameManager>.Instance.joyHand.transform.parent);
        Assert.Equal(new Vector3(-2f, 0f, 0f), Hand());
        Assert.False(Host.QuitRequested);

        Press(KeyCode.Escape);
        Host.Step(40);
        // This time Right selects Yes, and Return requests the quit.
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.True(Host.QuitRequested);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ExitPopupYesQuitsByTouchBackAndNoCloseItAndGiveTheTitleItsClicksBack()
    {
        StartMenu();
        GameObject title = GameObject.Find("TitleScreen");
        Press(KeyCode.Escape);
        Host.Step(40);
        // A Yes click, which sends an event, also requests the quit.
        Click(GameObject.Find("ExitConfirmation_Popup"), AllButtons.YesButton_ConfirmationPopup.ToString());
        Assert.True(Host.QuitRequested);

        // The popup is still open after Yes, and one Escape closes it within a frame and gives the
        // TitleScreen panel back.
        Press(KeyCode.Escape);
        Host.Step(1);
        Assert.Null(GameObject.Find("ExitConfirmation_Popup"));
        Assert.Equal(PanelType.TitleScreen, GameManager.curPanel);
        Press(KeyCode.Escape);
        Host.Step(40);
        // No, clicked the same way, also closes the popup. The title's Settings click afterwards
        // proves the title takes clicks again.
        Click(GameObject.Find("ExitConfirmation_Popup"), AllButtons.NoButton_ConfirmationPopup.ToString());
        Host.Step(1);
        Assert.Null(GameObject.Find("ExitConfirmation_Popup"));
        Assert.Equal(PanelType.TitleScreen, GameManager.curPanel);

        Click(title, AllButtons.SettingsButton_TitleScreen.ToString());
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartSettings"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void FirstGuideOpensOnceBlocksExitAndClosingGivesTheCursorBack()
    {
        StartMenu(firstGuideSeen: false);
        // An Escape in the first frame, before the guide is up, must not open the exit popup.
        Press(KeyCode.Escape);
        Host.Step(1);
        Assert.Null(GameObject.Find("ExitConfirmation_Popup"));
        // After 90 frames the guide is open, its PlayerPrefs flag is saved, and canExit and
        // canParse are both false.
        Host.Step(90);

        GameObject guide = GameObject.Find("FirstGuide_Popup");
        Assert.NotNull(guide);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGuide"));
        Assert.Equal(PanelType.FirstGuidePop, GameManager.curPanel);
        Assert.False(GameManager.canExit);
        Assert.False(GameManager.canParse);
        Host.Step(50);
        // Return closes the guide. The panel goes back to the title, exiting is allowed again, and
        // the hand returns to Play at -2.
        Press(KeyCode.Return);
        Host.Step(40);

        Assert.Null(GameObject.Find("FirstGuide_Popup"));
        Assert.Equal(PanelType.TitleScreen, GameManager.curPanel);
        Assert.True(GameManager.canExit);
        Assert.Equal(new Vector3(-2f, 0f, 0f), Hand());
        // The guide must not reopen in the next 150 frames, and Escape now opens the exit popup.
        Host.Step(150);
        Assert.Null(GameObject.Find("FirstGuide_Popup"));
        Press(KeyCode.Escape);
        Host.Step(1);
        Assert.NotNull(GameObject.Find("ExitConfirmation_Popup"));
    }

    [Fact]
    public void ClosingTheFirstGuideByTouchLetsEscapeOpenTheExitPopup()
    {
        StartMenu(firstGuideSeen: false);
        Host.Step(140);
        Click(GameObject.Find("FirstGuide_Popup"), AllButtons.CloseButton_StoryPopup.ToString());
        Host.Step(40);

        // Closing the guide by a click, instead of by Return, must also set canParse back to true.
        Assert.True(GameManager.canParse);
        Press(KeyCode.Escape);
        Host.Step(1);
        Assert.NotNull(GameObject.Find("ExitConfirmation_Popup"));
    }

    [Fact]
    public void MenuLoadsTheAskedInterfaceWithTheNavigationBarAndDropsTheBarOnReturn()
    {
        GameManager game = StartMenu(ask: MenuInterfaces.Settings);
        // Coins are added after the bar has been built. The bar keeps showing "0" until
        // ChangeInterfaceName refreshes it, and then it shows 120.
        game.GetGameStatus().AddTotalCoins(120);
        GameObject settings = GameObject.Find("Settings");
        GameObject bar = MenuController.Instance.navigationBar;
        Assert.NotNull(settings);
        Assert.Null(GameObject.Find("TitleScreen"));
        Assert.Equal(MenuInterfaces.Null, game.GetInterfaceToLoad());
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartSettings"));
        Assert.NotNull(bar);
        Assert.Equal("Truck", Text(bar, "TruckNameText"));
        Assert.Equal("0", Text(bar, "CoinsText"));
        NavigationBarScript barScript = bar.GetComponent<NavigationBarScript>();
        barScript.ChangeInterfaceName(TextIds.nameSettings_id, false);
        Assert.Equal(new[] { "Settings", "120", "Truck" }, new[] { Text(bar, "PathText"), Text(bar, "CoinsText"), Text(bar, "TruckNameText") });
        // With true as the second argument the truck-name text changes. It shows an ad line for
        // the shop and is empty for Settings.
        barScript.ChangeInterfaceName(TextIds.shop_id, true);
        Assert.Equal(new[] { "Shop", "Any purchase removes the ads" }, new[] { Text(bar, "PathText"), Text(bar, "TruckNameText") });
        barScript.ChangeInterfaceName(TextIds.nameSettings_id, true);
        Assert.Equal("", Text(bar, "TruckNameText"));

        // Leaving Settings for the title plays the bar's ReverseAnimation. After 32 frames the bar
        // and Settings are destroyed, and Unity's equality then compares them as null.
        MenuController.Instance.LoadMenu(MenuInterfaces.TitleScreen, settings, 1f);
        Host.Step(1);
        Assert.True(bar.GetComponent<Animator>().WasTriggered("ReverseAnimation"));
        Host.Step(31);
        Assert.True(bar == null);
        Assert.True(settings == null);
        Assert.NotNull(GameObject.Find("TitleScreen"));
        Assert.Equal(MenuInterfaces.TitleScreen, MenuController.Instance.GetCurrentInterface());

        // Loading Shop from the title brings back the navigation bar and creates the upgrades menu
        // within two frames.
        MenuController.Instance.LoadMenu(MenuInterfaces.Shop, GameObject.Find("TitleScreen"), 0f);
        Host.Step(2);
        Assert.NotNull(MenuController.Instance.navigationBar);
        Assert.NotNull(MenuController.Instance.upgradesMenu);
        Assert.True(AnimatorOf("MenuCamera").WasTriggered("StartShop"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void PlatformTransitionsShowTheProjectorCylindersAndCar()
    {
        StartMenu();
        GameObject platform = GameObject.Find("RoundPlatform");
        // AnimationEvents is added so the platform's animation states turn the stage objects on
        // and off.
        platform.AddComponent<AnimationEvents>();
        Animator animator = platform.GetComponent<Animator>();
        Host.Step(2);

        // Each cross-fade is checked after two frames through the stage dictionary, because
        // objects switched off can no longer be found by name.
        animator.CrossFade("Platform_Projector", 0.2f);
        Host.Step(2);
        Assert.True(stage["Projector"].activeSelf);
        Assert.False(stage["Truck_Holder"].activeSelf);
        Host.Step(10);
        animator.CrossFade("Platform_Cylinder1", 0.2f);
        Host.Step(2);
        Assert.True(stage["LevelSelect_CylinderNo1"].activeSelf);
        Host.Step(10);
        // A reverse state is played and another state is cross-faded in the same frame. Both sets
        // of effects must show: cylinder 1 goes off while cylinder 2 comes on, and later the
        // projector goes off while the truck comes on.
        animator.Play("Platform_CylinderNo1Reverse");
        animator.CrossFade("Platform_CylinderNo2", 0.2f);
        Host.Step(2);
        Assert.False(stage["LevelSelect_CylinderNo1"].activeSelf);
        Assert.True(stage["LevelSelect_CylinderNo2"].activeSelf);
        animator.Play("Platform_ProjectorReverse");
        animator.CrossFade("Platform_Truck", 0.2f);
        Host.Step(2);
        Assert.True(stage["Truck_Holder"].activeSelf);
        Assert.False(stage["Projector"].activeSelf);
    }

    [Fact]
    public void DueBonusShowsTheRewardPopupThatPaysTheDaysCoins()
    {
        // The last bonus was 25 hours ago and the count is 1, so a reward is due. Day 1 gives 100,
        // 150 and 200 COINS for yesterday, today and tomorrow, pays today's 150 into the saved
        // coins and raises the count to 2.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-25).ToBinary().ToString());
        PlayerPrefs.SetInt("consecutiveDays", 1);
        GameManager game = StartMenu(bonusSeenToday: false);

        RewardPopUp popup = UnityEngine.Object.FindObjectOfType<RewardPopUp>();
        Assert.NotNull(popup);
        Assert.Equal("100 COINS", popup.yesterday.text);
        Assert.Equal("150 COINS", popup.today.text);
        Assert.Equal("200 COINS", popup.tomorrow.text);
        Assert.Equal(150, game.GetGameStatus().GetTotalCoins());
        Assert.Equal(150, new SaveManager().Load().coinsGlobal);
        Assert.Equal(2, PlayerPrefs.GetInt("consecutiveDays"));
        // The popup closes by itself within 300 frames.
        Host.Step(300);
        Assert.True(popup == null);
    }

    [Fact]
    public void RewardDaysRunFromNotPlayedToTheLastDaysCoins()
    {
        StartMenu();
        RewardPopUp popup = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Popups/Reward_PopUp"))).GetComponent<RewardPopUp>();

        // These cases show that each day is worth 50 coins more than the one before, up to 300.
        // Day n shows 50·n, or NOT PLAYED when n is 0, then 50·(n+1) and 50·(n+2), each capped at
        // 300. So 5 gives 250, 300, 300 and 9 gives 300 three times.
        popup.SetRewards(0);
        Assert.Equal(new[] { "NOT PLAYED", "50 COINS", "100 COINS" }, new[] { popup.yesterday.text, popup.today.text, popup.tomorrow.text });
        popup.SetRewards(5);
        Assert.Equal(new[] { "250 COINS", "300 COINS", "300 COINS" }, new[] { popup.yesterday.text, popup.today.text, popup.tomorrow.text });
        popup.SetRewards(9);
        Assert.Equal(new[] { "300 COINS", "300 COINS", "300 COINS" }, new[] { popup.yesterday.text, popup.today.text, popup.tomorrow.text });
        // Each call pays today's value once, so the three calls add 50, 300 and 300, which is 650.
        Assert.Equal(50 + 300 + 300, new SaveManager().Load().coinsGlobal);
    }

    [Fact]
    public void BonusWaitIsTheRestOfTheDayThenDaysCountOnOrReset()
    {
        // The test expects "0" here and then expects a stored time under "sysString".
        Assert.Equal("0", ReplayBonusManager.GetTimeDifference());
        Assert.True(PlayerPrefs.HasKey("sysString"));

        // A time 2 h 30 min ago leaves 21:30:00 until the next bonus. The pattern also accepts
        // 21:29:5x, because a few seconds may pass while the test runs.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-2).AddMinutes(-30).ToBinary().ToString());
        Assert.Matches("^21:(29:5[0-9]|30:00)$", ReplayBonusManager.GetTimeDifference());

        // After 30 hours with a count of 3, the call returns "4" and saves 4. The next call
        // returns a countdown again, so the first call must have stored a new time as well.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddHours(-30).ToBinary().ToString());
        PlayerPrefs.SetInt("consecutiveDays", 3);
        Assert.Equal("4", ReplayBonusManager.GetTimeDifference());
        Assert.Equal(4, PlayerPrefs.GetInt("consecutiveDays"));
        Assert.Contains(":", ReplayBonusManager.GetTimeDifference());

        // After two days away the count goes back to 0.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-2).ToBinary().ToString());
        Assert.Equal("0", ReplayBonusManager.GetTimeDifference());
        Assert.Equal(0, PlayerPrefs.GetInt("consecutiveDays"));
    }
}
