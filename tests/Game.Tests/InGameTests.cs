/*
 * Plays levels through the test host and checks what the player would see and what gets saved.
 * Each test optionally writes a starting save, registers popup and loading prefabs built from
 * named children, boots into a level, and then drives it with trigger contacts, clicks, remote key
 * presses and damage between host steps. The tests share state only through object names found
 * with GameObject.Find, PlayerPrefs, the save, and statics such as Time.timeScale,
 * GameManager.curPanel and LevelController.coinsLocal. Popups and the loading screen are always
 * registered before BootInLevel. The loading screen's handler stays subscribed, records every
 * scene loaded after the boot, and rebuilds each level scene so that restarts find the truck,
 * coins and finish again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 15 and 17: playing a level (time, coins, finish, out of time) and the in-game popups.
public class InGameTests : GameTest
{
    // A saved game to start from: coins owned and the first level's time.
    static void SaveProgress(int coins, float firstLevelTime)
    {
        // Only the coins and the first level's time are overwritten before the save is written
        // back. The first test expects the timer to start at exactly the time saved here.
        SaveManager save = new SaveManager();
        SavedProperties properties = save.Load();
        properties.coinsGlobal = coins;
        properties.NewPacks[0].worlds[0].levels[0].levelTime = firstLevelTime;
        save.Save(properties);
    }

    /// <summary>
    /// Used for both the completed and the failed popup, which share this layout, so a single
    /// restart button name and a single menu button name serve both.
    /// </summary>
    static void AddLevelCompletedPopup(string name)
    {
        // Button paths are relative to the popup: each button sits under a holder child, and the
        // holder's name is prefixed here. The three value texts are read back by Text() after a
        // finish.
        GameObject popup = AddPopup<InGameLevelCompletedPopUp>(name, "RestartLevelButtonHolder/" + AllButtons.RestartButton_InGameLevelCompletedPopup,
            "MenuButtonHolder/" + AllButtons.MenuButton_InGameLevelCompletedPopup);
        foreach (string text in new[] { "ExperienceValueText", "CoinsValueText", "TotalCoinsValueText" })
            AddText(popup, text);
    }

    static GameObject Truck()
    {
        return GameObject.Find("Truck");
    }

    // The truck's collider meets a trigger (a coin, the finish), as the physics would report it.
    static void Touch(GameObject other)
    {
        // SendMessage calls OnTriggerEnter on the truck's components with the other object's
        // collider, so that object must carry a Collider. If no Truck exists, Find returns null
        // and this throws.
        Truck().SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    static string Text(string name)
    {
        // If no object has this name, Find returns null and this throws, so every text assertion
        // also checks that the object exists.
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }

    static void Click(string button)
    {
        // The button is passed to the input manager by its object name, with no collider hit
        // involved. The tests assert straight after Click with no further step, so they rely on
        // this single step.
        Singleton<GameManager>.Instance.GetInputManager().TriggerButtonUpEvent(GameObject.Find(button));
        Host.Step(1);
    }

    // The loading screen, with the level scene built again whenever a level loads; the scenes loaded are listed.
    static List<string> AddLoadingScreen()
    {
        AddLoadingPrefab();
        List<string> scenes = new List<string>();
        // Only names with the Pack prefix are rebuilt by BuildLevel, which a restart needs so that
        // coins and the finish can be found again. Garage, title and empty scenes are only
        // recorded.
        Host.LevelLoading += name =>
        {
            scenes.Add(name);
            if (name.StartsWith("Pack"))
                BuildLevel();
        };
        // The handler fills the list as scenes load. The tests expect it to hold only loads made
        // after BootInLevel, so the boot's own level never appears in it.
        return scenes;
    }

    static void AddPopups()
    {
        AddLevelCompletedPopup(PopupNames.LevelCompleted_Popup.ToString());
        AddLevelCompletedPopup(PopupNames.LevelFailed_Popup.ToString());
        // The out-of-time popup nests its holders one level deeper, under ButtonsHolder, but
        // reuses the completed popup's button names. The out-of-time test clicks that restart
        // name.
        AddPopup<OutOfTimePopup>(PopupNames.LevelFailedContinue_Popup.ToString(),
            "ButtonsHolder/RestartLevelButtonHolder/" + AllButtons.RestartButton_InGameLevelCompletedPopup,
            "ButtonsHolder/MenuButtonHolder/" + AllButtons.MenuButton_InGameLevelCompletedPopup);
        AddPopup<InGameMenuPopup>(PopupNames.InGameMenu_Popup.ToString(),
            "ResumeButtonHolder/" + AllButtons.ResumeButton_InGameMenuPopup,
            "RestartButtonHolder/" + AllButtons.RestartButton_InGameMenuPopup,
            "MenuButtonHolder/" + AllButtons.MenuButton_InGameMenuPopup);
        // Each tutorial popup gets a StoryText child with a typewriter component, and that child's
        // TextMesh is assigned as storyText. The transform tutorial test reads this text back.
        foreach (string tutorial in new[] { "Tutorial_Move", "Tutorial_Transform" })
        {
            GameObject popup = AddPopup<TutorialPopup>(tutorial, "AlignCenter/CloseButtonHolder/" + AllButtons.CloseButton_StoryPopup);
            GameObject text = Child(popup, "StoryText");
            text.AddComponent<RetroPrinterScriptBasicUsingFrames>();
            popup.GetComponent<TutorialPopup>().storyText = text.AddComponent<TextMesh>();
        }
    }

    [Fact]
    public void ALevelCountsDownCollectsCoinsAndFinishes()
    {
        SaveProgress(7, 90f);
        // Setting FirstMoveGuide to 1 keeps the move tutorial from opening. The tutorial test
        // skips this line and expects the game to set the key itself.
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        AddLevelCompletedPopup(PopupNames.LevelCompleted_Popup.ToString());
        GameManager game = BootInLevel(90);
        TimeManager timer = Singleton<LevelController>.Instance.GetTimeManager();
        Assert.Equal(90f, timer.GetFloatTime());

        // No TimeCounter clone is expected after 60 steps. The next 30 steps must take exactly one
        // second off the timer, to three decimal places.
        Host.Step(60);
        Assert.Null(GameObject.Find("TimeCounter(Clone)"));
        float started = timer.GetFloatTime();
        Host.Step(30);
        Assert.Equal(started - 1f, timer.GetFloatTime(), 3);
        Assert.Equal(timer.GetFormatedTime(), Text("TimeText"));
        // The HUD shows the saved global coins, 7, rather than the level's own count.
        Assert.Equal("7", Text("CoinsText"));

        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coins");
        // Taking one coin raises coinsLocal to 1, and the HUD adds it to the saved coins: 7 + 1 =
        // 8.
        Touch(coins[0]);
        Host.Step(1);
        Assert.Equal(1, LevelController.coinsLocal);
        Assert.Equal("8", Text("CoinsText"));

        // The experience text on the completed popup must equal this formatted time left at the
        // moment of finishing.
        string timeLeft = timer.GetFormatedTime();
        Touch(GameObject.Find("Finish"));
        Host.Step(1);
        GameStatus status = game.GetGameStatus();
        // Finishing marks level 0 done and unlocks level 1. With one coin taken, remainingCoins
        // reads 2. The 8 coins appear both in the status and in a fresh load, so the finish also
        // writes the save.
        Assert.True(status.AllPacks[0].worlds[0].levels[0].levelDone);
        Assert.False(status.AllPacks[0].worlds[0].levels[1].levelLocked);
        Assert.Equal(2, status.AllPacks[0].worlds[0].levels[0].remainingCoins);
        Assert.Equal(8, status.savedProperties.coinsGlobal);
        Assert.Equal(8, new SaveManager().Load().coinsGlobal);
        Assert.Null(GameObject.Find("InGameInterface(Clone)"));
        Assert.Equal(timeLeft, Text("ExperienceValueText"));
        Assert.Equal("1", Text("CoinsValueText"));
        Assert.Equal("8", Text("TotalCoinsValueText"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void RunningOutOfTimeOpensThePopupThatRestartsOrLeaves()
    {
        // Only 3 seconds are saved. At the first test's rate of 30 steps a second, the 100 steps
        // that follow last over three seconds and run the clock out.
        SaveProgress(0, 3f);
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        AddPopups();
        List<string> scenes = AddLoadingScreen();
        BootInLevel(150);
        Assert.Null(GameObject.Find(PopupNames.LevelFailedContinue_Popup.ToString()));

        Host.Step(100);
        Assert.NotNull(GameObject.Find(PopupNames.LevelFailedContinue_Popup.ToString()));
        Assert.Equal("00:00", Text("TimeText"));
        // Running out stops time (scale 0) and makes the failed panel the current one.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(PanelType.GameFailPop, GameManager.curPanel);

        // Restart reloads only the current level. After 350 steps the out-of-time popup is
        // expected to be open again on the reloaded level.
        Click(AllButtons.RestartButton_InGameLevelCompletedPopup.ToString());
        Host.Step(350);
        Assert.Equal(new[] { GameStatus.currentLevel }, scenes);
        Assert.NotNull(GameObject.Find(PopupNames.LevelFailedContinue_Popup.ToString()));

        // By remote, Down moves the selection from restart to menu and Return confirms it. That
        // loads the small garage with Upgrades2 queued, and the level stays not done.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Host.Step(60);
        Assert.Equal(new[] { GameStatus.currentLevel, SceneNames.Garage_Small.ToString() }, scenes);
        Assert.Equal(MenuInterfaces.Upgrades2, Singleton<GameManager>.Instance.GetInterfaceToLoad());
        Assert.False(Singleton<GameManager>.Instance.GetGameStatus().AllPacks[0].worlds[0].levels[0].levelDone);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void LevelCompletedRestartsTheLevelOrGoesOnToTheGarage()
    {
        // No save is written first, so the level runs on whatever the boot starts from.
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        AddPopups();
        List<string> scenes = AddLoadingScreen();
        GameManager game = BootInLevel(150);
        // The coin and the finish are touched with no step between them, yet the coin still
        // counts. The current level properties' currentLevel reads 1 here and 0 after the restart.
        Touch(GameObject.FindGameObjectsWithTag("Coins")[0]);
        Touch(GameObject.Find("Finish"));
        Host.Step(60);
        Assert.Equal(PanelType.GameSuccessPop, GameManager.curPanel);
        Assert.Equal(1, game.GetGameStatus().GetCurretnLevelProperties().currentLevel);

        // Restart by the remote: the same level again, without the coin already taken.
        Press(KeyCode.Return);
        Host.Step(250);
        Assert.Equal(new[] { GameStatus.currentLevel }, scenes);
        Assert.Equal(0, game.GetGameStatus().GetCurretnLevelProperties().currentLevel);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Coins").Length);

        // Menu by a click, after the level is done again: the garage, where the first free upgrade waits.
        Touch(GameObject.Find("Finish"));
        Host.Step(60);
        Click(AllButtons.MenuButton_InGameLevelCompletedPopup.ToString());
        Host.Step(60);
        // Going to the menu from the completed popup loads the garage with Upgrades2 queued. The
        // test then checks currentNumber in the status and one carUpgrades entry in a fresh load.
        Assert.Equal(new[] { GameStatus.currentLevel, SceneNames.Garage_Small.ToString() }, scenes);
        Assert.Equal(MenuInterfaces.Upgrades2, game.GetInterfaceToLoad());
        Assert.Equal(1, game.GetGameStatus().savedProperties.currentNumber);
        Assert.Equal(-1, new SaveManager().Load().carUpgrades[1][1][0]);
        Assert.True(Upgrades2View.showUpgradesTutorial);
        // The flag is static, so it would carry into later tests unless it is cleared here.
        Upgrades2View.showUpgradesTutorial = false;
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void AWreckedCarFailsTheLevelWithoutUnlockingOrPaying()
    {
        SaveProgress(7, 90f);
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        AddPopups();
        List<string> scenes = AddLoadingScreen();
        GameManager game = BootInLevel(150);
        Touch(GameObject.FindGameObjectsWithTag("Coins")[0]);

        // 100 damage wrecks the truck. Coins stay at the saved 7 even though a coin was taken,
        // level 0 stays not done, and level 1 stays locked.
        Singleton<LevelController>.Instance.GetPlayerController().ApplyDamage(100);
        Host.Step(60);
        Assert.NotNull(GameObject.Find(PopupNames.LevelFailed_Popup.ToString()));
        Assert.Null(GameObject.Find("InGameInterface(Clone)"));
        GameStatus status = game.GetGameStatus();
        Assert.False(status.AllPacks[0].worlds[0].levels[0].levelDone);
        Assert.True(status.AllPacks[0].worlds[0].levels[1].levelLocked);
        Assert.Equal(7, status.savedProperties.coinsGlobal);

        // The failed popup's restart button has the same name as the completed popup's, and only
        // the level reload is recorded.
        Click(AllButtons.RestartButton_InGameLevelCompletedPopup.ToString());
        Host.Step(60);
        Assert.Equal(new[] { GameStatus.currentLevel }, scenes);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void PauseStopsTimeAndResumesByRemoteOrClick()
    {
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        AddPopups();
        List<string> scenes = AddLoadingScreen();
        BootInLevel(150);
        // This static is set by hand before the clicks below. The tutorial test sets it too.
        GameManager.canClick = true;
        TimeManager timer = Singleton<LevelController>.Instance.GetTimeManager();

        // Esc opens the pause menu and stops time. The timer must hold its value through 60 paused
        // steps, then Return resumes from the menu's first entry.
        Press(KeyCode.Escape);
        Host.Step(1);
        Assert.NotNull(GameObject.Find(PopupNames.InGameMenu_Popup.ToString()));
        Assert.Equal(0f, Time.timeScale);
        float paused = timer.GetFloatTime();
        Host.Step(60);
        Assert.Equal(paused, timer.GetFloatTime());
        Assert.Equal(PanelType.GamePausePop, GameManager.curPanel);
        Press(KeyCode.Return);
        Host.Step(1);
        Assert.Null(GameObject.Find(PopupNames.InGameMenu_Popup.ToString()));
        Assert.Equal(PanelType.InGame, GameManager.curPanel);
        // The time scale is checked only after 100 steps, and by then the timer must have moved
        // below its paused value.
        Host.Step(100);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(timer.GetFloatTime() < paused);

        // The HUD's menu button opens the same pause menu by a click, and that menu's resume
        // button restores the time scale.
        Click(AllButtons.MenuButton_InGameInterface.ToString());
        Host.Step(60);
        Assert.Equal(0f, Time.timeScale);
        Click(AllButtons.ResumeButton_InGameMenuPopup.ToString());
        Host.Step(100);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find(PopupNames.InGameMenu_Popup.ToString()));

        // After a click, the remote's Esc pauses again.
        Press(KeyCode.Escape);
        Host.Step(1);
        Assert.NotNull(GameObject.Find(PopupNames.InGameMenu_Popup.ToString()));
        Host.Step(60);
        // Going to the menu from the pause menu queues LevelSelect, unlike the completed popups,
        // which queue Upgrades2. The list holds only the garage because no level was reloaded.
        Click(AllButtons.MenuButton_InGameMenuPopup.ToString());
        Host.Step(60);
        Assert.Equal(new[] { SceneNames.Garage_Small.ToString() }, scenes);
        Assert.Equal(MenuInterfaces.LevelSelect, Singleton<GameManager>.Instance.GetInterfaceToLoad());
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TutorialsShowOnceSlowTheGameAndResumeIt()
    {
        AddPopups();
        List<string> scenes = AddLoadingScreen();
        // FirstMoveGuide is left unset, so the move tutorial opens at boot, and the game sets both
        // guide keys to 1.
        BootInLevel(200);
        GameManager.canClick = true;

        // The move tutorial, asked for when the interface's buttons are listed: the game slows to a stop; closed by a click.
        Assert.NotNull(GameObject.Find("Tutorial_Move"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstMoveGuide"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstMoveGuideEnd"));
        Host.Step(60);
        // Right after the close click the time scale sits between 0.3 and 0.5. It reaches 1 within
        // 60 steps, so the game is brought back gradually.
        Click(AllButtons.CloseButton_StoryPopup.ToString());
        Assert.Null(GameObject.Find("Tutorial_Move"));
        Assert.InRange(Time.timeScale, 0.3f, 0.5f);
        Host.Step(60);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameManager.canParse);
        Assert.Equal(PanelType.InGame, GameManager.curPanel);
        Touch(GameObject.FindGameObjectsWithTag("Coins")[0]);
        Assert.Equal(1, LevelController.coinsLocal);

        // The transform tutorial, at the first hint zone only; closed by the remote.
        GameObject hint = new GameObject("NextTransform_Drill");
        hint.AddComponent<BoxCollider>().isTrigger = true;
        Touch(hint);
        Host.Step(120);
        Assert.NotNull(GameObject.Find("Tutorial_Transform"));
        // After 120 steps the story text must show the transformTutorial text in full.
        Assert.Equal(Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.transformTutorial_id.ToString()), Text("StoryText"));
        Press(KeyCode.Return);
        Host.Step(60);
        Assert.Null(GameObject.Find("Tutorial_Transform"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameManager.canParse);
        Touch(hint);
        Host.Step(60);
        Assert.Null(GameObject.Find("Tutorial_Transform"));

        // Restarted from the pause menu by the remote, the level shows no tutorial again.
        Press(KeyCode.Escape);
        Host.Step(60);
        // In the pause menu, Down then Return chooses restart, the second entry.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Host.Step(250);
        Assert.Equal(new[] { GameStatus.currentLevel }, scenes);
        Assert.NotNull(GameObject.Find("InGameInterface(Clone)"));
        Assert.Null(GameObject.Find("Tutorial_Move"));
        Assert.Equal(1f, Time.timeScale);

        // A hit shows on this run's HUD only: the first run's HUD, gone with its scene, no longer listens.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Singleton<LevelController>.Instance.GetPlayerController().ApplyDamage(10);
        Host.Step(1);
        Console.SetOut(console);
        Assert.Equal("90", Text("HealthText"));
        Assert.DoesNotContain("couldn't be started", log.ToString());
        Assert.Null(Host.LastException);
    }

    // The last level (Pack 4, World 2, Level 4), finished after the pack's other worlds: its story popup (also carrying the game completed popup's menu button) shows.
    // The scenes loaded from then on are listed.
    static List<string> FinishTheLastLevel(out GameManager game)
    {
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        // One popup carries both the story close button and the game-completed menu button, with
        // InGameGameCompletedPopUp added to the same object.
        GameObject story = AddPopup<StoryTellingPopupLevel>(PopupNames.StoryTelling_PopupLevel.ToString(),
            AllButtons.CloseButton_StoryPopup.ToString(), AllButtons.MenuButton_InGameGameCompletedPopup.ToString());
        GameObject text = Child(story, "PopupText");
        text.AddComponent<TextMesh>();
        text.AddComponent<RetroPrinterScriptBasic>();
        story.AddComponent<InGameGameCompletedPopUp>();
        List<string> scenes = AddLoadingScreen();
        // Before the level starts, the callback makes pack 4, world 2, level 4 current and marks
        // worlds 0 and 1 of that pack done.
        game = BootInLevel(150, status =>
        {
            status.SetCurrentLevel(4, 2, 4);
            status.AllPacks[4].worlds[0].done = status.AllPacks[4].worlds[1].done = true;
        });

        // The finish is touched without taking a coin, and 60 steps let the story popup open.
        Touch(GameObject.Find("Finish"));
        Host.Step(60);
        return scenes;
    }

    [Fact]
    public void TheLastLevelEndsWithTheGameCompletedStory()
    {
        GameManager game;
        List<string> scenes = FinishTheLastLevel(out game);
        Assert.True(game.GetGameStatus().AllPacks[4].worlds[2].levels[4].levelDone);
        Assert.Equal(game.GetTextmanager().GetText(TextIds.popup_id.ToString()), Text("PopupText"));
        // The usual completed popup must not open, and the story popup's menu button loads only
        // the title screen.
        Assert.Null(GameObject.Find(PopupNames.LevelCompleted_Popup.ToString()));
        Click(AllButtons.MenuButton_InGameGameCompletedPopup.ToString());
        Host.Step(60);
        Assert.Equal(new[] { SceneNames.TitleScreen.ToString() }, scenes);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ClosingTheLastStoryTakesTheFinishedGameToTheGarage()
    {
        GameManager game;
        List<string> scenes = FinishTheLastLevel(out game);
        // Closing the story instead loads the garage with no interface queued, and sets both
        // gameDone and introIsPlaying.
        Click(AllButtons.CloseButton_StoryPopup.ToString());
        Host.Step(60);
        Assert.Null(GameObject.Find(PopupNames.StoryTelling_PopupLevel.ToString()));
        Assert.Equal(new[] { SceneNames.Garage_Small.ToString() }, scenes);
        Assert.True(game.GetGameStatus().gameDone);
        Assert.True(GameStatus.introIsPlaying);
        Assert.Equal(MenuInterfaces.Null, game.GetInterfaceToLoad());
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TheLevelStoryWaitsForItsTextObjectThenWritesIt()
    {
        // The popup is created after the boot without its text child. It must still write the text
        // once the child is added three steps later.
        Boot();
        GameObject story = new GameObject(PopupNames.StoryTelling_PopupLevel.ToString());
        story.AddComponent<StoryTellingPopupLevel>();
        Host.Step(3);
        GameObject text = Child(story, "PopupText");
        text.AddComponent<TextMesh>();
        text.AddComponent<RetroPrinterScriptBasic>();
        Host.Step(60);
        Assert.Equal(Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.popup_id.ToString()), Text("PopupText"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TheGameOverScreenGoesBackToTheTitle()
    {
        PlayerPrefs.SetInt("FirstMoveGuide", 1);
        // The GameOver interface prefab gets a collider on its main-menu button plus controller
        // and view components. GameOver first loads the empty scene, and the button then loads the
        // title.
        GameObject over = Host.NewPrefab("Interfaces/" + GUIInterfaceNames.GameOver);
        Child(over, AllButtons.MainMenuButton_GameOver.ToString()).AddComponent<BoxCollider>();
        over.AddComponent<InGameInterfaceController>();
        over.AddComponent<GameOverView>();
        List<string> scenes = AddLoadingScreen();
        BootInLevel(150);

        Singleton<LevelController>.Instance.GameOver();
        Host.Step(60);
        Assert.Equal(new[] { SceneNames.EmptyScene.ToString() }, scenes);
        Click(AllButtons.MainMenuButton_GameOver.ToString());
        Host.Step(60);
        Assert.Equal(new[] { SceneNames.EmptyScene.ToString(), SceneNames.TitleScreen.ToString() }, scenes);
        Assert.Null(Host.LastException);
    }
}
