/*
 * Drives the shop and settings menus end to end: each test registers hand-built prefabs with the
 * host, boots the game, picks the menu interface and builds the menu stage so MenuController loads
 * it, then works the menu by clicking buttons, pressing remote keys and sending purchase answers.
 * Clicks go straight to InputManager's button-up or button-down events for a named object, with no
 * raycast. Results are read from GameManager's static panel and hand state, from objects found by
 * name, from the GameStatus coins, and from a fresh SaveManager load, which shows what was written
 * out. Purchases pay only when a test sends "Success" or completes a Unibill purchase itself.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 11 and 12: the shop (coin packs, billing, rewarded video, share and like) and the settings
// (music, effects, quality, pages, credits), each loaded by the game's MenuController on the menu stage.
public class ShopSettingsTests : GameTest
{
    #region Scene and prefabs

    // Boots the game and builds the garage scene's menu stage, then lets MenuController load the interface.
    static GameManager OpenMenu(MenuInterfaces menu)
    {
        // The prefabs the menu needs (the hand, the navigation bar and the upgrades menu) are
        // registered before the interface is chosen and the stage is built; 200 steps are left for
        // the load.
        GameManager game = Boot();
        game.joyHandPre = Host.NewPrefab("JoyHand");
        AddNavigationBarPrefab();
        AddUpgradesMenuPrefab();
        game.SetInterfaceToLoad(menu);
        BuildMenuStage();
        Host.Step(200);
        return game;
    }

    static void AddSettingsPrefab()
    {
        // Every child path here is one the tests later find or click by name; the SpriteRenderers
        // on QL1 and QL2 become qualityButtons, whose sprites switch between lowTexture and
        // highTexture.
        GameObject settings = Host.NewPrefab("MenuInterfaces/Settings");
        Child(settings, "BG");
        GameObject page1 = Child(settings, "Page01");
        Child(page1, "Music/MusicButton/Open");
        Child(page1, "Fx/FxButton/Open");
        AddText(page1, "Music/MusicText");
        AddText(page1, "Fx/FxText");
        GameObject page2 = Child(settings, "Page02");
        SpriteRenderer low = Child(page2, "QualityLevel/QL1").AddComponent<SpriteRenderer>();
        SpriteRenderer high = Child(page2, "QualityLevel/QL2").AddComponent<SpriteRenderer>();
        Child(page2, "Credits/Credits_Settings");
        Child(settings, "AlignLeft/LeftSide/SettingsPanel/PreviousSlide/PreviousPage_Settings");
        Child(settings, "AlignLeft/LeftSide/SettingsPanel/NextSlide/NextPage_Settings");
        GameObject guide = Child(settings, "Guide");
        // The guide starts inactive; the first-visit test finds it active, so the controller turns
        // it on, and it is gone again once the page changes.
        guide.SetActive(false);

        SettingsController controller = settings.AddComponent<SettingsController>();
        controller.qualityButtons = new[] { low, high };
        controller.lowTexture = new Sprite();
        controller.highTexture = new Sprite();
        controller.Guide = guide;
    }

    static void AddShopPrefab()
    {
        GameObject shop = Host.NewPrefab("MenuInterfaces/Shop");
        shop.AddComponent<Animator>();
        Child(shop, "ShopItems");
        GameObject page0 = Child(shop, "AlignCenter/CenterElements/ToSlide/Page_0");
        // Pack1 to Pack4 on the first page; the remote test moves right to index 2 and buys the
        // pack worth 388 coins.
        for (int i = 1; i <= 4; i++)
            Child(page0, "Pack" + i + "/pack" + i);
        GameObject page1 = Child(shop, "AlignCenter/CenterElements/ToSlide/Page_1");
        foreach (AllButtons button in new[] { AllButtons.WatchVideo, AllButtons.FbShare, AllButtons.FbLike })
            Child(page1, button.ToString());
        // Page_1 starts inactive; GameObject.Find only sees active objects, so Find("Page_0") and
        // Find("Page_1") show which page is up.
        page1.SetActive(false);
        Child(shop, "AlignCenter/ShopPreviousPack");
        Child(shop, "AlignCenter/ShopNextPack");
        GameObject cover0 = Child(shop, "AlignCenter/Cover_0");
        GameObject cover1 = Child(shop, "AlignCenter/Cover_1");
        cover0.AddComponent<SpriteRenderer>();
        cover1.AddComponent<SpriteRenderer>();

        ShopController controller = shop.AddComponent<ShopController>();
        controller.pages = new[] { page0, page1 };
        controller.covers = new[] { cover0, cover1 };
        // The offer texts are TextMeshes under Page_1, so the tests can read their text and
        // colour.
        controller.watchVideoText = AddText(page1, "WatchVideo/Text");
        controller.watchVideoReward = AddText(page1, "WatchVideo/Reward");
        controller.fbShareText = AddText(page1, "FbShare/Text");
        controller.fbShareReward = AddText(page1, "FbShare/Reward");
        controller.fbLikeText = AddText(page1, "FbLike/Text");
        controller.fbLikeReward = AddText(page1, "FbLike/Reward");
        controller.tweetText = AddText(page1, "Tweet/Text");
        controller.tweetReward = AddText(page1, "Tweet/Reward");

        // The info popup the shop opens after a purchase answer; ShowText carries the result and
        // CloseBtn closes it.
        GameObject info = Host.NewPrefab("Popups/Info_PopUp");
        Child(info, "CloseBtn/CloseBtn_Info_PopUp");
        AddText(info, "ShowText");
        info.AddComponent<InfoPopUp>();
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    static void Click(GameManager game, string button)
    {
        ((InputManager)game.GetInputManager()).TriggerButtonUpEvent(Find(button));
        Host.Step(1);
    }

    // What the game logs (Debug.Log writes to standard output) while the action runs.
    static string Log(Action action)
    {
        System.IO.TextWriter output = Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // The old writer is put back in finally, so a failing action does not leave later
            // output captured.
            Console.SetOut(output);
        }
        return log.ToString();
    }

    #endregion

    [Fact]
    public void SettingsToggleSoundsQualityPagesAndSaveOnLeaving()
    {
        // Marking the first visit as done keeps the guide from pinning the hand on the page arrow;
        // the next test shows what happens without it.
        PlayerPrefs.SetInt("FirstSetting", 1);
        AddSettingsPrefab();
        GameManager game = OpenMenu(MenuInterfaces.Settings);
        SoundManager sound = (SoundManager)game.GetSoundManager();
        SavedProperties saved = game.GetGameStatus().savedProperties;
        Assert.Equal(PanelType.Setting1, GameManager.curPanel);

        // Music starts at 1; one click sets it to 0 in both SoundManager and the saved properties
        // and takes the Open marker out of view.
        Click(game, "MusicButton");
        Assert.Equal(0f, sound.GetMusicVolume());
        Assert.Equal(0f, saved.musicVolume);
        Assert.Null(Find("Music/MusicButton/Open"));
        Click(game, "FxButton");
        Assert.Equal(0f, sound.GetFxVolume());
        Assert.Equal(0f, saved.fxVolume);

        // The remote: OK on the music button (the hand starts there), then right and down to the next-page arrow.
        Press(KeyCode.Return);
        Assert.Equal(1f, sound.GetMusicVolume());
        Assert.Equal(1f, saved.musicVolume);
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return, 100);
        Assert.Equal(PanelType.Setting2, GameManager.curPanel);
        Assert.NotNull(Find("Page02"));
        Assert.Null(Find("Page01"));

        SettingsController settings = Find("Settings").GetComponent<SettingsController>();
        // On page two, OK picks quality 0 and shows highTexture on the first button; clicking QL2
        // picks 1 and swaps that button to lowTexture.
        Press(KeyCode.Return);
        Assert.Equal(0, saved.quality);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Same(settings.highTexture, settings.qualityButtons[0].sprite);
        Click(game, "QL2");
        Assert.Equal(1, saved.quality);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Same(settings.lowTexture, settings.qualityButtons[0].sprite);

        // The arrows step the pages (pressed down), both ways round.
        ((InputManager)game.GetInputManager()).TriggerButtonDownEvent(Find("NextPage_Settings"));
        Host.Step(100);
        Assert.Equal(PanelType.Setting1, GameManager.curPanel);
        ((InputManager)game.GetInputManager()).TriggerButtonDownEvent(Find("PreviousPage_Settings"));
        Host.Step(100);
        Assert.Equal(PanelType.Setting2, GameManager.curPanel);

        // Back returns to the title screen; leaving saves the progress.
        Click(game, "BackButton_Menu");
        Host.Step(200);
        Assert.Null(Find("Settings"));
        Assert.NotNull(Find("TitleScreen"));
        // A fresh SaveManager reads what leaving wrote: music back at 1, effects at 0 and quality
        // at 1.
        SavedProperties loaded = new SaveManager().Load();
        Assert.Equal(1f, loaded.musicVolume);
        Assert.Equal(0f, loaded.fxVolume);
        Assert.Equal(1, loaded.quality);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void FirstSettingsVisitGuidesToThePagesAndCreditsComeBackToSettings()
    {
        AddSettingsPrefab();
        AddLoadingPrefab();
        // The host raises LevelLoading for each scene it loads; the handler builds the credits'
        // back button with its CreditsScript, and rebuilds the menu stage when Garage_Small comes
        // back.
        Host.LevelLoading += level =>
        {
            if (level == SceneNames.Credits.ToString())
            {
                GameObject back = Child(null, "Credits/BackButton_Menu");
                back.transform.parent.gameObject.AddComponent<CreditsScript>().backButton = back.transform;
            }
            if (level == SceneNames.Garage_Small.ToString())
                BuildMenuStage();
        };
        GameManager game = OpenMenu(MenuInterfaces.Settings);

        // The guide points at the page arrow and the hand cannot move until the page is changed.
        Assert.NotNull(Find("Guide"));
        // buttonIndex 3 is the page arrow; while the guide shows, DownArrow leaves the hand there.
        Assert.Equal(3, GameManager.buttonIndex);
        Press(KeyCode.DownArrow);
        Assert.Equal(3, GameManager.buttonIndex);
        // Changing page frees the hand, hides the guide and records FirstSetting as 1, so later
        // visits skip the guide.
        Press(KeyCode.Return, 100);
        Assert.Equal(PanelType.Setting2, GameManager.curPanel);
        Assert.True(GameManager.canMove);
        Assert.Null(Find("Guide"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstSetting"));

        Click(game, "Credits_Settings");
        Host.Step(300);
        Assert.Equal(SceneNames.Credits.ToString(), Application.loadedLevelName);
        Assert.Equal(PanelType.Credit, GameManager.curPanel);

        // Escape from the credits loads Garage_Small again, and the settings reopen on their first
        // page.
        Press(KeyCode.Escape, 300);
        Assert.Equal(SceneNames.Garage_Small.ToString(), Application.loadedLevelName);
        Assert.NotNull(Find("Settings"));
        Assert.Equal(PanelType.Setting1, GameManager.curPanel);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void SettingsShowTheSavedVolumesAndTheFirstPressOnMusicTurnsItOn()
    {
        PlayerPrefs.SetInt("FirstSetting", 1);
        SaveManager save = new SaveManager();
        SavedProperties properties = save.Load();
        // Music is saved at 0 before the menu opens, so the music Open marker is hidden and the
        // effects one shown; the first click then sets music to 1.
        properties.musicVolume = 0f;
        save.Save(properties);
        AddSettingsPrefab();
        GameManager game = OpenMenu(MenuInterfaces.Settings);
        Assert.Null(Find("Music/MusicButton/Open"));
        Assert.NotNull(Find("Fx/FxButton/Open"));

        Click(game, "MusicButton");
        Assert.Equal(1f, game.GetGameStatus().savedProperties.musicVolume);
        Assert.NotNull(Find("Music/MusicButton/Open"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ShopStepsPagesAndLeavesPurchasesUnpaidUnlessTheTestPays()
    {
        AddShopPrefab();
        GameManager game = OpenMenu(MenuInterfaces.Shop);
        GameStatus status = game.GetGameStatus();
        // Coins are set straight on savedProperties, and GetTotalCoins reads 100 from them.
        status.savedProperties.coinsGlobal = 100;
        Assert.Equal(PanelType.Shop, GameManager.curPanel);
        Assert.Equal("Watch video", Find("Shop").GetComponent<ShopController>().watchVideoText.text);

        // The arrows step the pages, round both ends; the cover of the page shown is lit.
        Click(game, "ShopNextPack");
        Host.Step(100);
        Assert.Null(Find("Page_0"));
        Assert.NotNull(Find("Page_1"));
        Assert.True(Find("Cover_1").renderer.enabled);
        Assert.False(Find("Cover_0").renderer.enabled);
        Click(game, "ShopNextPack");
        Host.Step(100);
        Assert.NotNull(Find("Page_0"));
        Click(game, "ShopPreviousPack");
        Host.Step(100);
        Assert.NotNull(Find("Page_1"));
        Click(game, "ShopPreviousPack");
        Host.Step(100);
        Assert.NotNull(Find("Page_0"));
        Assert.True(Find("Shop").GetComponent<Animator>().WasTriggered(AnimTriggers.ReverseAnimationShop.ToString()));

        // The remote: right to the second pack, OK buys it through Android's Pay, which answers "Failed".
        Press(KeyCode.RightArrow);
        // Right moves the hand to index 2, and OK starts buying that pack; the "Failed" answer
        // leaves the 100 coins, shows no info popup and still sets FirstBuyCoin to 1.
        Assert.Equal(2, GameManager.buttonIndex);
        Press(KeyCode.Return, 10);
        Assert.Equal(100, status.GetTotalCoins());
        Assert.Equal(1, PlayerPrefs.GetInt("FirstBuyCoin"));
        Assert.Null(Find("Info_PopUp"));

        // Only the test itself answers paid: the 388 coins of that pack are added and saved.
        Find("Shop").SendMessage("CallBack", "Success");
        Host.Step(1);
        Assert.Equal(488, status.GetTotalCoins());
        Assert.Equal(488, new SaveManager().Load().coinsGlobal);
        Assert.Equal("488", Find("CoinsText").GetComponent<TextMesh>().text);
        Assert.Equal("Purchase successful", Find("ShowText").GetComponent<TextMesh>().text);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ShopGivesNothingForUnpaidAnswersNoVideoShareOrLike()
    {
        AddShopPrefab();
        GameManager game = OpenMenu(MenuInterfaces.Shop);
        ShopController shop = Find("Shop").GetComponent<ShopController>();
        GameStatus status = game.GetGameStatus();

        // No ad is ready: the video offer is greyed and its button pays nothing; share and like only start.
        Click(game, "ShopNextPack");
        Host.Step(100);
        // Half alpha marks the video offer as unavailable, while the share text stays white.
        Assert.Equal(new Color(1f, 1f, 1f, 0.5f), shop.watchVideoText.color);
        Assert.Equal(Color.white, shop.fbShareText.color);
        string log = Log(() =>
        {
            Click(game, "WatchVideo");
            Click(game, "FbShare");
            Click(game, "FbShare");
            Click(game, "FbLike");
            Host.Step(100);
        });
        Assert.Null(Find("Info_PopUp"));
        Assert.Equal(0, status.GetTotalCoins());
        // Split gives two parts, so "FbShare:Started" appears exactly once: the second share click
        // starts no new share.
        Assert.Equal(2, log.Split("GA event: FbShare:Started").Length);
        Assert.Contains("GA event: FbLike:Started", log);
        Click(game, "ShopPreviousPack");
        Host.Step(100);

        // An answer other than "Success" or "Failed" ends the purchase with the failed text; remote OK closes it
        // and gives the shop back its hand.
        Press(KeyCode.Return);
        Find("Shop").SendMessage("CallBack", "Canceled");
        Host.Step(1);
        Assert.Equal("Purchase failed", Find("ShowText").GetComponent<TextMesh>().text);
        Assert.Equal(0, status.GetTotalCoins());
        Host.Step(100);
        Assert.Equal(PanelType.InfoPop, GameManager.curPanel);
        // OK on the remote closes the popup, and the panel goes back to Shop.
        Press(KeyCode.Return, 200);
        Assert.Null(Find("Info_PopUp"));
        Assert.Equal(PanelType.Shop, GameManager.curPanel);

        // Unibill answers paid only when the test says so: the pack's coins are credited, ads go, and it is saved.
        Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[2], "Coins", 998m);
        Assert.Equal(998, status.GetTotalCoins());
        Assert.False(status.savedProperties.showAds);
        Assert.Equal(0m, Unibiller.GetCurrencyBalance("Coins"));
        Assert.Equal(998, new SaveManager().Load().coinsGlobal);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void InfoPopupClosedByTouchGivesTheShopBackItsHand()
    {
        AddShopPrefab();
        GameManager game = OpenMenu(MenuInterfaces.Shop);
        Press(KeyCode.Return);
        Find("Shop").SendMessage("CallBack", "Canceled");
        Host.Step(100);
        Assert.Equal(PanelType.InfoPop, GameManager.curPanel);

        // Closing by touch must also bring back the Shop panel and a live joyHand, which
        // Assert.True checks through Unity's object-to-bool conversion.
        Click(game, "CloseBtn_Info_PopUp");
        Host.Step(100);
        Assert.Null(Find("Info_PopUp"));
        Assert.Equal(PanelType.Shop, GameManager.curPanel);
        Assert.True(game.joyHand);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ShopPopupBuysThroughUnibillWhichPaysOnlyWhenTheTestSays()
    {
        GameManager game = Boot();
        GameObject popup = Host.NewPrefab("Popups/Shop_Popup");
        for (int i = 1; i <= 4; i++)
            Child(popup, "pack" + i);
        Child(popup, AllButtons.CloseButton_ShopPopup.ToString());
        popup.AddComponent<ShopPopup>();
        // The level-failed popup is registered because a paid buy from this popup replaces it with
        // LevelFailedContinue_Popup.
        AddPopup<GenericPopup>(PopupNames.LevelFailedContinue_Popup.ToString());
        GameStatus status = game.GetGameStatus();
        status.savedProperties.coinsGlobal = 10;

        game.GetAssetLoader().LoadPopup("Shop_Popup", null);
        Host.Step(2);
        // The click asks Unibill for pack3; with no paid answer it logs the ShopPopup failure and
        // leaves the 10 coins and the popup as they were.
        string log = Log(() => Click(game, "pack3"));
        Assert.Contains("initiatePurchase pack3", log);
        Assert.Contains("GA event: ShopPopup:Failed", log);
        Assert.Equal(10, status.GetTotalCoins());
        Assert.NotNull(Find("Shop_Popup"));

        // Paying item 3 with 2188 coins gives 10 + 2188 = 2198, saves it, turns ads off and closes
        // this popup.
        Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[3], "Coins", 2188m);
        Host.Step(1);
        Assert.Equal(2198, status.GetTotalCoins());
        Assert.Equal(2198, new SaveManager().Load().coinsGlobal);
        Assert.False(status.savedProperties.showAds);
        Assert.Null(Find("Shop_Popup"));
        Assert.NotNull(Find(PopupNames.LevelFailedContinue_Popup.ToString()));
        Assert.Null(Host.LastException);
    }
}
