/*
 * Runs a two-page settings menu, with music and effects toggles on page 0 and graphics quality on
 * page 1, paged by previous and next arrows. Start looks up scene objects by path, creates the
 * pointer hand, shows the current page and starts a coroutine that waits until the input, sound
 * and status managers exist. Only then does it hook the page-button event, fill the labels and
 * show the saved settings. Each page switch runs a coroutine that, after 1.5 s, refills
 * GameManager's shared boxButtonList with five targets and resets buttonIndex; MoveSetting1/2 move
 * that index and JoyHandOK1/2 act on it, so index meanings follow the list order. Changes go into
 * gameStatus.savedProperties, which OnDestroy saves.
 */
using UnityEngine;
using System.Collections;
using System;

public class SettingsController : GenericMenuInterfaceController {

    /// <summary>
    /// Assigned in Start to the most recently started instance; being static, it can be reached
    /// without a reference.
    /// </summary>
    public static SettingsController Instance;

    [HideInInspector]
    public Transform BackButton, MusicButton, FXSoundButton, LanguageButton, PreviousSlide, NextSlide,
                     QL1Button, QL2Button, CreditsButton;

    /// <summary>
    /// Indexed by quality level: element i gets highTexture when i equals savedProperties.quality,
    /// and every other element gets lowTexture; null entries are skipped.
    /// </summary>
    public SpriteRenderer[] qualityButtons;

    public Sprite lowTexture;
    public Sprite highTexture;


    public GameObject Guide;

    /// <summary>
    /// The "Open" children of the music and effects buttons. Their active state is the on/off
    /// display, and JoyHandOK1 reads it to decide which way to toggle.
    /// </summary>
    public GameObject MusicOpen, FxOpen;

    /// <summary>
    /// Page roots: index 0 is "Page01" (sound) and 1 is "Page02" (quality). currentItem indexes
    /// this array, and paging wraps over its length.
    /// </summary>
    private GameObject[] menuItems = new GameObject[2];
    private string[] languages = { "EN", "FR", "ES", "DE", "IT", "RU", "JP", "KR", "ZH", "PT" };
    /// <summary>
    /// Filled by InitializePageSwap, not in Start, so it stays null until the GameManager can
    /// supply it.
    /// </summary>
    protected IInput inputManager;

    private Array values;
    private int currentLanguageIndex;
    private float offsetSlide = 0.4f;
    private int currentItem; //Represents the item that is currently displayed.

    private GameObject slideToMove;

    private ISound soundManager;
    private GameStatus gameStatus;
    private Camera activeCamera;
    private Vector3 mousePosition;
    private Vector3 mouseInitialPosition;
    private bool slidePressed;
    private bool firstPosition;
    private bool isSlide;

    private TextMesh languageText, musicText, fxText, pathText, backButtonText;

    private bool languageChanged;
    private bool eventsAdded;

