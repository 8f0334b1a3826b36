/*
 * Drives the garage menu of a booted game through its form-choice, upgrade, skin and rate-popup
 * screens. Garage registers stub prefabs whose child names are the ones the tests later find,
 * seeds coins and saved properties, and hooks BuildStage onto level loading before it loads the
 * garage scene. Each test then presses keys or clicks buttons, advances frames with Seconds, and
 * checks interface state, texts, body materials and the properties read back by Saved. The scene
 * helpers must run only after Garage or Boot, because they search the live scene. The constructor
 * resets static flags, so form choice and tutorials start the same in every test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 9 and 10: choosing the truck form, upgrades, colours and skins, on the garage's menu stage.
public class UpgradesTests : GameTest
{
    /// <summary>
    /// Static fields outlive a test instance, so without these resets a form or tutorial flag set
    /// by an earlier test would leak into the next one.
    /// </summary>
    public UpgradesTests()
    {
        MenuCarTransformManager.currentTransform = 0;
        Upgrades2Controller.showSkinsPrefab = false;
        Upgrades2View.showSkinsTutorial = false;
        Upgrades2View.showUpgradesTutorial = false;
    }

    #region Stage and prefabs

    /// <summary>
    /// Makes Cover_0 to Cover_3, where index i matches form number i; the first test expects
    /// coverGo[3] active and coverGo[0] inactive once form 3 is chosen.
    /// </summary>
    static GameObject[] Covers(GameObject parent)
    {
        GameObject[] covers = new GameObject[4];
        for (int i = 0; i < 4; i++)
            covers[i] = Child(parent, "Cover_" + i);
        return covers;
    }

    // The garage scene's menu stage, with the suspensions and the menu truck's Body holding a body per form and upgrade.
    static void BuildStage()
    {
        // The callback receives the menu truck's Body and fills it with one stock body plus three
        // upgrade levels for each of the three cars, giving 1 + 3 × 3 = 10 bodies.
        BuildMenuStage(body =>
        {
            foreach (string wheel in new[] { "FL", "FR", "BL", "BR" })
                new GameObject("Truck_Suspension_" + wheel).AddComponent<Animator>();
            List<string> bodies = new List<string> { "stock_U0" };
            foreach (string car in new[] { "monster", "polycarbonate", "speedster" })
                bodies.AddRange(new[] { car + "_U0", car + "_U1", car + "_U2" });
            foreach (string name in bodies)
            {
                GameObject form = Child(body, name);
                // Two material slots are needed because Materials reads indices 0 and 1; with
                // fewer slots it would throw.
                form.AddComponent<SkinnedMeshRenderer>().materials = new Material[2];
                form.AddComponent<Animator>();
            }
            body.AddComponent<BodyAnimations>();
            body.AddComponent<TruckUpgradeCheck>();
        });
    }

    static void AddPrefabs()
    {
        AddNavigationBarPrefab();

        // These child paths are the names that Click and GameObject.Find look up, so renaming one
        // here breaks the test that clicks it.
        GameObject u1 = Host.NewPrefab("MenuInterfaces/Upgrades1");
        Child(u1, "AlignLeft/LeftSide/Upgrade/UpgradeButton_Upgrades");
        Child(u1, "AlignLeft/PreviousCarButton_Upgrades");
        Child(u1, "AlignRight/RightSide/NextUpgrades/NextButton_Upgrades");
        Child(u1, "AlignRight/NextCarButton_Upgrades");
        // The enum's ToString gives its member name, "Gun_1_Trans_Button", which the form-button
        // test clicks by that name.
        Child(u1, AllButtons.Gun_1_Trans_Button.ToString());
        GameObject guide = Child(u1, "Guide");
        GameObject[] covers1 = Covers(u1);
        Upgrades1Controller upgrades1 = u1.AddComponent<Upgrades1Controller>();
        upgrades1.coverGo = covers1;
        upgrades1.Guide = guide;

        AddUpgradesMenuPrefab();

        GameObject u2 = Host.NewPrefab("MenuInterfaces/Upgrades2");
        Child(u2, "AlignLeft/LeftSide/PreviousCarUpgrades/PreviousCarButton_Upgrades");
        Child(u2, "AlignRight/RightSide/NextCarUpgrades/NextCarButton_Upgrades");
        Child(u2, AllButtons.Drill_2_Trans_Button.ToString());
        GameObject panel = Child(u2, "AlignRight/RightSide/PrefabUpgrades");
        // Builds two upgrade tiers, each with Upgrade_0 to Upgrade_3 markers, price and power
        // texts, one UpgradeButton and a four-sprite texture. The tests look the button up as
        // UpgradeButton_N, so they expect the panel to give it the index of the next level to buy.
        for (int tier = 1; tier <= 2; tier++)
        {
            GameObject changing = Child(panel, "Upgrades_" + tier + "_Holder/ChangingObjects_" + tier);
            for (int i = 0; i < 4; i++)
                Child(changing, "Upgrade_" + i);
            AddText(changing, "PriceText");
            AddText(changing, "PowerText");
            Child(changing, "SelectedUpgrade");
            Child(changing, "UpgradeButton").AddComponent<BoxCollider>();
            GameObject texture = Child(changing, "UpgradeTexture");
            texture.AddComponent<SpriteRenderer>();
            texture.AddComponent<UpgradeTexture>().upgrades = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            // The Locked object sits beside its holder; the price test expects tier 1 unlocked and
            // tier 2 locked until every tier-1 level is owned.
            Child(panel, "Upgrades_" + tier + "_Locked");
        }
        GameObject[] covers2 = Covers(u2);
        u2.AddComponent<Animator>();
        u2.AddComponent<Upgrades2Controller>().coverGo = covers2;

        GameObject preview = Host.NewPrefab("MenuInterfaces/Upgrades2_Preview");
        Child(preview, "AlignRight/RightSide/Buy/BuyButton_BG");
        Child(preview, "AlignLeft/LeftSide/Cancel/CancelButton_BG");
        foreach (string name in new[] { "PriceNumberText", "UpgradeTitleText", "BuyButtonText" })
            AddText(preview, name);
        Child(preview, "PlaceArrowHere");
        preview.AddComponent<Animator>();

        GameObject skins = Host.NewPrefab("MenuInterfaces/Skins");
        GameObject holder = Child(skins, "AlignRight/RightSide/PrefabUpgrades/Upgrades_1_Holder");
        // Nine skin slots, Texture_0 to Texture_8, each with a Cover, a clickable SkinButton_i and
        // a Selected mark; the skin test checks all nine covers.
        for (int i = 0; i < 9; i++)
        {
            Child(holder, "Texture_" + i + "_ButtonHolder/Cover");
            Child(holder, "Texture_" + i + "_ButtonHolder/SkinButton_" + i).AddComponent<BoxCollider>();
            Child(holder, "Texture_" + i + "_ButtonHolder/Selected");
        }
        Child(skins, "AlignLeft/LeftSide/PreviousCarUpgrades");
        Child(skins, "AlignRight/RightSide/NextCarUpgrades");
        skins.AddComponent<Animator>();
        skins.AddComponent<SkinsPrefabManager>().buttonHolder = holder.transform;

        // Both story popups close through a button named CloseButton_StoryPopup, while the rate
        // popup gets its three choice buttons.
        Popup<FreeUpgradePopup>("FreeUpgrade_Popup", "CloseButton_StoryPopup");
        Popup<FreeSkinPopup>("FreeSkin_Popup", "CloseButton_StoryPopup");
        Popup<RatePopup>("Rate_Popup", "RateButton_Upgrades", "LaterButton_Upgrades", "NeverButton_Upgrades");
    }

    /// <summary>
    /// Builds a popup prefab with a StoryText and one child per button name, then attaches T. The
    /// storyText field is set by reflection, so T must have a public instance field of that name,
    /// or GetField returns null and SetValue throws.
    /// </summary>
    static T Popup<T>(string name, params string[] buttons) where T : GenericPopup
    {
        GameObject popup = Host.NewPrefab("Popups/" + name);
        TextMesh text = AddText(popup, "StoryText");
        text.gameObject.AddComponent<RetroPrinterScriptBasic>();
        foreach (string button in buttons)
            Child(popup, "AlignCenter/CloseButtonHolder/" + button);
        T script = popup.AddComponent<T>();
        typeof(T).GetField("storyText").SetValue(script, text);
        return script;
    }

    // Boots with the title music playing, then loads the garage scene with the menu starting on the given interface, as a level's end does.
    static GameManager Garage(MenuInterfaces start, int coins, Action<SavedProperties> save = null)
    {
        GameManager game = Boot();
        // Title music loops first so the tests can check that the interface swaps the loop track,
        // for example to U1_Music.
        game.GetSoundManager().AddLoopSound(SoundNames.TS_Music, true, true);
        // One second is 31 host steps, as Seconds computes.
        Seconds(1);
        // The joy hand prefab and its instance must exist before the garage loads, since the menus
        // move that hand between buttons.
        game.joyHandPre = Host.NewPrefab("JoyHand");
        game.joyHand = UnityEngine.Object.Instantiate(game.joyHandPre) as GameObject;
        AddPrefabs();
        // Coins are set before the save callback runs, so a callback that writes coinsGlobal would
        // override this value.
        game.GetGameStatus().savedProperties.coinsGlobal = coins;
        if (save != null)
            save(game.GetGameStatus().savedProperties);
        game.SetInterfaceToLoad(start);
        // The stage is built while the level loads, so the menu finds the truck bodies and
        // suspensions when it starts.
        Host.LevelLoading += name => BuildStage();
        Application.LoadLevel(SceneNames.Garage_Small.ToString());
        // Three seconds, or 91 steps, lets the scene and its starting interface settle before the
        // test asserts.
        Seconds(3);
        return game;
    }

    static void Seconds(float seconds)
    {
        // Runs 30 steps per second plus one, with the product truncated: 2 seconds gives 61 steps,
        // and 0.5 gives 15 + 1 = 16.
        Host.Step((int)(seconds * 30) + 1);
    }

    static void Click(string name)
    {
        // GameObject.Find returns only active objects, so a hidden button fails this assert, and
        // the assert message carries its name.
        GameObject button = GameObject.Find(name);
        Assert.True(button != null, name);
        Singleton<GameManager>.Instance.GetInputManager().TriggerButtonUpEvent(button);
    }

    static string LastSound()
    {
        // Reads the name of the last one-shot clip on the effects source; this cast throws if the
        // game uses another sound manager type.
        return ((SoundManager)Singleton<GameManager>.Instance.GetSoundManager()).fxAudioSource.lastOneShot.name;
    }

    static string TextOf(string path)
    {
        // Throws a NullReferenceException when nothing active matches the path.
        return GameObject.Find(path).GetComponent<TextMesh>().text.Trim();
    }

    static bool Active(string path)
    {
        // Because Find ignores inactive objects, this returns false for a hidden object and for a
        // missing one alike.
        return GameObject.Find(path) != null;
    }

    // The colour (1) and skin (0) materials of the menu truck's body for the form.
    static string Materials(int form)
    {
        // Form 1 gives "Body/Body_Transformation01"; the "0" prefix fits only single-digit forms.
        // The result has the form "Truck_Normal_Skin00 monster_U1_0".
        Material[] materials = GameObject.Find("Body/Body_Transformation0" + form).GetComponent<SkinnedMeshRenderer>().materials;
        return materials[0].name + " " + materials[1].name;
    }

    static string ActiveForm()
    {
        // Joins the names of the active children of Body; when only form 3 is shown the result is
        // "Body_Transformation03".
        List<string> active = new List<string>();
        foreach (Transform form in GameObject.Find("Truck_Holder/Truck/Body").transform)
            if (form.gameObject.activeSelf)
                active.Add(form.name);
        return string.Join(",", active);
    }

    static SavedProperties Saved()
    {
        // A fresh SaveManager loads from storage, so these asserts see what was saved rather than
        // the in-memory status.
        return new SaveManager().Load();
    }

    #endregion

    [Fact]
    public void TruckFormStepsWithTheArrowsAndGoesOnToUpgrades2()
    {
        // Marks the first-visit guide as seen; without it the hand would be locked on Next, as the
        // guide test shows.
        PlayerPrefs.SetInt("FirstUpdateGuide", 1);
        GameManager game = Garage(MenuInterfaces.Upgrades1, 0);
        Assert.Equal("U1_Music", ((SoundManager)game.GetSoundManager()).loopAudioSource.clip.name);
        Upgrades1Controller upgrades1 = GameObject.Find("Upgrades1").GetComponent<Upgrades1Controller>();
        Assert.Equal(PanelType.UpGrade1, GameManager.curPanel);
        // Focus starts on index 3; Up moves it to the previous-car arrow.
        Assert.Equal(3, GameManager.buttonIndex);
        Assert.Equal(0, MenuCarTransformManager.currentTransform);

        Press(KeyCode.UpArrow);             // the hand on the previous-car arrow
        Press(KeyCode.Return);
        Seconds(2);
        // Stepping back from form 0 wraps round to form 3.
        Assert.Equal(3, MenuCarTransformManager.currentTransform);
        Assert.Equal("Body_Transformation03", ActiveForm());
        Assert.True(upgrades1.coverGo[3].activeSelf);
        Assert.False(upgrades1.coverGo[0].activeSelf);
        Assert.True(GameObject.Find("Truck_Suspension_FL").GetComponent<Animator>().WasTriggered("StartSuspension"));

        Press(KeyCode.RightArrow);          // the next-car arrow
        Press(KeyCode.Return);
        Seconds(2);
        // Stepping forward from form 3 wraps round to form 0, and the next click moves on to form
        // 1, named Gun.
        Assert.Equal(0, MenuCarTransformManager.currentTransform);
        Click("NextCarButton_Upgrades");
        Seconds(2);
        Assert.Equal(1, MenuCarTransformManager.currentTransform);
        Assert.Equal("Body_Transformation01", ActiveForm());
        Assert.Equal("Gun", GameObject.Find("TruckNameText").GetComponent<TextMesh>().text);

        Press(KeyCode.DownArrow);           // Next, then left to the Upgrade button
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        Seconds(2);
        Assert.Equal(MenuInterfaces.Upgrades2, Singleton<MenuController>.Instance.GetCurrentInterface());
        Assert.True(GameObject.Find("Upgrades1") == null);
        // The form chosen on Upgrades1 carries over into Upgrades2.
        Assert.Equal(1, MenuCarTransformManager.currentTransform);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void FormButtonsShowTheChosenFormsNameAndUpgradesPanel()
    {
        PlayerPrefs.SetInt("FirstUpdateGuide", 1);
        Garage(MenuInterfaces.Upgrades1, 0);
        Click("Gun_1_Trans_Button");
        Seconds(2);
        Assert.Equal("Body_Transformation01", ActiveForm());
        Assert.Equal("Gun", TextOf("TruckNameText"));

        Click("UpgradeButton_Upgrades");
        Seconds(2);
        Click("Drill_2_Trans_Button");
        Seconds(2);
        Assert.Equal(2, MenuCarTransformManager.currentTransform);
        Assert.Equal("Drill", TextOf("TruckNameText"));
        // Each form has its own first tier-1 price: 150 for the drill (form 2), against 250 for
        // form 1 and 200 for the stock truck.
        Assert.Equal("150 Coins", TextOf("ChangingObjects_1/PriceText"));
        Assert.Null(Host.LastException);
    }

    // Next is taken by the remote's OK or by a tap.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FirstVisitGuidesTheHandToNextWhichOpensLevelSelect(bool tapped)
    {
        // FirstUpdateGuide is not set here, so the menu starts in its guided first visit.
        Garage(MenuInterfaces.Upgrades1, 0);
        Assert.Equal(4, GameManager.buttonIndex);
        Assert.False(GameManager.canMove);
        Assert.True(Active("Upgrades1/Guide"));
        Assert.NotNull(GameObject.Find("NextUpgrades").GetComponent<RotateJoy>());

        Press(KeyCode.LeftArrow);
        // While the guide runs, canMove is false and the arrows leave the hand on Next at index 4.
        Assert.Equal(4, GameManager.buttonIndex);
        if (tapped)
            Click("NextButton_Upgrades");
        else
            Press(KeyCode.Return);
        Seconds(2);
        // Whether Next is taken by OK or by a tap, the guide is marked done and the form stays 0.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstUpdateGuide"));
        Assert.True(GameManager.canMove);
        Assert.Equal(MenuInterfaces.LevelSelect, Singleton<MenuController>.Instance.GetCurrentInterface());
        Assert.Equal(0, MenuCarTransformManager.currentTransform);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void UpgradeBoughtWithEnoughCoinsTakesTheCoinsIsOwnedAndSaved()
    {
        // Form 1's first tier-1 level costs 250, so 1000 coins leave 750 once it is bought.
        Garage(MenuInterfaces.Upgrades2, 1000);
        Assert.Equal("U2_Music", ((SoundManager)Singleton<GameManager>.Instance.GetSoundManager()).loopAudioSource.clip.name);
        Click("NextCarButton_Upgrades");
        Seconds(2);
        Assert.Equal(1, MenuCarTransformManager.currentTransform);
        Assert.Equal("250 Coins", TextOf("ChangingObjects_1/PriceText"));

        Click("UpgradeButton_0");
        Seconds(2);
        // The preview shows the U1 body on form 1 before anything is paid.
        Assert.Equal("Truck_Normal_Skin00 monster_U1_0", Materials(1));
        Assert.Equal("250", TextOf("PriceNumberText"));
        Assert.Equal("Armor", TextOf("UpgradeTitleText"));
        Assert.Equal("Buy", TextOf("BuyButtonText"));

        Click("BuyButton_BG");
        // The click sound is checked before stepping, while it is still the last one-shot played.
        Assert.Equal("U2_ButtonSmallBuy_Click", LastSound());
        Seconds(2);
        SavedProperties saved = Saved();
        Assert.Equal(750, saved.coinsGlobal);
        // In carUpgrades[form][tier][level], a price becomes 0 once the level is owned; -1 marks a
        // free level, as the later tests use.
        Assert.Equal(0, saved.carUpgrades[1][1][0]);
        Assert.Equal("750", TextOf("CoinsText"));
        Assert.Null(GameObject.Find("Upgrades2_Preview(Clone)"));
        Assert.True(Active("ChangingObjects_1/Upgrade_0"));
        // Once level 0 is owned, its marker shows and the price and button move on to level 1.
        Assert.Equal("50 Coins", TextOf("ChangingObjects_1/PriceText"));
        Assert.True(Active("ChangingObjects_1/UpgradeButton_1"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TooFewCoinsSendsThePlayerToTheShopWithTheTruckAsItWas()
    {
        Garage(MenuInterfaces.Upgrades2, 100);
        Click("NextCarButton_Upgrades");
        Seconds(2);
        Click("UpgradeButton_0");
        Seconds(2);
        // 100 coins are below the 250 price, so the preview offers Shop in place of Buy.
        Assert.Equal("Shop", TextOf("BuyButtonText"));

        Click("ShopButton_Upgrades2");
        Seconds(2);
        Assert.Equal(MenuInterfaces.Shop, Singleton<MenuController>.Instance.GetCurrentInterface());
        // Leaving for the shop puts the U0 body back, charges nothing and keeps the 250 price
        // entry.
        Assert.Equal("Truck_Normal_Skin00 monster_U0_0", Materials(1));
        GameStatus status = Singleton<GameManager>.Instance.GetGameStatus();
        Assert.Equal(100, status.GetTotalCoins());
        Assert.Equal(250, status.savedProperties.carUpgrades[1][1][0]);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void PanelPricesFollowTheOwnedUpgradesFreeAndMax()
    {
        Garage(MenuInterfaces.Upgrades2, 0);
        UpgradesPrefabManager panel = UnityEngine.Object.FindObjectOfType<UpgradesPrefabManager>();
        // The test edits form 0's saved tiers in memory and calls InitializePrefab(0) to redraw,
        // without reloading the scene.
        int[][] stock = Singleton<GameManager>.Instance.GetGameStatus().savedProperties.carUpgrades[0];
        Assert.Equal("200 Coins", TextOf("ChangingObjects_1/PriceText"));
        Assert.False(Active("Upgrades_1_Locked"));
        Assert.True(Active("Upgrades_2_Locked"));

        // -1 makes level 0 free, so the price reads Free instead of 200.
        stock[1][0] = -1;
        panel.InitializePrefab(0);
        Assert.Equal("Free", TextOf("ChangingObjects_1/PriceText"));

        // With levels 0 and 1 owned, markers show up to Upgrade_1, and level 2 at 150 becomes the
        // next buy.
        stock[1][0] = 0;
        stock[1][1] = 0;
        panel.InitializePrefab(0);
        Assert.True(Active("ChangingObjects_1/Upgrade_1"));
        Assert.False(Active("ChangingObjects_1/Upgrade_2"));
        Assert.Equal("150 Coins", TextOf("ChangingObjects_1/PriceText"));
        Assert.True(Active("ChangingObjects_1/UpgradeButton_2"));

        // Owning all four levels turns tier 1 to Max with no button, and unlocks tier 2 at its
        // level-0 price of 250.
        stock[1][2] = stock[1][3] = 0;
        panel.InitializePrefab(0);
        Assert.Equal("Max", TextOf("ChangingObjects_1/PriceText"));
        Assert.False(Active("Upgrades_2_Locked"));
        Assert.Equal("250 Coins", TextOf("ChangingObjects_2/PriceText"));
        Assert.True(Active("ChangingObjects_2/UpgradeButton_0"));
        Assert.Null(GameObject.Find("ChangingObjects_1/UpgradeButton_3"));

        // When both tiers are full, both read Max and the First02 preference is set to 1.
        stock[2] = new[] { 0, 0, 0, 0 };
        panel.InitializePrefab(0);
        Assert.Equal("Max", TextOf("ChangingObjects_1/PriceText"));
        Assert.Equal("Max", TextOf("ChangingObjects_2/PriceText"));
        Assert.Null(GameObject.Find("ChangingObjects_2/UpgradeButton_4"));
        Assert.Equal(1, PlayerPrefs.GetInt("First02"));
    }

    [Fact]
    public void FreeUpgradeTutorialShowsItsPopupOnceAndTheUpgradeCostsNothing()
    {
        Upgrades2View.showUpgradesTutorial = true;      // as LevelController.LoadNextGameScene sets it after the first level
        // Form 1's first tier-1 level is made free, and showUpgradesPopup is turned off, yet the
        // tutorial flag alone still brings up the popup.
        Garage(MenuInterfaces.Upgrades2, 0, save => { save.carUpgrades[1][1][0] = -1; save.showUpgradesPopup = false; });
        Seconds(2);
        Assert.True(Active("FreeUpgrade_Popup"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstUpgradeGuide"));
        Assert.Equal(1, MenuCarTransformManager.currentTransform);
        Assert.Equal("Free", TextOf("ChangingObjects_1/PriceText"));
        // While the popup is open, a click does not schedule the preview.
        Click("UpgradeButton_0");                       // the view waits for the popup
        Host.Step(1);
        Assert.False(Upgrades2Controller.Instance.IsInvoking("InstantiateUpgradePrefab"));

        Click("CloseButton_StoryPopup");
        Seconds(1);
        Assert.False(Active("FreeUpgrade_Popup"));
        Assert.False(Upgrades2View.showUpgradesTutorial);
        Click("UpgradeButton_0");
        Seconds(2);
        Assert.Equal("Free", TextOf("PriceNumberText"));
        // The preview of a free upgrade shows an arrow, and buying it takes no coins and removes
        // the arrow.
        Assert.True(Active("ArrowHolder_Menus(Clone)"));
        Click("BuyButton_BG");
        Seconds(2);
        Assert.Equal(0, Saved().coinsGlobal);
        Assert.Equal(0, Saved().carUpgrades[1][1][0]);
        Assert.False(Active("ArrowHolder_Menus(Clone)"));
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void SkinsPanelCoversUnboughtSkinsBuysOneAndSelectsAnOwnedOne()
    {
        Upgrades2Controller.showSkinsPrefab = true;     // as LevelController.LoadNextGameScene sets them after the third level
        Upgrades2View.showSkinsTutorial = true;
        // Skin 2 is marked owned, so with skins 0 and 1 only slots 3 to 8 stay covered, as the
        // loop below checks.
        Garage(MenuInterfaces.Upgrades2, 1000, save => { save.carSkins[2] = 0; save.showSkinsPopup = false; });
        Seconds(2);
        SkinsPrefabManager skins = UnityEngine.Object.FindObjectOfType<SkinsPrefabManager>();
        for (int i = 0; i < 9; i++)
            Assert.Equal(i > 2, skins.buttonHolder.Find("Texture_" + i + "_ButtonHolder/Cover").gameObject.activeSelf);
        Assert.True(Active("Texture_0_ButtonHolder/Selected"));
        Assert.True(Active("FreeSkin_Popup"));
        Click("CloseButton_StoryPopup");
        Seconds(1);
        Assert.False(Upgrades2View.showSkinsTutorial);

        Click("SkinButton_3");
        Seconds(2);
        Assert.Equal("Truck_Normal_Skin03 stock_U0_0", Materials(0));
        // Skin 3 costs 300 and is titled by its 1-based number, so 1000 coins leave 700 after
        // buying it.
        Assert.Equal("300", TextOf("PriceNumberText"));
        Assert.Equal("Skin 4", TextOf("UpgradeTitleText"));
        Click("BuyButton_BG");
        Seconds(2);
        SavedProperties saved = Saved();
        Assert.Equal(700, saved.coinsGlobal);
        Assert.Equal(0, saved.carSkins[3]);
        Assert.Equal(3, saved.currentSkin);
        Assert.False(Active("Texture_3_ButtonHolder/Cover"));
        Assert.True(Active("Texture_3_ButtonHolder/Selected"));

        // Picking a skin the player already owns selects it at once, with no preview and no
        // charge.
        Click("SkinButton_1");
        Seconds(2);
        Assert.Equal(1, Singleton<GameManager>.Instance.GetGameStatus().GetCurrentSkin());
        Assert.True(Active("Texture_1_ButtonHolder/Selected"));
        Assert.False(Active("Texture_3_ButtonHolder/Selected"));
        Assert.Null(GameObject.Find("Upgrades2_Preview(Clone)"));
        Assert.Equal(700, Singleton<GameManager>.Instance.GetGameStatus().GetTotalCoins());
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void CancelledUpgradeStaysUnboughtWhenASkinIsBoughtAfter()
    {
        Garage(MenuInterfaces.Upgrades2, 1000);
        Click("NextCarButton_Upgrades");
        Seconds(2);
        Click("UpgradeButton_0");
        Seconds(2);
        Click("CancelButton_BG");
        Assert.Equal("U2_ButtonSmallCancel_Click", LastSound());
        Seconds(2);
        // Cancelling the preview puts form 1 back on its U0 body.
        Assert.Equal("Truck_Normal_Skin00 monster_U0_0", Materials(1));

        Click("SkinsButton_Upgrades2");
        Seconds(2);
        Click("SkinButton_4");
        Seconds(2);
        Click("BuyButton_BG");
        Seconds(2);
        SavedProperties saved = Saved();
        // Only the 300-coin skin is charged; the cancelled upgrade keeps its 250 price, so it was
        // not bought along with the skin.
        Assert.Equal(700, saved.coinsGlobal);
        Assert.Equal(4, saved.currentSkin);
        Assert.Equal(250, saved.carUpgrades[1][1][0]);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void RatePopupLaterKeepsAskingRateAndNeverStopItForGood()
    {
        // The rate popup is loaded straight from the asset loader, without the garage scene.
        GameManager game = Boot();
        AddPrefabs();
        foreach (string button in new[] { "LaterButton_Upgrades", "RateButton_Upgrades", "NeverButton_Upgrades" })
        {
            game.GetAssetLoader().LoadPopup("Rate_Popup", null);
            Host.Step(2);
            Click(button);
            Host.Step(2);
            Assert.False(Active("Rate_Popup"));
            // Later leaves neveShowRate false, while Rate and Never both set it to true.
            Assert.Equal(button != "LaterButton_Upgrades", Saved().neveShowRate);
            // The flag is cleared and saved after each pass, so every button starts from the same
            // saved state.
            game.GetGameStatus().savedProperties.neveShowRate = false;
            game.GetGameStatus().SaveGameStatus();
        }
        Assert.Null(Host.LastException);
    }
}
