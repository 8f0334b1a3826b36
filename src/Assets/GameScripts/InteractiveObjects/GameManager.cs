/*
 * Starts the game and then routes menu input, as a singleton that survives scene loads. Start
 * creates the service objects and registers them through the Set methods. StartGameManager then
 * loads saved progress into a GameStatus and applies sound, language and quality settings from it.
 * Update works as a small state machine on the logoClosed and videoClosed flags. Once the optional
 * video and logo finish, it handles the start-up interstitial and either loads the title scene or
 * signals that an interface was loaded. After that, key presses each frame become JoyHandType
 * values, which the static curPanel sends to the controller of the panel on screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    #region General
    public static bool slowEnvironment = false;
    public bool muteSound = false;
    private bool showCinematic = false;//is this the first time the app is open
    public bool onScreenDebug = false;
    public bool clearData = false;
    public bool cloudSave = false;
    public bool multilanguage = false;
    public bool showLogo = false;
    public bool showVideo = false;
    public bool showTitleScreen = false;
    /// <summary>
    /// The enum value's ToString result is the scene name given to the loader when showTitleScreen
    /// is set.
    /// </summary>
    public SceneNames titleScreenScene = SceneNames.MainMenu;
    public GameObject logo;
    public GameObject videoPublisher;
    /// <summary>
    /// Copied into interfaceToLoad by Update, right after the title scene load is requested.
    /// </summary>
    public MenuInterfaces menuToLoad;
    /// <summary>
    /// When set, the start-up interstitial is not shown, but the banner ad is still disabled and
    /// the start-up flow goes on the same way.
    /// </summary>
    public bool amazon = false;
    #endregion
    #region Managers
    SaveManager saveManger;
    ICloudSave<SavedProperties> cloudSaveManager;
    IMultilanguage textManager;
    ILogo logoManager;
    IVideo videoManager;
    ILoader assetsLoader;
    ITweenAnimation tweenAnimationManager;
    IInput inputManager;
    ISound soundManager;
    IMenuController menuController;
    GameStatus gameStatus;
    public static bool isTimeOut = false;
    private AdvertisementManager advertisementManagerAds;

    #endregion
    /// <summary>
    /// These hold copies of the inspector switches, set by SetGameManagerProperties.
    /// StartGameManager and Start read these copies, not the public fields.
    /// </summary>
    bool useCloudSave = false;
    bool useMultilanguage = false;
    internal bool useAds = false;
    bool useLogo = false, useVideo = false;

    /// <summary>
    /// These flags track start-up progress and are raised by callbacks. logoClosed starts true, so
    /// with no video or logo the first Update goes straight to the ad and scene step.
    /// ShowDeveloperLogo and ShowPublisherVideo clear it, which holds that step until the logo
    /// finishes.
    /// </summary>
    bool saveLoaded = false, languageLoaded = false, adClosed = false, videoClosed = false, logoClosed = true;

    internal LoadingDirection defaultDirection = LoadingDirection.TopToBottom;
    /// <summary>
    /// Menu code reads this back through GetInterfaceToLoad after the title scene loads.
    /// </summary>
    private MenuInterfaces interfaceToLoad;

    /// <summary>
    /// Finds the AdvertisementManager component on this object on first use and caches it. If the
    /// component is missing, every access repeats the lookup and returns null.
    /// </summary>
    public AdvertisementManager AdvertisementManagerAds
    {
        get
        {
            if (advertisementManagerAds == null)
            {
                advertisementManagerAds = gameObject.GetComponent<AdvertisementManager>();
                return advertisementManagerAds;
            }
            else
            {
                return advertisementManagerAds;
            }
        }
    }
    public static bool firstRun = false;
    public GameObject joyHandPre;
    public GameObject joyHand;

    void Start()
    {

        // GetInt returns 0 for a missing key, so this block runs once per install. It stores 1,
        // saves at once so the flag persists, and sends start-up event 1 to the Android side.
        if (PlayerPrefs.GetInt("FirstGameIn") == 0)
        {
            PlayerPrefs.SetInt("FirstGameIn", 1);
            PlayerPrefs.Save();
            Singleton<GameManager>.Instance.sendUmengEvent(1);
        }

        isComplete = false;
        Debug.Log("gameManager");

        // Resets the time scale in case an earlier scene left the game paused or slowed.
        Time.timeScale = 1;
        // The manager must outlive scene loads: Update starts the title scene load itself and
        // keeps routing input afterwards.
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DebugMessages.printToScreen = onScreenDebug;

        if ((onScreenDebug == true)) gameObject.AddComponent<DebugMessages>();
        // The flags must be copied before the managers are created and before StartGameManager
        // runs, because its checks read the copies.
        SetGameManagerProperties(cloudSave, multilanguage, showLogo, showVideo);
        if (cloudSave == true) SetCloudSaveManager(new CloudSaveManager());
        if (multilanguage == true) SetTextManager(new TextManager());
        if (showLogo == true) SetLogoManger(gameObject.AddComponent<LogoManager>());
        if (showVideo == true) SetVideoManager(gameObject.AddComponent<VideoManager>());
        // The save, loader, tween, input, text and sound managers are created every time. The text
        // manager is set here even when multilanguage is off, which replaces any text manager set
        // above.
        SetSaveManager(new SaveManager());
        SetAssetLoader(gameObject.AddComponent<AssetsLoaderManager>());
        SetTweenAnimation(new TweenManager());
        SetInputManager(gameObject.AddComponent<InputManager>());
        SetTextManager(new TextManager());
        SetSoundManager(gameObject.AddComponent<SoundManager>());
        


        // The text table must be read before StartGameManager, because that method ends by
        // choosing a language on this text manager.
        textManager.ReadXML("GameTextXML");
        StartGameManager();
        // A video chains into the logo through EndPublisherVideo, so only one of the two starts
        // here. Both clear logoClosed, which keeps Update waiting.
        if (useVideo == true) ShowPublisherVideo();
        else if (useLogo == true) ShowDeveloperLogo();

    }
    void OnEneble()
    {
      
    }
    /// <summary>
    /// Detaches the load and logo handlers from the service objects. The null checks are needed
    /// because the logo manager is set to null once its animation completes.
    /// </summary>
    private void OnDisable()
    {
        if (saveManger != null) saveManger.onLoadingDone -= LocalLoadingIsDone;

        if (logoManager != null)
        {
            logoManager.onLogoAnimationComplete -= LogoAnimationIsComplete;
        }
    }

    /// <summary>
    /// Copies the four start-up switches. Call it before StartGameManager so that the checks and
    /// the load path match the chosen options.
    /// </summary>
    public void SetGameManagerProperties(bool _useCloudSave, bool _useMultilanguage, bool _useLogo, bool _useVideo)
    {
        useCloudSave = _useCloudSave;
        useMultilanguage = _useMultilanguage;
        useLogo = _useLogo;
        useVideo = _useVideo;
    }
    public void SetSaveManager(SaveManager _saveManager)
    {
        saveManger = _saveManager;
    }
    public SaveManager GetSaveManager()
    {
        return saveManger;
    }
    public void SetAssetLoader(ILoader _assetLoader)
    {
        assetsLoader = _assetLoader;
    }
    /// <summary>
    /// Like the other Get methods here, this only logs when its service is missing and still
    /// returns null, so callers must check the result.
    /// </summary>
    public ILoader GetAssetLoader()
    {
        if (assetsLoader == null)
        {
            Debug.Log(this + "assetsLoader is null");

        }
        return assetsLoader;
    }
    public void SetTweenAnimation(ITweenAnimation _tweenAnimation)
    {
        tweenAnimationManager = _tweenAnimation;
    }
    public ITweenAnimation GetTweenAnimationManager()
    {
        if (tweenAnimationManager == null)
        {
            Debug.Log(this + "tweenAnimationManager is null");

        }
        return tweenAnimationManager;
    }
    public void SetCloudSaveManager(ICloudSave<SavedProperties> _saveManager)
    {
        cloudSaveManager = _saveManager;
    }
    public ICloudSave<SavedProperties> GetCloudSaveManager()
    {
        if (cloudSaveManager == null)
        {
            Debug.Log(this + "cloudSaveManager is null");

        }
        else
        {
            Debug.Log(this + "cloudSaveManager is valid");
        }
        return cloudSaveManager;
    }
    public void SetTextManager(IMultilanguage _textManager)
    {
        textManager = _textManager;
    }
    public IMultilanguage GetTextmanager()
    {
        if (textManager == null)
        {
            Debug.Log(this + "textManager is null");

        }
        return textManager;
    }
    public void SetLogoManger(ILogo _logoManager)
    {
        logoManager = _logoManager;

    }
    public ILogo GetLogoManager()
    {
        return logoManager;
    }
    public void SetVideoManager(IVideo _videoManager)
    {
        videoManager = _videoManager;

    }
    public IVideo GetVideoManager()
    {
        if (videoManager == null)
        {
            Debug.Log(this + "videoManager is null");

        }
        else
        {
            Debug.Log(this + "logoManager is valid");
        }
        return videoManager;
    }
    public void SetInputManager(IInput _inputManager)
    {
        inputManager = _inputManager;
    }
    public IInput GetInputManager()
    {
        if (inputManager == null)
        {
            Debug.Log(this + "inputManager is null");

        }
        return inputManager;
    }

    public void SetSoundManager(ISound _soundManager)
    {
        soundManager = _soundManager;

    }
    public ISound GetSoundManager()
    {
        if (soundManager == null)
        {
            Debug.Log(this + "soundManager is null");

        }
        return soundManager;
    }

    public void SetMenuManager(IMenuController _menuController)
    {
        menuController = _menuController;
    }
    public IMenuController GetMenuManager()
    {
        if (menuController == null)
        {
            Debug.Log(this + "menuController is null");

        }
        return menuController;
    }
    public void SetGameStatus(GameStatus _gameStatus)
    {
        gameStatus = _gameStatus;
    }
    public GameStatus GetGameStatus()
    {
        return gameStatus;
    }

    /// <summary>
    /// Checks the registered services, loads saved data and applies settings from it. A missing
    /// service is only reported through LogError, and the method carries on. Loading must come
    /// first, because every later step reads gameStatus.savedProperties, which LoadLocalData
    /// creates and fills.
    /// </summary>
    public void StartGameManager()
    {
        if (saveManger == null) Debug.LogError(this + " A valid implementation of ISave has not been set. \nPlease use SetGameManagerProperties to set one");
        if (assetsLoader == null) Debug.LogError(this + " A valid implementation of ILoader has not been set. \nPlease use SetGameManagerProperties to set one");
        if (useCloudSave == true && cloudSaveManager == null) Debug.LogError(this + " A valid implementation of IcloudSave has not been set. \nPlease use SetCloudSaveManager(ICloudSave<int> _saveManager) to set one");
        if (useMultilanguage == true && textManager == null) Debug.LogError(this + " A valid implementation of IMultilanguage has not been set. \nPlease use SetTextManager(IMultilanguage _textManager) to set one");
        if (useLogo == true && logoManager == null) Debug.LogError(this + " A valid implementation of ILogo has not been set. \nPlease use SetLogoManger(ILogo _logoManager) to set one");

        DebugMessages.Write("Start game manager");

        // The cloud path also starts a local load, so gameStatus is filled on both paths before
        // the next line reads it.
        if (useCloudSave == true)
        {
            LoadCloudData();
        }
        else
        {
            LoadLocalData();
        }



        // The saved showAds value decides whether Update shows the start-up interstitial.
        useAds = gameStatus.savedProperties.showAds;

        // Muting passes zero for both volumes instead of the saved levels. The sound manager is
        // attached to the GUI camera's object, so that camera must exist by this point.
        if (muteSound == false)
        {
            soundManager.InitializeSoundManager(CameraManagerGlobal.guiCamera.gameObject, gameStatus.savedProperties.fxVolume, gameStatus.savedProperties.musicVolume, gameObject.GetComponent<AllSounds>());
        }
        else
        {
            soundManager.InitializeSoundManager(CameraManagerGlobal.guiCamera.gameObject, 0, 0, gameObject.GetComponent<AllSounds>());
        }


        // Without multilanguage, the language step counts as done at once.
        if (useMultilanguage == true)
        {
            SetCurrentLanguage();
        }
        else
        {
            languageLoaded = true;
        }
        SetCurrentQuality();

        InstantiateGamePlugins();

        // A value of -1 marks a language that was never chosen. It is replaced by the detected
        // device language and stored, then the stored value is applied. This runs after
        // SetCurrentLanguage, so the language in effect at the end is the saved or detected one.
        if (gameStatus.savedProperties.language == -1)
        {
            gameStatus.savedProperties.language = (int)LanguageDetection.GetDeviceLanguage();
        }
        textManager.SetCurrentLanguage((SuportedLanguages)gameStatus.savedProperties.language);
    }

    public void SetInterfaceToLoad(MenuInterfaces _interfaceToLoad)
    {
        interfaceToLoad = _interfaceToLoad;
    }
    public MenuInterfaces GetInterfaceToLoad()
    {
        return interfaceToLoad;
    }

    /// <summary>
    /// Routes input every frame, then runs the one-shot start-up steps. Each step clears its own
    /// flag before acting, so it runs once each time the flag is raised.
    /// </summary>
    void Update()
    {
        detectPressedKeyOrButton();
        // Example: with no logo or video, logoClosed is still true on the first frame. The ad step
        // runs and raises videoClosed, and the same frame goes on to load the title scene or
        // schedule StartFromAnotherScene.
        if (logoClosed == true)
        {
            logoClosed = false;
            // Both ad branches disable the banner and raise both closed flags at once, so scene
            // loading does not wait for the interstitial to close.
            if (useAds == true)
            {
                if (amazon)
                {
                    adClosed = true;
                    videoClosed = true;
                    AdmobAd.Instance().DisableAd();
                }
                else
                {

                    Debug.Log("SHOW FULL SCREEN AD");
                    AdvertisementManagerAds.ShowInterstitial();
                    adClosed = true;
                    videoClosed = true;
                    AdmobAd.Instance().DisableAd();
                }

            }
            else
            {
                adClosed = true;
                videoClosed = true;
            }
        }
        if (videoClosed == true)
        {
            videoClosed = false;
            // When this is not the first scene, the loader is told an interface was loaded one
            // second later. Invoke finds the method by its name string, so renaming
            // StartFromAnotherScene would break this call without a compile error.
            if (showTitleScreen)
            {
                DebugMessages.Write("Show Title Screen");
                showCinematic = gameStatus.savedProperties.showCinematic;
                assetsLoader.LoadNewScene(titleScreenScene.ToString(), true, LoadingDirection.Default);
                SetInterfaceToLoad(menuToLoad);

            }
            else
            {
                Debug.Log("NOT FIRST SCENE");
                Invoke("StartFromAnotherScene", 1);
            }
        }
    }

    void OnUserLoggedIn()
    {
    }

    /// <summary>
    /// Reached through the Invoke in Update. It passes null as the loaded interface.
    /// </summary>
    void StartFromAnotherScene()
    {
        assetsLoader.TriggerInterfaceWasLoadedEvent(null);
    }
    /// <summary>
    /// EndPublisherVideo is subscribed before playback starts, so the completion event is caught,
    /// and the logo follows the video.
    /// </summary>
    void ShowPublisherVideo()
    {
        logoClosed = false;
        videoManager.onVideoComplete += EndPublisherVideo;
        videoManager.ShowVideo();

    }


    void EndPublisherVideo()
    {
        ShowDeveloperLogo();
    }

    /// <summary>
    /// Creates the logo prefab, then waits for the logo manager's completion event.
    /// LogoAnimationIsComplete raises logoClosed, which lets the next Update step run.
    /// </summary>
    void ShowDeveloperLogo()
    {
        logoClosed = false;
        Instantiate(logo);
        logoManager.onLogoAnimationComplete += LogoAnimationIsComplete;
        logoManager.ShowLogo();
    }

    /// <summary>
    /// Initialises a plugin once at start-up, after quality and sound settings have been applied.
    /// </summary>
    void InstantiateGamePlugins()
    {
        DebugMessages.Write("Instantiate game plugins");
        Unibiller.Initialise();
    }

    /// <summary>
    /// A value of -1 marks an undetected language: it is set from the device and reported through
    /// GA.API.Design.NewEvent. The text manager is then set to SuportedLanguages.CN whatever was
    /// detected. StartGameManager applies the stored language afterwards.
    /// </summary>
    void SetCurrentLanguage()
    {
        if (gameStatus.savedProperties.language == -1)
        {
            gameStatus.savedProperties.language = (int)LanguageDetection.GetDeviceLanguage();
            GA.API.Design.NewEvent("LanguageDetected:" + (SuportedLanguages)gameStatus.savedProperties.language);
        }

        textManager.SetCurrentLanguage(SuportedLanguages.CN);
    }
    /// <summary>
    /// A value of -1 marks an undetected quality. A GPU check picks level 1 or 0, which is stored
    /// in the saved properties and reported as an event. The stored level is then applied, and true
    /// lets expensive changes such as anti-aliasing take effect at once.
    /// </summary>
    void SetCurrentQuality()
    { 
        if (gameStatus.savedProperties.quality == -1)
        {
            if (DeviceChecking.GPUCapability() == true)
            {
                DebugMessages.Write("HIGH QUALITY");
                gameStatus.savedProperties.quality = 1;
                GA.API.Design.NewEvent("QualityDetected:High");
            }
            else
            {
                DebugMessages.Write("LOW QUALITY");
                gameStatus.savedProperties.quality = 0;
                GA.API.Design.NewEvent("QualityDetected:Low");
            }
        }
        DebugMessages.Write("QUALITY: " + gameStatus.savedProperties.quality);
        QualitySettings.SetQualityLevel(gameStatus.savedProperties.quality, true);

    }

    /// <summary>
    /// Listens for the cloud result, then loads local data straight away, so the game can start
    /// before the cloud answers.
    /// </summary>
    void LoadCloudData()
    {
        cloudSaveManager.onCloudLoadingDone += CloudLoadingIsDone;
        LoadLocalData();
    }

    /// <summary>
    /// Each call builds a new GameStatus and discards any earlier one. It fills it from two Load
    /// calls on the same save manager: its default ISave result and its ISave&lt;SavedPacks&gt;
    /// result. The handler is attached before loading so that a completion raised during Load is
    /// caught.
    /// </summary>
    void LoadLocalData()
    {

        saveManger.onLoadingDone += LocalLoadingIsDone;
        SetGameStatus(new GameStatus());
        gameStatus.LoadGameStatus(saveManger.Load(), ((ISave<SavedPacks>)saveManger).Load());
    }

    /// <summary>
    /// Raises videoClosed, detaches itself, destroys the video and drops the reference. After that,
    /// GetVideoManager returns null.
    /// </summary>
    void VideoIsComplete()
    {
        DebugMessages.Write("Video closed event received ");
        videoClosed = true;
        videoManager.onVideoComplete -= VideoIsComplete;
        videoManager.DestroyVideo();
        videoManager = null;
    }
    /// <summary>
    /// Lets the start-up chain in Update continue. logoManager is set to null after detaching, so
    /// OnDisable skips it and GetLogoManager returns null from then on.
    /// </summary>
    void LogoAnimationIsComplete()
    {
        DebugMessages.Write("Logo closed event received ");
        logoClosed = true;
        logoManager.onLogoAnimationComplete -= LogoAnimationIsComplete;
        logoManager.DestroyLogo();
        logoManager = null;
    }
    /// <summary>
    /// Records that language setup has finished. The error value is only logged.
    /// </summary>
    void LanguageSetIsDone(LanguageMessages error)
    {

        DebugMessages.Write("Language set event received ->" + error);
        languageLoaded = true;

    }
    /// <summary>
    /// Detaches first, so the handler runs once per subscription. Any result other than NoError
    /// reloads local data, which replaces gameStatus with a new one.
    /// </summary>
    void CloudLoadingIsDone(LoadMessages error)
    {
        cloudSaveManager.onCloudLoadingDone -= CloudLoadingIsDone;
        DebugMessages.Write("cloud load event received-> " + error);
        if (error != LoadMessages.NoError)
        {
            //The cloud wasn't loaded, we load the local data;
            LoadLocalData();
        }
        else
        {
            saveLoaded = true;
        }
    }
    /// <summary>
    /// Marks the save as loaded only on NoError. On any error, saveLoaded stays false, but the
    /// handler is still detached.
    /// </summary>
    void LocalLoadingIsDone(LoadMessages error)
    {
        saveManger.onLoadingDone -= LocalLoadingIsDone;
        DebugMessages.Write("load event received-> " + error);
        if (error == LoadMessages.NoError)
        {
            saveLoaded = true;
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Navigation state shared with the menu controllers. canMove controls only cursor movement,
    /// not the OK or back handling. buttonIndex indexes boxButtonList for panels that have no move
    /// method of their own.
    /// </summary>
    public static bool useCameraMotion = false;
    public static bool useSlowMotion = false;
    public static bool canMove = true;
    [UnityEngine.HideInInspector]
    public static List<Transform> boxButtonList = new List<Transform>();
    public static int buttonIndex = 0;
    public static bool canClick = false;
    public static bool isComplete = false;
    /// <summary>
    /// Chooses which controller receives input. It starts at TitleScreen, and the InGame value
    /// turns key polling off.
    /// </summary>
    public static PanelType curPanel = PanelType.TitleScreen;

    public static bool canParse = true;
    public static bool canExit = true;
    /// <summary>
    /// Called from Update once per frame. Each key is tested separately, so two arrows pressed in
    /// the same frame give two moves, in the order left, right, up, down.
    /// </summary>
    public void detectPressedKeyOrButton()
    {

        if (curPanel == PanelType.InGame)
                return;
        // When canClick is false, every key is ignored, including back.
        if (!canClick) return;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Debug.Log("KeyCode down: LeftArrow");
            JoyHandHandler(JoyHandType.JoyHand_Left);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Debug.Log("KeyCode down: RightArrow");
            JoyHandHandler(JoyHandType.JoyHand_Right);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Debug.Log("KeyCode down: UpArrow");
            JoyHandHandler(JoyHandType.JoyHand_Up);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Debug.Log("KeyCode down: DownArrow");
            JoyHandHandler(JoyHandType.JoyHand_Down);
        }
        // OK is accepted from joystick button 0, this raw key code or Return. Each one sends
        // JoyHand_Ok with isPressOK set to true.
        KeyCode Confirm = (KeyCode)10;
        if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(Confirm) || Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("KeyCode down: Confirm");
            JoyHandHandler(JoyHandType.JoyHand_Ok, true);
        }
        // Escape is the back key. isPressOK stays false, so the panel switch below handles it as
        // back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            JoyHandHandler(JoyHandType.JoyHand_Back);
        }
    }

    /// <summary>
    /// Works in two stages. First, when canMove is set, the direction goes to the current panel's
    /// own move method or, for other panels, steps buttonIndex. Second, whatever canMove says, the
    /// panel's hand pointer is refreshed and OK or back is passed on, where true means back and
    /// false means OK.
    /// </summary>
    public void JoyHandHandler(JoyHandType handType, bool isPressOK = false)
    {
        if (canMove)
        {
            if (curPanel == PanelType.UpGrade2)
            {
                Upgrades2Controller.Instance.MoveUpgrade1(handType);
            }
            else if (curPanel == PanelType.UpGrade1)
            {
                Upgrades1View.Instance.transform.GetComponent<Upgrades1Controller>().MoveUpgrade(handType);
            }
            else if (curPanel == PanelType.UpGrade2Buy)
            {
                Upgrades2Controller.Instance.MoveUpgrade1Buy(handType);
            }


            else if (curPanel == PanelType.Skin)
            {
                Upgrades2Controller.Instance.MoveSkin(handType);
            }

            else if (curPanel == PanelType.SkinBuy)
            {
                Upgrades2Controller.Instance.MoveSkinBuy(handType);
            }
            else if (curPanel == PanelType.Setting1)
            {
                SettingsController.Instance.MoveSetting1(handType);
            }
            else if (curPanel == PanelType.Setting2)
            {
                SettingsController.Instance.MoveSetting2(handType);
            }
            else if (curPanel == PanelType.Shop)
            {
                ShopController.Instance.MoveShop(handType);
            }
            else if (curPanel == PanelType.LevelSelect1)
            {
                SelectLevelController.Instance.MoveLevel1(handType);
            }
            else
            {
                // Fallback for panels without a move method: left and up decrement, right and down
                // increment, kept within 0 to Count-1. Example: with three buttons and buttonIndex
                // 2, Right leaves it at 2. With an empty list, Count-1 is -1, so it never
                // increments. OK and Back match no case and leave it unchanged.
                switch (handType)
                {
                    case JoyHandType.JoyHand_Left:
                    case JoyHandType.JoyHand_Up:
                        if (buttonIndex > 0)
                        {
                            buttonIndex--;
                        }
                        break;
                    case JoyHandType.JoyHand_Right:
                    case JoyHandType.JoyHand_Down:
                        if (buttonIndex < (boxButtonList.Count - 1))
                        {
                            buttonIndex++;
                        }
                        break;
                }
            }
        }


        // This runs for every key, so moves also refresh the pointer. Panels without a case here
        // get no hand update and no OK or back handling.
        switch (curPanel)
        {
            // Title screen
            case PanelType.TitleScreen:
                TitleScreenView.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    TitleScreenView.Instance.JoyHandOK(false);
                }
                break;
            // Quit game confirmation popup
            case PanelType.ExitGamePop:
                ExitConfirmationPopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    ExitConfirmationPopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    ExitConfirmationPopup.Instance.JoyHandOK(true);
                }
                break;
            // Setting 1 - BGM
            case PanelType.Setting1:
                // Setting1 and Setting2 map to JoyHandOK1 and JoyHandOK2 on SettingsController.
                SettingsController.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    SettingsController.Instance.JoyHandOK1(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    SettingsController.Instance.JoyHandOK1(true);
                }
                break;
            // Setting 2 - Button
            case PanelType.Setting2:
                SettingsController.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    SettingsController.Instance.JoyHandOK2(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    SettingsController.Instance.JoyHandOK2(true);
                }
                break;
            // UpdateGrade 1 - Car list
            case PanelType.UpGrade1:
                Upgrades1View.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    Upgrades1View.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    Upgrades1View.Instance.JoyHandOK(true);
                }
                break;
            // UpdateGrade 2 - Main
            case PanelType.UpGrade2:
                // The four upgrade-screen states share one pointer update but map to JoyHandOK1 to
                // JoyHandOK4 on Upgrades2Controller: main, skin, main buy and skin buy.
                Upgrades2Controller.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    Upgrades2Controller.Instance.JoyHandOK1(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    Upgrades2Controller.Instance.JoyHandOK1(true);
                }
                break;
            // UpdateGrade 2 - Skin
            case PanelType.Skin:
                Upgrades2Controller.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    Upgrades2Controller.Instance.JoyHandOK2(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    Upgrades2Controller.Instance.JoyHandOK2(true);
                }
                break;
            // UpdateGrade 2 - Main Buy Button
            case PanelType.UpGrade2Buy:
                Upgrades2Controller.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    Upgrades2Controller.Instance.JoyHandOK3(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    Upgrades2Controller.Instance.JoyHandOK3(true);
                }
                break;
            // UpdateGrade 2 - Skin Buy Button
            case PanelType.SkinBuy:
                Upgrades2Controller.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    Upgrades2Controller.Instance.JoyHandOK4(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    Upgrades2Controller.Instance.JoyHandOK4(true);
                }
                break;
            // Credit
            case PanelType.Credit:
                // Credits treat OK and back the same way, calling the one parameterless JoyHandOK.
                CreditsScript.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    CreditsScript.Instance.JoyHandOK();
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    CreditsScript.Instance.JoyHandOK();
                }
                break;
            // Select Level - Left Arrow
            case PanelType.LevelSelect1:
                // The three level-select states map to JoyHandOK1, 2 and 3 on
                // SelectLevelController. Only LevelSelect1 also has its own move method above;
                // LevelSelect2 and LevelSelect3 move through buttonIndex.
                SelectLevelController.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    SelectLevelController.Instance.JoyHandOK1(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    SelectLevelController.Instance.JoyHandOK1(true);
                }
                break;
            // Select Level - Grid
            case PanelType.LevelSelect2:
                SelectLevelController.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    SelectLevelController.Instance.JoyHandOK2(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    SelectLevelController.Instance.JoyHandOK2(true);
                }
                break;
            // Select Level - Right Arrow
            case PanelType.LevelSelect3:
                SelectLevelController.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    SelectLevelController.Instance.JoyHandOK3(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    SelectLevelController.Instance.JoyHandOK3(true);
                }
                break;
            // GamePausePop - Main Menu
            case PanelType.GamePausePop:
                InGameMenuPopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    InGameMenuPopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    InGameMenuPopup.Instance.JoyHandOK(true);
                }
                break;
            // GameFailPop - Restart
            case PanelType.GameFailPop:
                OutOfTimePopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    OutOfTimePopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    OutOfTimePopup.Instance.JoyHandOK(true);
                }
                break;
            // InGameLevelCompletedPopUp - Next Level
            case PanelType.GameSuccessPop:
                InGameLevelCompletedPopUp.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    InGameLevelCompletedPopUp.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    InGameLevelCompletedPopUp.Instance.JoyHandOK(true);
                }
                break;
            // FreeSkinPopup - OK
            case PanelType.FreeSkinPop:
                FreeSkinPopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    FreeSkinPopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    FreeSkinPopup.Instance.JoyHandOK(true);
                }
                break;
            // FreeUpgradePopup - OK
            case PanelType.FreeUpGradePop:
                FreeUpgradePopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    FreeUpgradePopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    FreeUpgradePopup.Instance.JoyHandOK(true);
                }
                break;
            // StoryTellingPopup - OK
            case PanelType.StoryTellPopup:
                StoryTellingPopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    StoryTellingPopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    StoryTellingPopup.Instance.JoyHandOK(true);
                }
                break;
            // TutorialPopup -OK
            case PanelType.TutorialPop:
                TutorialPopup.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    TutorialPopup.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    TutorialPopup.Instance.JoyHandOK(true);
                }
                break;
            // Shop Buy Button
            case PanelType.Shop:
                ShopController.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    ShopController.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    ShopController.Instance.JoyHandOK(true);
                }
                break;
            // Info PopUp OK
            case PanelType.InfoPop:
                InfoPopUp.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    InfoPopUp.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    InfoPopUp.Instance.JoyHandOK(true);
                }
                break;
            // FirstGuide OK
            case PanelType.FirstGuidePop:
                GuidePop.Instance.UpdateHandPosition();
                if (isPressOK)
                {
                    GuidePop.Instance.JoyHandOK(false);
                }
                else if (handType == JoyHandType.JoyHand_Back)
                {
                    GuidePop.Instance.JoyHandOK(true);
                }
                break;

        }
    }


    /// <summary>
    /// Calls the Java method of the same name on the current Android activity, passing the index
    /// and three extra strings. The using declarations release the Java references when the method
    /// returns. It relies on the Android player's UnityPlayer class and its currentActivity.
    /// </summary>
    public void sendUmengEvent(int index, string ext0 = "", string ext1 = "", string ext2 = "")
    {
        Debug.Log("进了，event" + index);
        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("sendUmengEvent", index, ext0, ext1, ext2);
    }

    /// <summary>
    /// Asks the current Android activity to run its Exit method, by the same Java route as
    /// sendUmengEvent.
    /// </summary>
    public void ExitGame()
    {

        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Exit");
    }





    /// <summary>
    /// The six inputs that key polling produces: four directions, OK and back.
    /// </summary>
    public enum JoyHandType
    {
        JoyHand_Left,
        JoyHand_Right,
        JoyHand_Up,
        JoyHand_Down,
        JoyHand_Ok,
        JoyHand_Back
    }


}