    public override void Start()
    {
        Instance = this;

        base.Start();

        // Added here and fetched later with GetComponent by JoyHandOK1/2 to disable the view when
        // leaving for the title screen.
        gameObject.AddComponent<SettingsView>();

        //Get slide items by name to be shown on the screen
        menuItems[0] = GameObject.Find("Page01");
        menuItems[1] = GameObject.Find("Page02");

        BackButton = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;

        MusicButton = menuItems[0].transform.Find("Music/MusicButton");
        FXSoundButton = menuItems[0].transform.Find("Fx/FxButton");
        MusicOpen = MusicButton.Find("Open").gameObject;
        FxOpen = FXSoundButton.Find("Open").gameObject;

        PreviousSlide = transform.Find("AlignLeft/LeftSide/SettingsPanel/PreviousSlide");
        NextSlide = transform.Find("AlignLeft/LeftSide/SettingsPanel/NextSlide");

        // Transform.Find also reaches inactive children, but these lookups run while page 1 is
        // still active anyway.
        QL1Button = menuItems[1].transform.Find("QualityLevel/QL1");
        QL2Button = menuItems[1].transform.Find("QualityLevel/QL2");

        CreditsButton = menuItems[1].transform.Find("Credits");

        // The hand is parented under this menu and parked at (20, 20, 0) until UpdateHandPosition
        // moves it onto a target.
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;
        Singleton<GameManager>.Instance.joyHand.transform.position = new Vector3(20, 20, 0);



        // Shows page currentItem (0 at this point) and starts that page's delayed button-list
        // setup.
        checkPage();

        // The StartCar trigger is set only when the platform animator is in its Idle state, so it
        // is not sent again from other states.
        if (GameObject.Find("RoundPlatform").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
        { GameObject.Find("RoundPlatform").GetComponent<Animator>().SetTrigger(AnimTriggers.StartCar.ToString()); }

        StartCoroutine("InitializePageSwap");
    }
    /// <summary>
    /// Polls each manager once per frame until it is non-null, in the order input, sound, status.
    /// Nothing after the loops runs until all three exist, so the event hook, the labels and the
    /// saved settings wait too, and methods that use gameStatus or soundManager depend on this
    /// finishing.
    /// </summary>
    IEnumerator InitializePageSwap()
    {
        inputManager = Singleton<GameManager>.Instance.GetInputManager();

        while (inputManager == null)
        {
            inputManager = Singleton<GameManager>.Instance.GetInputManager();
            yield return null;
        }

        soundManager = Singleton<GameManager>.Instance.GetSoundManager();

        while (soundManager == null)
        {
            soundManager = Singleton<GameManager>.Instance.GetSoundManager();
            yield return null;
        }

        gameStatus = Singleton<GameManager>.Instance.GetGameStatus();

        while (gameStatus == null)
        {
            gameStatus = Singleton<GameManager>.Instance.GetGameStatus();
            yield return null;
        }

        activeCamera = CameraManagerGlobal.guiCamera;
        slideToMove = GameObject.Find("BG");
        AddEvents();

        musicText = GameObject.Find("MusicText").GetComponent<TextMesh>();
        fxText = GameObject.Find("FxText").GetComponent<TextMesh>();
        pathText = GameObject.Find("PathText").GetComponent<TextMesh>();
        backButtonText = GameObject.Find("BackButtonText").GetComponent<TextMesh>();


        Singleton<MenuController>.Instance.navigationBar.GetComponent<NavigationBarScript>().ChangeInterfaceName(TextIds.nameSettings_id, true);

        // Reflects the saved volumes, finds the language index, fills the localized labels, then
        // paints the quality buttons.
        SetInitialSliderPosition();
        SetInitialLanguage();
        UpdateFlag();
        UpdateQualitySettings();
    }
    /// <summary>
    /// eventsAdded keeps ChangePages subscribed at most once; RemoveEvents clears the flag when it
    /// detaches the handler.
    /// </summary>
    private void AddEvents()
    {
        if (!eventsAdded)
        {
            eventsAdded = true;

            inputManager.onButtonDown += ChangePages;
        }
    }
    void RemoveEvents()
    {
        eventsAdded = false;
        inputManager.onButtonDown -= ChangePages;
    }
    /// <summary>
    /// Receives every button press from inputManager. Only the two settings arrow names are acted
    /// on, and both go through MovePage, which compares the same names as literal strings.
    /// </summary>
    void ChangePages(GameObject button)
    {
        if (button.name == AllButtons.NextPage_Settings.ToString())
        {
            MovePage(button.name);
        }

        if (button.name == AllButtons.PreviousPage_Settings.ToString())
        {
            MovePage(button.name);
        }
    }


    private void SetInitialSliderPosition()
    {
        // Any volume above zero shows the switch as on: 0.3 shows on, and 0 shows off.
        MusicOpen.SetActive(gameStatus.savedProperties.musicVolume > 0);
        FxOpen.SetActive(gameStatus.savedProperties.fxVolume > 0);
    }

    /// <summary>
    /// Applies the volume at once and stores it in savedProperties, which gameStatus saves in
    /// OnDestroy. ChangeFx below follows the same path for effects.
    /// </summary>
    public void ChangeMusic(float value)
    {
        soundManager.SetMusicVolume(value);
        gameStatus.savedProperties.musicVolume = value;
    }

    public void ChangeFx(float value)
    {
        soundManager.SetFxVolume(value);
        gameStatus.savedProperties.fxVolume = value;
    }

    /// <summary>
    /// Hides every page, then shows only the current one and starts that page's list coroutine. If
    /// this runs again within the earlier coroutine's 1.5 s wait, both coroutines complete and the
    /// later one to finish decides the list.
    /// </summary>
    void checkPage()
    {
        for (int i = 0; i <= menuItems.Length - 1; i++)
        {
            menuItems[i].SetActive(false);
        }

        menuItems[currentItem].SetActive(true);
        if (currentItem == 0)
        {
            StartCoroutine(InitBoxButtonList1());
        }
        else
        {
            StartCoroutine(InitBoxButtonList2());
        }
    }

    /// <summary>
    /// Finds the position of TextManager.currentLanguage among the SuportedLanguages enum values by
    /// comparing their names. If none matches, currentLanguageIndex keeps its previous value, which
    /// is 0 on first use.
    /// </summary>
    private void SetInitialLanguage()
    {
        values = Enum.GetValues(typeof(SuportedLanguages));

        for (int i = 0; i < values.Length; i++)
        {
            if (values.GetValue(i).ToString() == TextManager.currentLanguage.ToString())
                currentLanguageIndex = i;
        }
    }

    /// <summary>
    /// Sets the text of the four labels from the text manager's strings for the current language.
    /// </summary>
    void UpdateFlag()
    {
        musicText.text = Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.music_id.ToString());
        fxText.text = Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.soundFx_id.ToString());
        pathText.text = Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.settings_id.ToString());
        backButtonText.text = Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.backButton_id.ToString());
    }

    /// <summary>
    /// Wraps in both directions: with two pages, next from 1 goes to 0 and previous from 0 goes to
    /// Length - 1 = 1. An arrow plays the click, and checkPage runs for any name, which restarts
    /// the current page's setup.
    /// </summary>
    public void MovePage(string button)
    {
        if (button == "NextPage_Settings")
        {
            if (currentItem < menuItems.Length - 1)
            {
                currentItem++;
            }
            else
            {
                currentItem = 0;
            }
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonArrow_Click, false);
        }
        if (button == "PreviousPage_Settings")
        {
            if (currentItem > 0)
            {
                currentItem--;
            }
            else
            {
                currentItem = menuItems.Length - 1;
            }
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonArrow_Click, false);
        }

        checkPage();
    }

    //Quality settings functions
    public void SetHighQuality()
    {
        // Level 1 is used as high and 0 as low, as indexes into the project's quality levels.
        // SetQualityLevel runs with applyExpensiveChanges set to true, then the buttons are
        // repainted.
        gameStatus.savedProperties.quality = 1;
        QualitySettings.SetQualityLevel(gameStatus.savedProperties.quality, true);
        UpdateQualitySettings();
    }

    public void SetLowQuality()
    {
        gameStatus.savedProperties.quality = 0;
        QualitySettings.SetQualityLevel(gameStatus.savedProperties.quality, true);
        UpdateQualitySettings();
    }

    /// <summary>
    /// With quality 1 and two buttons, button 0 gets lowTexture and button 1 gets highTexture.
    /// </summary>
    private void UpdateQualitySettings()
    {
        for (int i = 0; i < qualityButtons.Length; i++)
        {
            if (i == gameStatus.savedProperties.quality)
            {
                if (qualityButtons[i] != null)
                    qualityButtons[i].sprite = highTexture;
            }
            else
            {
                if (qualityButtons[i] != null)
                    qualityButtons[i].sprite = lowTexture;
            }

        }
    }

    /// <summary>
    /// Detaches the page handler and saves gameStatus, so volume and quality changes made on this
    /// screen are kept. The analytics event is sent only when languageChanged is set.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (languageChanged)
            GA.API.Design.NewEvent("LanguageChanged:" + TextManager.currentLanguage);

        RemoveEvents();
        gameStatus.SaveGameStatus();
    }

    /// <summary>
    /// Page 0 setup: blocks clicks and hides the hand, waits 1.5 s, then fills the shared list in
    /// the order Back(0), Music(1), Fx(2), Previous(3), Next(4). JoyHandOK1 and MoveSetting1 depend
    /// on these indexes.
    /// </summary>
    IEnumerator InitBoxButtonList1()
    {
        GameManager.curPanel = PanelType.Setting1;

        GameManager.canClick = false;

        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        GameManager.boxButtonList.Clear();

        GameManager.boxButtonList.Add(BackButton);
        GameManager.boxButtonList.Add(MusicButton);
        GameManager.boxButtonList.Add(FXSoundButton);
        GameManager.boxButtonList.Add(PreviousSlide);
        GameManager.boxButtonList.Add(NextSlide);


        GameManager.buttonIndex = 1;

        // On the first visit, when FirstSetting is 0 or missing, the index starts at Previous (3),
        // movement is blocked and the guide opens 0.2 s later. Otherwise the hand goes to Music
        // and clicks are enabled again.
        if (PlayerPrefs.GetInt("FirstSetting", 0) == 0)
        {
            GameManager.canMove = false;
            GameManager.buttonIndex = 3;
            Invoke("FirstSettingGuide", 0.2f);
        }
        else
        {
            UpdateHandPosition();
            GameManager.canClick = true;
        }
    }

    /// <summary>
    /// Runs through Invoke from InitBoxButtonList1 on the first visit only.
    /// </summary>
    void FirstSettingGuide()
    {
        Guide.SetActive(true);

        UpdateHandPosition();
        // The hand is first placed on the current target (index 3), then tweened over one second
        // from the Music button's position to that spot.
        iTween.MoveFrom(Singleton<GameManager>.Instance.joyHand.gameObject, MusicButton.position, 1f);

        GameManager.canClick = true;
    }

    /// <summary>
    /// Page 1 setup. On the first visit this is where FirstSetting becomes 1, movement is enabled
    /// again and the guide is hidden, so the guide lasts until page 1 is reached. The list order is
    /// Back(0), QL1(1), QL2(2), Previous(3), Next(4).
    /// </summary>
    IEnumerator InitBoxButtonList2()
    {
        GameManager.curPanel = PanelType.Setting2;

        GameManager.canClick = false;

        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        if (PlayerPrefs.GetInt("FirstSetting") == 0)
        {
            GameManager.canMove = true;

            Guide.SetActive(false);

            PlayerPrefs.SetInt("FirstSetting", 1);
        }

        yield return new WaitForSeconds(1.5f);

        GameManager.boxButtonList.Clear();

        GameManager.boxButtonList.Add(BackButton);
        GameManager.boxButtonList.Add(QL1Button);
        GameManager.boxButtonList.Add(QL2Button);
        GameManager.boxButtonList.Add(PreviousSlide);
        GameManager.boxButtonList.Add(NextSlide);

        GameManager.buttonIndex = 1;

        Debug.Log("count" + GameManager.boxButtonList.Count);

        UpdateHandPosition();

        GameManager.canClick = true;
    }

    /// <summary>
    /// Shows the hand and places it at boxButtonList[buttonIndex] offset by (-0.15, 0.17). An index
    /// out of range leaves the hand where it was, but it is still made visible.
    /// </summary>
    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);

        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform target = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = target.position + new Vector3(-0.15f, 0.17f, 0f);
            }
            else
                Singleton<GameManager>.Instance.joyHand.transform.position = target.position + new Vector3(-0.15f, 0.17f, 0f);
        }
    }

    /// <summary>
    /// With isBack the player returns to the title screen whatever the index. Otherwise the index
    /// follows InitBoxButtonList1's order.
    /// </summary>
    public void JoyHandOK1(bool isBack = false)
    {
        if (isBack)
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);

            menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
            gameObject.GetComponent<SettingsView>().DisableGenericInterfaceView();
            return;
        }
        switch (GameManager.buttonIndex)
        {
            case 0:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);

                menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
                gameObject.GetComponent<SettingsView>().DisableGenericInterfaceView();
                break;
            case 1:
                // A toggle between full volume and silence: volume becomes 0 when the switch shows
                // on and 1 when it shows off. activeInHierarchy is also false while page 0 itself
                // is hidden.
                if (MusicOpen.activeInHierarchy)
                {
                    MusicOpen.SetActive(false);

                    ChangeMusic(0);
                }
                else
                {
                    MusicOpen.SetActive(true);

                    ChangeMusic(1);
                }
                break;
            case 2:
                if (FxOpen.activeInHierarchy)
                {
                    FxOpen.SetActive(false);

                    ChangeFx(0);
                }
                else
                {
                    FxOpen.SetActive(true);

                    ChangeFx(1);
                }
                break;
            case 3:
                MovePage("PreviousPage_Settings");
                break;
            case 4:
                MovePage("NextPage_Settings");
                break;
            default:
                break;
        }
    }


  
    /// <summary>
    /// Works like JoyHandOK1 with page 1's order: index 1 (QL1) sets low quality and index 2 (QL2)
    /// sets high, each with the big click sound.
    /// </summary>
    public void JoyHandOK2(bool isBack = false)
    {
        if (isBack)
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);

            menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
            gameObject.GetComponent<SettingsView>().DisableGenericInterfaceView();
            return;
        }
        switch (GameManager.buttonIndex)
        {
            case 0:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);

                menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
                gameObject.GetComponent<SettingsView>().DisableGenericInterfaceView();
                break;
            case 1:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonBig_Click, false);
                SetLowQuality();
                break;
            case 2:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonBig_Click, false);
                SetHighQuality();
                break;
            case 3:
                MovePage("PreviousPage_Settings");
                break;
            case 4:
                MovePage("NextPage_Settings");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Changes only buttonIndex, using page 0's layout. From Next (4), Left goes to Fx (2) and Up
    /// goes to Previous (3). Right from Music or Fx always lands on Previous (3), and Down from Fx
    /// jumps to Next (4). Moves at an edge and indexes not listed leave the index unchanged.
    /// </summary>
    public void MoveSetting1(GameManager.JoyHandType handType)
    {
        switch (handType)
        {
            case GameManager.JoyHandType.JoyHand_Left:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 0;
                        break;
                    case 2:
                        GameManager.buttonIndex = 0;
                        break;
                    case 3:
                        GameManager.buttonIndex -= 2;
                        break;
                    case 4:
                        GameManager.buttonIndex -= 2;
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Up:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 0;
                        break;
                    case 2:
                        GameManager.buttonIndex--;
                        break;
                    case 3:
                        GameManager.buttonIndex = 0;
                        break;
                    case 4:
                        GameManager.buttonIndex--;
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Right:
                switch (GameManager.buttonIndex)
                {
                    case 1:
                        GameManager.buttonIndex = 3;
                        break;
                    case 2:
                        GameManager.buttonIndex = 3;
                        break;
                    case 0:
                        GameManager.buttonIndex = 1;
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Down:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex++;
                        break;
                    case 1:
                        GameManager.buttonIndex++;
                        break;
                    case 2:
                        GameManager.buttonIndex = 4;
                        break;
                    case 3:
                        GameManager.buttonIndex++;
                        break;
                    case 4:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Page 1's layout. Right walks from Back across the row 0→1→2→3 and stops at Previous. Down
    /// from any of 1 to 3 goes to Next (4), and Up from them returns to Back (0). Left from Next
    /// goes to QL2 (2).
    /// </summary>
    public void MoveSetting2(GameManager.JoyHandType handType)
    {
        switch (handType)
        {
            case GameManager.JoyHandType.JoyHand_Left:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 0;
                        break;
                    case 2:
                        GameManager.buttonIndex--;
                        break;
                    case 3:
                        GameManager.buttonIndex--;
                        break;
                    case 4:
                        GameManager.buttonIndex = 2;
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Up:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 0;
                        break;
                    case 2:
                        GameManager.buttonIndex = 0;
                        break;
                    case 3:
                        GameManager.buttonIndex = 0;
                        break;
                    case 4:
                        GameManager.buttonIndex--;
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Right:
                switch (GameManager.buttonIndex)
                {
                    case 1:
                        GameManager.buttonIndex++;
                        break;
                    case 2:
                        GameManager.buttonIndex++;
                        break;
                    case 0:
                        GameManager.buttonIndex++;
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Down:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex++;
                        break;
                    case 1:
                        GameManager.buttonIndex = 4;
                        break;
                    case 2:
                        GameManager.buttonIndex = 4;
                        break;
                    case 3:
                        GameManager.buttonIndex = 4;
                        break;
                    case 4:
                        break;
                }
                break;
        }
    }
}
