/*
 * These tests drive the menu's level select through the scripted engine host. OpenLevelSelect
 * boots the game and hands the fresh GameStatus to an optional callback, which can set unlocks,
 * story flags or counters. Only after that does it build the prefabs and the RoundPlatform stage
 * and add MenuController, which opens the interface set with SetInterfaceToLoad. Each test then
 * sends remote keys with Press or clicks with Click, steps the host a number of frames, and checks
 * GameManager.curPanel, the path text, the level popup texts and the story popup.
 * PlatformAnimations turns the triggers the level select fires into clip plays and follow-up
 * states, so that AnimationEvents runs as it would on the real platform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 13: level select by pack, world and level, with the pack story popup, on the menu stage.
public class LevelSelectTests : GameTest
{
    /// <summary>
    /// Set by OpenLevelSelect, or by BootInLevel in the game-complete test. Status and the helpers
    /// read through it, so none of them may run before a boot.
    /// </summary>
    GameManager game;
    IInput input;

    /// <summary>
    /// Re-read on every use, so after Host.Reset and a new boot it returns the new game's status
    /// rather than the old one.
    /// </summary>
    GameStatus Status { get { return game.GetGameStatus(); } }

    // Boots, builds the menu stage and lets MenuController open the level select, as the in-game menu asks it to.
    void OpenLevelSelect(Action<GameStatus> progress = null)
    {
        game = Boot(90);
        input = game.GetInputManager();
        game.joyHandPre = Host.NewPrefab("JoyHand");
        // The callback runs before the stage, the prefabs and MenuController exist. Whatever it
        // changes is therefore what the level select reads when it first opens.
        if (progress != null)
            progress(Status);
        BuildPrefabs();
        BuildStage();
        // The interface is chosen before MenuController is added, so the controller finds
        // LevelSelect as the menu to open when it starts.
        game.SetInterfaceToLoad(MenuInterfaces.LevelSelect);
        new GameObject("MenuScriptsHolder").AddComponent<MenuController>();
        // 120 frames let the menu open and the pack panel settle. Tests that expect a popup step
        // further after this.
        Host.Step(120);
    }

    // A click as a hit on the button would raise it: down, the touch while held, up.
    void Click(string name)
    {
        // Find sees only active objects and takes the first match by name. The button must be
        // active and its name unique, which is why the stage numbers its names (Pack_01,
        // Level_02).
        GameObject button = GameObject.Find(name);
        input.TriggerButtonDownEvent(button);
        input.TriggerScreenTouchEvent(Vector2.zero);
        input.TriggerButtonUpEvent(button);
    }

    #region Stage and prefabs (engine content the code looks up)

    /// <summary>
    /// A named child with a TextMesh and a renderer, so the game can read or write its text and
    /// tests can read it back with TextOf.
    /// </summary>
    static GameObject Text(GameObject parent, string path)
    {
        GameObject go = Child(parent, path);
        go.AddComponent<TextMesh>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// The collider is what the level select switches off for locked packs and levels.
    /// LockedPacksWorldsAndLevelsCannotBeEntered checks collider.enabled on these.
    /// </summary>
    static GameObject Button(GameObject parent, string path)
    {
        GameObject go = Child(parent, path);
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// Registers, under the resource paths the game loads them by: the navigation bar, the level
    /// select interface with its two world arrows and its align holders, the pack story popup, and
    /// the loading transition used once a level is played.
    /// </summary>
    static void BuildPrefabs()
    {
        AddNavigationBarPrefab();

        GameObject select = Host.NewPrefab("MenuInterfaces/LevelSelect");
        GameObject previous = Button(select, "AlignLeft/LeftSide/PreviousCarUpgrades/PreviousWorldButton_LevelSelect");
        GameObject next = Button(select, "AlignRight/RightSide/NextCarUpgrades/NextWorldButton_LevelSelect");
        // Empty holders, present only so that lookups of these names inside the interface succeed.
        foreach (string name in new[] { "AlignCenter", "Align1", "Align2", "Align3", "Align4", "Align5", "Align6" })
            Child(select, name);
        // The previous-world button goes to arrow1 and the next-world button to arrow2. The click
        // test relies on them moving one world back and forth.
        SelectLevelController controller = select.AddComponent<SelectLevelController>();
        controller.arrow1 = previous;
        controller.arrow2 = next;

        // The typewriter goes on the text object that StoryPopupPrefab returns, not on the popup
        // root.
        StoryPopupPrefab("Popups/StoryTelling_Popup").AddComponent<RetroPrinterScriptBasic>();
        AddLoadingPrefab(false);
    }

    // The pack story popup; its text object still needs the typewriter its variant uses.
    static GameObject StoryPopupPrefab(string path)
    {
        GameObject story = Host.NewPrefab(path);
        GameObject text = Text(story, "StoryPopupText");
        text.AddComponent<BoxCollider>().size = new Vector3(40f, 10f, 1f);
        Button(story, "AlignCenter/CloseButtonHolder/CloseButton_StoryPopup");
        story.AddComponent<StoryTellingPopup>();
        // The text object, not the root, is returned so each caller adds its own typewriter
        // variant: RetroPrinterScriptBasic for the pack popup, RetroPrinterScriptBasicUsingFrames
        // for the level's game-complete popup.
        return text;
    }

    /// <summary>
    /// Builds the scene objects the level select finds by name: the cameras, the projector, the
    /// truck body, and the RoundPlatform whose LevelSelectObjects holds the pack and world parts.
    /// </summary>
    static void BuildStage()
    {
        new GameObject("Camera").AddComponent<Camera>();
        new GameObject("MenuCamera").AddComponent<Animator>();
        new GameObject("Projector");
        Child(null, "Truck_Holder/Truck/Body");

        GameObject platform = new GameObject("RoundPlatform");
        LevelSelectObjects objects = platform.AddComponent<LevelSelectObjects>();
        GameObject packs = Child(platform, "LevelSelect_CylinderNo1/Cylinder1ToRotate");
        // Five packs, at index p, are named with p + 1. For example, p = 1 gives Pack_02, the
        // object the later-pack test clicks.
        objects.levelSelectPacks = new LevelSelectPack[5];
        for (int p = 0; p < 5; p++)
        {
            GameObject pack = Button(packs, "Pack_0" + (p + 1));
            objects.levelSelectPacks[p] = new LevelSelectPack
            {
                collider = pack.GetComponent<Collider>(),
                text = Text(pack, "Text"),
                packText = Text(pack, "PackText"),
                storyText = Text(pack, "StoryText"),
                phaseNameText = Text(pack, "PhaseNameText"),
            };
        }
        GameObject worlds = Child(platform, "LevelSelect_CylinderNo2/Cylinder2ToRotate");
        // Three worlds, each with five level slots. A world therefore has at most five level
        // buttons for the remote's boxButtonList.
        objects.levelSelectWorld = new LevelSelectWorld[3];
        for (int w = 0; w < 3; w++)
        {
            GameObject world = Button(worlds, "World_0" + (w + 1));
            // The world button itself serves as its background object bg.
            LevelSelectWorld parts = new LevelSelectWorld
            {
                titleText = Text(world, "TitleText"),
                bg = world,
                levels = new GameObject[5], texts = new GameObject[5], locked = new GameObject[5], done = new GameObject[5], selected = new GameObject[5],
            };
            for (int l = 0; l < 5; l++)
            {
                // Slot l gets five sibling objects under Levels, all suffixed l + 1. For example,
                // l = 1 gives Level_02, LevelText_02, Locked_02, Done_02 and Selected_02.
                parts.levels[l] = Button(world, "Levels/Level_0" + (l + 1));
                parts.texts[l] = Text(world, "Levels/LevelText_0" + (l + 1));
                parts.locked[l] = Child(world, "Levels/Locked_0" + (l + 1));
                parts.done[l] = Child(world, "Levels/Done_0" + (l + 1));
                parts.selected[l] = Child(world, "Levels/Selected_0" + (l + 1));
            }
            objects.levelSelectWorld[w] = parts;
        }
        // The level popup: its three texts are what the tests read after entering a level, and
        // CurrentLevel is the button that starts it.
        GameObject popup = Child(platform, "PopUpToRotate");
        foreach (string name in new[] { "PackNameText", "LevelTimeText", "LevelCoinsText" })
            Text(popup, name);
        Button(popup, "CurrentLevel");
        // PlatformAnimations fetches the Animator from this same object on every Update, so both
        // must sit on RoundPlatform.
        platform.AddComponent<Animator>();
        platform.AddComponent<AnimationEvents>();
        platform.AddComponent<PlatformAnimations>();
    }

    #endregion

    /// <summary>
    /// The breadcrumb the level select writes, for example "Pack 1 / World 1 / Level 2". The tests
    /// use it to tell which pack, world and level are current.
    /// </summary>
    string PathText { get { return GameObject.Find("TruckNameText").GetComponent<TextMesh>().text; } }

    static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }

    // The transition (GameTest.AddLoadingPrefab, without its stand-in) comes in; the test plays its logo's "LoadingLogoReverse" state to let the scene load.
    static void FinishLoading()
    {
        Host.Step(40);
        GameObject logo = GameObject.Find("Logo");
        // The logo exists only once the transition has been instantiated. The assert makes a
        // missing transition fail here rather than with a null reference on the next line.
        Assert.NotNull(logo);
        logo.GetComponent<Animator>().Play("LoadingLogoReverse");
        Host.Step(2);
    }

    static string StoryText()
    {
        // The typewriter can break lines after spaces. Turning " \n" into " " and trimming lets
        // the shown text equal the text manager's string, so "a b \nc " becomes "a b c".
        return TextOf("StoryPopupText").Replace(" \n", " ").Trim();
    }

    static LevelSelectWorld World(int index)
    {
        // Found by name each time, so it works in whichever run of the stage is current.
        return GameObject.Find("RoundPlatform").GetComponent<LevelSelectObjects>().levelSelectWorld[index];
    }

    static void NoStory(GameStatus status)
    {
        // With the first pack's story flag cleared, no popup takes the remote when the level
        // select opens.
        status.savedProperties.showStory[0] = false;
    }

    [Fact]
    public void RemoteStepsThroughPacksWorldsAndLevels()
    {
        OpenLevelSelect(NoStory);
        Assert.Equal(PanelType.LevelSelect1, GameManager.curPanel);
        Assert.Equal("Pack 1", PathText);

        // Pack 2 is locked in a fresh status, so Return only names it: the path changes but the
        // panel stays on the packs.
        Press(KeyCode.RightArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(30);
        Assert.Equal("Pack 2", PathText);
        Press(KeyCode.LeftArrow, 2);
        Press(KeyCode.LeftArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(30);
        Assert.Equal("Pack 1", PathText);

        // Entering a pack moves the panel to LevelSelect2, and entering a world moves it to
        // LevelSelect3. Each step needs 90 frames for the platform animations and their follow-up
        // states.
        Press(KeyCode.RightArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal(PanelType.LevelSelect2, GameManager.curPanel);
        Assert.Equal("Pack 1 / World 1", PathText);
        Assert.Equal(2, GameManager.buttonIndex);

        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal(PanelType.LevelSelect3, GameManager.curPanel);
        Assert.Equal("Pack 1 / World 1 / Level 1", PathText);
        Assert.Equal("1", TextOf("PackNameText"));
        Assert.Equal("01:30", TextOf("LevelTimeText"));
        Assert.Equal("0", TextOf("LevelCoinsText"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ClicksStepThroughToAnOpenLevelAndPlayLoadsItsScene()
    {
        OpenLevelSelect(status =>
        {
            NoStory(status);
            // levels[1] is the second level of the first world, shown as Level_02. Unlocking it
            // makes it clickable. With 5 coins in total and 2 remaining, the popup shows 3
            // collected, as "3/5".
            Level second = status.AllPacks[0].worlds[0].levels[1];
            second.levelLocked = false;
            second.totalCoins = 5;
            second.remainingCoins = 2;
        });

        Click("Pack_01");
        Host.Step(60);
        Assert.Equal("Pack 1 / World 1", PathText);
        // The world arrows change the world in place: the panel stays on the worlds and only the
        // path's world number moves.
        Click("NextWorldButton_LevelSelect");
        Host.Step(30);
        Assert.Equal("Pack 1 / World 2", PathText);
        Click("PreviousWorldButton_LevelSelect");
        Host.Step(30);
        Assert.Equal("Pack 1 / World 1", PathText);

        Click("Level_02");
        Host.Step(90);
        Assert.Equal("Pack 1 / World 1 / Level 2", PathText);
        Assert.Equal("01:30", TextOf("LevelTimeText"));
        Assert.Equal("3/5", TextOf("LevelCoinsText"));

        // Indices in the scene name are zero-based, so "Pack 1 / World 1 / Level 2" loads
        // Pack0_World0_Level1, and the current level properties are 0, 0, 1.
        Click("CurrentLevel");
        FinishLoading();
        Assert.Equal("Pack0_World0_Level1", Application.loadedLevelName);
        Assert.Equal("Pack0_World0_Level1", GameStatus.currentLevel);
        CurrentLevelProperties current = Status.GetCurretnLevelProperties();
        Assert.Equal(new[] { 0, 0, 1 }, new[] { current.currentPack, current.currentWorld, current.currentLevel });
        Assert.False(Status.showPack);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void PackStoryShowsOnceWithItsTextAndClosingReturnsToTheLevelSelect()
    {
        // No callback here, so the fresh status still asks for the first pack's story.
        OpenLevelSelect();
        Host.Step(60);
        Assert.NotNull(GameObject.Find("StoryTelling_Popup"));
        Assert.Equal(PanelType.StoryTellPopup, GameManager.curPanel);
        Assert.Equal(game.GetTextmanager().GetText(TextIds.pack1StoryPopup_id.ToString()), StoryText());
        // The saved flag is cleared as soon as the story shows, before the popup closes. A reopen
        // therefore finds it false.
        Assert.False(Status.savedProperties.showStory[0]);

        Press(KeyCode.Return, 2);
        Host.Step(60);
        Assert.Null(GameObject.Find("StoryTelling_Popup"));
        Assert.Equal(PanelType.LevelSelect1, GameManager.curPanel);
        Assert.False(Status.showStory);
        Click("Pack_01");
        Host.Step(60);
        Assert.Equal("Pack 1 / World 1", PathText);

        // The first Escape goes back from the worlds to the packs, and the second goes from the
        // packs to Upgrades1. The level select is then reopened from there.
        Press(KeyCode.Escape, 2);
        Host.Step(60);
        Press(KeyCode.Escape, 2);
        Host.Step(60);
        // Upgrades1 is passed as the interface being replaced. The story must not show again
        // because its flag stayed cleared.
        MenuController.Instance.LoadMenu(MenuInterfaces.LevelSelect, GameObject.Find("Upgrades1"), 1f);
        Host.Step(120);
        Assert.Equal(PanelType.LevelSelect1, GameManager.curPanel);
        Assert.Null(GameObject.Find("StoryTelling_Popup"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void PackStoryClosedByClickGivesTheRemoteBackToTheLevelSelect()
    {
        OpenLevelSelect();
        Host.Step(60);
        Click("CloseButton_StoryPopup");
        Host.Step(60);
        Assert.Null(GameObject.Find("StoryTelling_Popup"));
        Assert.Equal(PanelType.LevelSelect1, GameManager.curPanel);

        // After a click close the remote must work again. Right then Return names Pack 2, as it
        // does when the popup never showed.
        Press(KeyCode.RightArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(30);
        Assert.Equal("Pack 2", PathText);
        Assert.Null(Host.LastException);
    }

    // After the fifth level, with no story to show, the level select asks for a rating; Later closes it.
    [Fact]
    public void RatePopupShowsAfterTheFifthLevelWhenNoStoryShows()
    {
        OpenLevelSelect(status =>
        {
            NoStory(status);
            // A count of five, with no story to show, is what makes the level select ask for a
            // rating.
            status.savedProperties.currentNumber = 5;
            // The rate popup is registered before the menu opens. Its story text carries the
            // typewriter it prints with.
            RatePopup rate = AddPopup<RatePopup>(PopupNames.Rate_Popup.ToString(), "LaterButton_Upgrades").GetComponent<RatePopup>();
            rate.storyText = AddText(rate.gameObject, "StoryText");
            rate.storyText.gameObject.AddComponent<RetroPrinterScriptBasic>();
        });
        Host.Step(60);
        Assert.NotNull(GameObject.Find("Rate_Popup"));
        Assert.Null(GameObject.Find("StoryTelling_Popup"));

        Click("LaterButton_Upgrades");
        Host.Step(2);
        Assert.Null(GameObject.Find("Rate_Popup"));
        Assert.Null(Host.LastException);
    }

    // The last level of the first pack is finished, as LevelController does it: the next pack opens and the progress is saved.
    static void FinishFirstPack(GameStatus status)
    {
        foreach (World world in status.AllPacks[0].worlds)
        {
            world.locked = false;
            world.done = true;
            foreach (Level level in world.levels)
                level.levelDone = !(level.levelLocked = false);
        }
        // The third world is left not done. UnlockNextLevel from pack 0, world 2, level 1 then
        // treats that level as the pack's last and opens the next pack.
        status.AllPacks[0].worlds[2].done = false;
        status.SetCurrentLevel(0, 2, 1);
        status.UnlockNextLevel();
        // Saving writes the progress to PlayerPrefs, which the later-pack test carries across
        // Host.Reset to act as the next launch.
        status.SaveGameStatus();
    }

    [Fact]
    public void ALaterPackStoryShowsWhenItsPackOpensAndNotAgainAtTheNextLaunch()
    {
        OpenLevelSelect(FinishFirstPack);
        Host.Step(60);
        // Showing pack 2's story clears its saved flag. That is why the relaunch below opens on
        // Pack 2 without the popup.
        Assert.False(Status.savedProperties.showStory[1]);
        Assert.Equal(game.GetTextmanager().GetText(TextIds.pack2StoryPopup_id.ToString()), StoryText());
        Click("CloseButton_StoryPopup");
        Host.Step(2);
        Assert.Null(GameObject.Find("StoryTelling_Popup"));
        Click("Pack_02");
        Host.Step(60);
        Assert.Equal("Pack 2 / World 1", PathText);

        // These two keys hold the saved properties and packs. Copying them over the reset is all
        // the new launch keeps.
        string properties = PlayerPrefs.GetString("serializedDataNew"), packs = PlayerPrefs.GetString("serializedDataPacks");
        Host.Reset();
        PlayerPrefs.SetString("serializedDataNew", properties);
        PlayerPrefs.SetString("serializedDataPacks", packs);
        OpenLevelSelect();
        Host.Step(60);
        Assert.Equal("Pack 2", PathText);
        Assert.Null(GameObject.Find("StoryTelling_Popup"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void GameDoneStoryClosedByTheRemoteGoesOnToTheNextScene()
    {
        // gameDone is set before the level starts, so GameComplete below leads to the
        // game-complete story rather than the normal level end.
        game = BootInLevel(60, status =>
        {
            status.gameDone = true;
            PlayerPrefs.SetInt("FirstMoveGuide", 1);
        });
        // The level's story popup variant, printed with the frame-based typewriter, plus the
        // transition its closing starts.
        StoryPopupPrefab("Popups/StoryTelling_PopupLevel").AddComponent<RetroPrinterScriptBasicUsingFrames>();
        AddLoadingPrefab(false);
        Host.Step(150);
        Assert.Equal(PanelType.InGame, GameManager.curPanel);
        Singleton<LevelController>.Instance.GameComplete();
        Host.Step(60);
        Assert.Equal(game.GetTextmanager().GetText(TextIds.gameCompleteStoryPopup_id.ToString()), StoryText());

        // Closing the story by remote starts the load of Garage_Small and clears the interface to
        // load back to MenuInterfaces.Null.
        Press(KeyCode.Return, 2);
        FinishLoading();
        Assert.Equal("Garage_Small", Application.loadedLevelName);
        Assert.Equal(MenuInterfaces.Null, game.GetInterfaceToLoad());
    }

    [Fact]
    public void BackStepsBackOneStageAndFromThePacksReturnsToUpgrades1()
    {
        OpenLevelSelect(NoStory);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal(PanelType.LevelSelect3, GameManager.curPanel);

        // Escape steps back one stage: from LevelSelect3 to LevelSelect2. The navigation bar's
        // back button does the same from the worlds to the packs.
        Press(KeyCode.Escape, 2);
        Host.Step(90);
        Assert.Equal(PanelType.LevelSelect2, GameManager.curPanel);
        Assert.Equal("Pack 1 / World 1", PathText);
        Click("BackButton_Menu");
        Host.Step(90);
        Assert.Equal("Pack 1", PathText);
        Assert.NotNull(GameObject.Find("Cylinder1ToRotate"));

        // From the packs, Escape leaves the level select entirely: Upgrades1 becomes current and
        // the LevelSelect object is gone.
        Press(KeyCode.Escape, 2);
        Host.Step(30);
        Assert.Equal(MenuInterfaces.Upgrades1, MenuController.Instance.GetCurrentInterface());
        Assert.NotNull(GameObject.Find("Upgrades1"));
        Assert.Null(GameObject.Find("LevelSelect"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void LockedPacksWorldsAndLevelsCannotBeEntered()
    {
        OpenLevelSelect(status =>
        {
            NoStory(status);
            status.AllPacks[0].worlds[0].levels[0].levelDone = true;
            status.AllPacks[0].worlds[0].levels[1].levelLocked = false;
        });
        LevelSelectObjects objects = GameObject.Find("RoundPlatform").GetComponent<LevelSelectObjects>();
        // Only the first pack is open in this status, so only its collider is on.
        Assert.True(objects.levelSelectPacks[0].collider.enabled);
        Assert.False(objects.levelSelectPacks[1].collider.enabled);

        // Whichever way the remote then moves, the locked second pack cannot be entered. The panel
        // stays on the packs with Pack 2 named.
        Press(KeyCode.RightArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(30);
        Press(KeyCode.LeftArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal(PanelType.LevelSelect1, GameManager.curPanel);
        Assert.Equal("Pack 2", PathText);

        Press(KeyCode.LeftArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(30);
        Press(KeyCode.RightArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal("Pack 1 / World 1", PathText);
        Assert.Equal(5, GameManager.boxButtonList.Count);
        // Level 1 is done and level 2 was unlocked by the callback, so the done mark is on the
        // first level and the selection mark on the second. The locked third level's button stays
        // hidden.
        Assert.True(World(0).done[0].activeSelf);
        Assert.True(World(0).selected[1].activeSelf);
        Assert.False(World(0).levels[2].activeSelf);

        // Left from World 1 lands on World 3, the last of the three. Its first level is shown
        // locked with its collider off.
        Press(KeyCode.LeftArrow, 2);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal("Pack 1 / World 3", PathText);
        Assert.Equal(3, GameManager.boxButtonList.Count);
        Assert.False(World(2).levels[0].collider.enabled);
        Assert.True(World(2).locked[0].activeSelf);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void LeavingALevelByTheRemoteKeepsTheLastPlayableWorld()
    {
        OpenLevelSelect(NoStory);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Press(KeyCode.Return, 2);
        Host.Step(90);
        Press(KeyCode.Escape, 2);
        Host.Step(90);
        Press(KeyCode.Escape, 2);
        Host.Step(90);
        // Leaving a level and the worlds by remote keeps world index 0 as the current world, so
        // re-entering the pack opens World 1 again.
        Assert.Equal(0, Status.GetCurretnLevelProperties().currentWorld);

        Press(KeyCode.Return, 2);
        Host.Step(90);
        Assert.Equal("Pack 1 / World 1", PathText);
        Assert.Equal(4, GameManager.boxButtonList.Count);
        Assert.Null(Host.LastException);
    }
}

// Plays the part of the round platform's animator controller (engine content): a trigger plays the clip it starts, which
// then cross-fades into the next state; on those transitions the game's AnimationEvents shows the cylinders or the level popup.
public class PlatformAnimations : MonoBehaviour
{
    /// <summary>
    /// For each trigger name: state [0] is played at once, and state [1] is cross-faded to when [0]
    /// ends. For example, StartSelectedLevel plays Platform_Cylinder2Reverse, then fades into
    /// Platform_CylinderNo2_PopUp.
    /// </summary>
    static readonly Dictionary<string, string[]> clips = new Dictionary<string, string[]>
    {
        { "StartCarReverse", new[] { "Platform_Projector", "Platform_Cylinder1" } },
        { "StartCarReverse0", new[] { "Platform_Projector0", "Platform_CylinderNo2" } },
        { "StartReverseCylinder2", new[] { "Platform_CylinderNo1Reverse", "Platform_CylinderNo2" } },
        { "StartSelectedLevel", new[] { "Platform_Cylinder2Reverse", "Platform_CylinderNo2_PopUp" } },
        { "ReversePopUp", new[] { "Platform_CylinderNo2_PopUpReverse", "Platform_CylinderNo2" } },
        { "ReverseCylinder2", new[] { "Platform_CylinderNo2Reverse", "Platform_Cylinder1" } },
        { "StartProjectorReverse", new[] { "Platform_Cylinder1Reverse", "Platform_ProjectorReverse" } },
    };

    /// <summary>
    /// How many entries of the animator's trigger record are already handled, so each trigger is
    /// acted on exactly once across frames.
    /// </summary>
    int seen;
    /// <summary>
    /// The pair of the clip now playing, kept until its follow-up fades in. TryGetValue sets it to
    /// null for a trigger missing from the table.
    /// </summary>
    string[] playing;

    void Update()
    {
        Animator animator = GetComponent<Animator>();
        for (; seen < animator.Triggers.Count; seen++)
        {
            if (clips.TryGetValue(animator.Triggers[seen], out playing))
                animator.Play(playing[0]);
        }
        // A normalized time of 1 means the clip has run to its end. Clearing playing afterwards
        // makes the 0.25 s cross-fade fire only once.
        if (playing != null && animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            animator.CrossFade(playing[1], 0.25f);
            playing = null;
        }
    }
}
