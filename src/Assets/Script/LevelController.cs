/*
 * Runs one level. A coroutine waits for the game status, the camera manager and the asset loader,
 * then adds the car's components to "Truck" and restores the level's coins from the save. The
 * truck stays hidden until the loader reports an interface loaded. At that point the truck
 * reappears, and either a countdown animation or a direct resume builds the HUD and starts the
 * level timer. The car's finish and death events lead to LevelComplete and LevelFailed, which save
 * progress and open popups. Public static fields hold per-run values such as coins, XP, car life
 * and whether the car is stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelController : Singleton<LevelController>, ILevelController
{
    public delegate void CarScriptChanged(GenericCar currentCar);
    /// <summary>
    /// Static event. During initialization SetCurrentCar subscribes to it, so any car script
    /// reported through TriggerCarScriptChangedEvent becomes the car that receives input and whose
    /// finish and death events are handled.
    /// </summary>
    public static event CarScriptChanged onCarScriptChanged;
    public static int restartsToShowAd = 3;
    private ICar playerController;
    private IPlayerInput playerInputController;
    private ILoader loader;
    private InGameInterfaceController inGameInterface;
    private TransformController transformController;
    private CarTransformManager carTransformManager;
    private CarScriptsManager carScriptsManager;
    private TimeManager timeManager;
    private InGameCameraManager cameraManager;
    public TutorialManager tutorialManager;
    private GameStatus gameStatus;
    public static SpecialSounds coinsSound = new SpecialSounds(SoundNames.Collectables_Coin);

    public static int xpLocal;
    public static int coinsLocal;
    public static bool carDead;
    public static float carLife;
    public static bool stopCar;

    private GameObject counter;
    private bool showCounter = true;
    private bool startGame;
    private bool isCounting;
    private Animator counterAnimator;
    /// <summary>
    /// Number of Update calls to skip after the countdown is created, before its animator is
    /// enabled and polled. StartTimeCounter sets it to 1.
    /// </summary>
    private int framesToInitiate;

    public static int nrOfRestarts;
    internal GameObject gunMuzzle;
    private GameObject playerGo;

    internal GameObject inGameInterfaceGo;
    private float levelTime;
    /// <summary>
    /// Running average in which each new HUDFPS.FPS sample weighs one half, so older samples fade
    /// quickly. LevelComplete reports it in buckets.
    /// </summary>
    private float averageFPS;
    public static float timeForColectCoins;
    public static float pitchForColectCoins;
    private CurrentLevelProperties currentLevelProperties = new CurrentLevelProperties();
    private CurrentLevelProperties oldLevelProperties = new CurrentLevelProperties();

    private GameObject bodyCar;
    private GameObject wheelsCar;
    private SkinnedMeshRenderer[] meshRenderer;
    public static bool outOfTime = false;
    public static GameObject arrow;

    public void TriggerCarScriptChangedEvent(GenericCar currentCar)
    {
        // With no subscribers the event is null, so raising it without this check would throw.
        if (onCarScriptChanged != null)
        {
            onCarScriptChanged(currentCar);
        }
    }

    private void Start()
    {   
        carLife = 100;
        averageFPS = 0;
        // Static, so the count keeps growing across level loads for as long as the app runs.
        nrOfRestarts++;
        StartCoroutine(InitializeLevelController());
    }

    private IEnumerator InitializeLevelController()
    {
        // Time.timeScale is global and outlives scene loads. PauseGame and the tutorial slow-down
        // lower it, so it is reset here before anything waits on frames.
        Time.timeScale = 1;

        // Music is chosen by which of the named scene objects exists. Any exception from the sound
        // manager is swallowed so initialization continues.
        try
        {
            if (GameObject.Find("Desert"))
            {
                GameManager.Instance.GetSoundManager().AddLoopSound(SoundNames.InGame_MusicDesert, true, true);
            }
            if (GameObject.Find("Forest"))
            {
                GameManager.Instance.GetSoundManager().AddLoopSound(SoundNames.InGame_MusicForest, true, true);
            }
            if (GameObject.Find("Vulcan"))
            {
                GameManager.Instance.GetSoundManager().AddLoopSound(SoundNames.InGame_MusicVulcan, true, true);
            }
        }
        catch
        {
        }

        carDead = false;
        stopCar = false;
        playerGo = GameObject.Find("Truck");

        if (playerGo == null)
        {
            Debug.LogError("You don`t have a truck. Check again your scene");
            Debug.Break();
        }

        gameStatus = GameManager.Instance.GetGameStatus();
        // Each wait loop polls once per frame and has no timeout. The coroutine stays here until
        // the dependency appears.
        while (gameStatus == null)
        {
            gameStatus = GameManager.Instance.GetGameStatus();
            yield return null;
        }

        cameraManager = GameObject.Find("MainCameraHolder")?.GetComponent<InGameCameraManager>();
        while (cameraManager == null)
        {
            cameraManager = GameObject.Find("MainCameraHolder")?.GetComponent<InGameCameraManager>();
            yield return null;
        }

        loader = GameManager.Instance.GetAssetLoader();
        while (loader == null)
        {
            loader = GameManager.Instance.GetAssetLoader();
            yield return null;
        }
        CameraManagerGlobal.mainCamera = GameObject.Find("Main Camera").camera;
        timeManager = gameObject.AddComponent<TimeManager>();

        tutorialManager = gameObject.AddComponent<TutorialManager>();

        transformController = playerGo.transform.FindChild("Body").gameObject.AddComponent<TransformController>();

        // Retried once per frame until it reports success.
        while (!transformController.InitializeTransformController(0))
        {
            transformController.InitializeTransformController(0);
            yield return null;
        }

        bodyCar = playerGo.transform.FindChild("Body").gameObject;
        wheelsCar = playerGo.transform.FindChild("Wheels").gameObject;


        carTransformManager = playerGo.AddComponent<CarTransformManager>();
        playerInputController = playerGo.AddComponent<PlayerInputController>();
        carScriptsManager = playerGo.AddComponent<CarScriptsManager>();

        // Subscribed only after the car components are added to the truck.
        onCarScriptChanged += SetCurrentCar;

        GameManager.Instance.GetSoundManager().AddSpecialSound(coinsSound, true);
        // Registered silent and non-looping.
        coinsSound.audioSource.volume = 0;
        coinsSound.audioSource.loop = false;

        currentLevelProperties = gameStatus.GetCurretnLevelProperties();

        // Sends the "LevelStarted" analytics event only on the first play of a level, then marks
        // the level so later starts skip it.
        if (!gameStatus.IsFirstPlay(currentLevelProperties))
        {
            GA.API.Design.NewEvent("LevelStarted:" + Application.loadedLevelName);
            gameStatus.SetFirstPlay(currentLevelProperties);
        }
        // Replays are counted only while the level is still unfinished.
        if (!gameStatus.LevelIsDone(currentLevelProperties))
        {
            gameStatus.IncreaseReplays(currentLevelProperties);
        }
        levelTime = gameStatus.AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].levelTime;

        //  startiere timerul in pauza
        timeManager.StartTimer(levelTime);
        // The timer is configured and left paused. ResumeTime, called from ResumeMainGame, starts
        // it once the countdown ends.
        timeManager.SetPositiveOrNegativeCounter(false);
        timeManager.PauseTimer();

        UpdateCoinsInLevel();

        // StartGame clears stopCar, and the next line sets it again. As a result startGame lets
        // input through while the car stays flagged as stopped until ResumeMainGame.
        StartGame();
        stopCar = true;
        // Fires on the next interface-loaded event from the loader. StartCountingGame unsubscribes
        // itself on the first call.
        loader.onInterfaceWasLoaded += StartCountingGame;


        // Hides the truck: skinned meshes off, rigidbody kinematic, wheels inactive.
        // TeleportParticles undoes all three.
        meshRenderer = bodyCar.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skin in meshRenderer)
        {
            skin.enabled = false;
        }
        playerGo.rigidbody.isKinematic = true;
        wheelsCar.SetActive(false);

        gunMuzzle = Resources.Load("Particles/GunMuzzle") as GameObject;

        // The indices are copied into a separate instance. This keeps the level just played
        // available after UnlockNextLevel, whatever happens to the object returned by
        // GetCurretnLevelProperties.
        oldLevelProperties.currentLevel = currentLevelProperties.currentLevel;
        oldLevelProperties.currentWorld = currentLevelProperties.currentWorld;
        oldLevelProperties.currentPack = currentLevelProperties.currentPack;
    }

    /// <summary>
    /// Destroys every TimeBonus object on each start. An empty saved coin list, whether never
    /// recorded or emptied, is treated as a first visit: every coin named "Coins" is recorded and
    /// none are removed. Otherwise a coin is kept only if its position matches a saved one. For
    /// example, with saved A and B and scene coins at A, B and C, C is destroyed.
    /// </summary>
    private void UpdateCoinsInLevel()
    {
        var coinsGo = GameObject.FindGameObjectsWithTag("Coins");
        var timeBonuses = GameObject.FindGameObjectsWithTag("TimeBonus");
        for (var i = 0; i < timeBonuses.Length; i++)
        {
            Destroy(timeBonuses[i]);
        }
        List<Vector3> remainingCoins = gameStatus.GetCoinsPosition(currentLevelProperties);

        if (remainingCoins.Count == 0)
        {
            List<float> posX = new List<float>();
            List<float> posY = new List<float>();
            List<float> posZ = new List<float>();
            for (int i = 0; i < coinsGo.Length; i++)
            {
                if (coinsGo[i].name == "Coins")
                {
                    posX.Add(coinsGo[i].transform.position.x);
                    posY.Add(coinsGo[i].transform.position.y);
                    posZ.Add(coinsGo[i].transform.position.z);
                }
            }
            // The total counts every object tagged "Coins", while the saved positions include only
            // those named exactly "Coins".
            gameStatus.SetTotalCoins(currentLevelProperties, coinsGo.Length);
            gameStatus.SetRemainingCoinsPosition(currentLevelProperties, posX, posY, posZ);
        }
        else
        {
            for (int i = coinsGo.Length - 1; i >= 0; i--)
            {
                bool coinFound = false;
                for (int j = 0; j < remainingCoins.Count; j++)
                {
                    // Unity's Vector3 == treats vectors within a tiny distance of each other as
                    // equal, so small float drift still matches.
                    if (coinsGo[i].transform.position == remainingCoins[j])
                    {
                        coinFound = true;
                        break;
                    }
                }
                if (!coinFound && coinsGo[i].name == "Coins")
                {
                    Destroy(coinsGo[i]);
                }
            }
        }
    }
    /// <summary>
    /// Snapshot of the coins still present. It is saved on completion so that collected coins stay
    /// gone on a replay.
    /// </summary>
    private void UpdateRemainingCoins()
    {
        var coinsGo = GameObject.FindGameObjectsWithTag("Coins");
        List<float> posX = new List<float>();
        List<float> posY = new List<float>();
        List<float> posZ = new List<float>();
        for (int i = 0; i < coinsGo.Length; i++)
        {
            if (coinsGo[i].name == "Coins")
            {
                posX.Add(coinsGo[i].transform.position.x);
                posY.Add(coinsGo[i].transform.position.y);
                posZ.Add(coinsGo[i].transform.position.z);
            }
        }
        gameStatus.SetRemainingCoinsPosition(currentLevelProperties, posX, posY, posZ);
    }

    private void StartCountingGame(string currentInterface)
    {
        // Unsubscribing first stops later interface-loaded events from starting another countdown.
        // This includes the one Trigger raises after the HUD is built.
        loader.onInterfaceWasLoaded -= StartCountingGame;
        if (showCounter)
        {
            StartTimeCounter();
            TeleportParticles();
        }
        else
        {
            ResumeMainGame();
        }
    }
    private void TeleportParticles()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.InGame_CarTeleport);
        GameObject particle = Instantiate(Resources.Load("Particles/TeleportTruck")) as GameObject;
        RaycastHit hit;

        // Casts straight down against the "T4MObj" layer only. With no hit, the particle keeps the
        // position it was instantiated at.
        if (Physics.Raycast(playerGo.transform.position, -Vector3.up, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("T4MObj")))
        {
            Debug.DrawRay(playerGo.transform.position, -Vector3.up, Color.green);
            particle.transform.position = hit.point;
        }

        particle.transform.eulerAngles = Vector3.zero;
        foreach (SkinnedMeshRenderer skin in meshRenderer)
        {
            skin.enabled = true;
        }
        wheelsCar.SetActive(true);
        playerGo.rigidbody.isKinematic = false;
    }
    /// <summary>
    /// Same branching as StartCountingGame but without the teleport. It removes itself from the
    /// loader's popup-closed event.
    /// </summary>
    private void StoryPopupClosed(GameObject parent)
    {
        loader.onPopupWasClosed -= StoryPopupClosed;
        if (showCounter)
        {
            StartTimeCounter();
        }
        else
        {
            ResumeMainGame();
        }
    }

    public void InitializareInterfata()
    {
        // Both StartTimeCounter (after a 2.5 s delay) and ResumeMainGame call this, so the null
        // check builds the HUD only once.
        if (inGameInterfaceGo == null)
        {
            GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.HUD_Fx);

            inGameInterfaceGo = Instantiate(Resources.Load("Interfaces/InGameInterface")) as GameObject;
            inGameInterfaceGo.transform.position = new Vector3(0f, CameraManagerGlobal.guiCamera.transform.position.y, 0f);

            inGameInterface = inGameInterfaceGo.GetComponent<InGameInterfaceController>();

            // The acceleration tutorial arrow shows once, then its saved flag is cleared.
            if (gameStatus.savedProperties.showAccTutorial)
            {
                tutorialManager.ShowAccelerationArrow(inGameInterface.accButton);
                gameStatus.savedProperties.showAccTutorial = false;
            }
            // Raises the interface-loaded event half a second after the HUD is created.
            Invoke("Trigger", 0.5f);
        }
    }
    void Trigger()
    {
        loader.TriggerInterfaceWasLoadedEvent(inGameInterfaceGo.name);

    }
    public void ShowFireArrow()
    {
        tutorialManager.ShowFireArrow(inGameInterface.fireButton);
    }
    public void StartTimeCounter()
    {
        // The countdown prefab is placed at the popup camera's height. Update polls its animator
        // until the "Done" state.
        counter = Instantiate(Resources.Load("Interfaces/TimeCounter")) as GameObject;
        counter.transform.position = new Vector3(0f, CameraManagerGlobal.popupCamera.transform.position.y, 0f);

        counterAnimator = counter.GetComponent<Animator>();
        isCounting = true;
        framesToInitiate = 1;
        Invoke("InitializareInterfata", 2.5f);
    }

    public void ResumeMainGame()
    {
        InitializareInterfata();

        if (showCounter)
        {
            // The counter exists only when showCounter is true, so it is destroyed only in that
            // case.
            Destroy(counterAnimator.gameObject);
        }

        Time.timeScale = 1;
        stopCar = false;
        ResumeTime();
    }

    public void SetCurrentCar(ICar currentCar)
    {
        // Handlers are removed from the previous car before being added to the new one, so finish
        // and death are never handled twice. The static tutorial event is removed before being
        // added again for the same reason.
        if (playerController != null)
        {
            playerController.onFinishReached -= LevelComplete;
            playerController.onCarIsDead -= LevelFailed;
        }
        GenericCar.onNextTutorial -= Tutorial;
        playerController = currentCar;
        playerController.onFinishReached += LevelComplete;
        playerController.onCarIsDead += LevelFailed;
        GenericCar.onNextTutorial += Tutorial;
    }

    private void DisableLevelController()
    {
        onCarScriptChanged -= SetCurrentCar;
    }

    /// <summary>
    /// Static events hold references to this instance, so the subscriptions are removed when it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        DisableLevelController();
        GenericCar.onNextTutorial -= Tutorial;
    }

    private void Tutorial()
    {
        // The transform tutorial shows once: its flag is cleared before the slow-down starts.
        if (gameStatus.savedProperties.showTransformTutorial)
        {
            gameStatus.savedProperties.showTransformTutorial = false;
            GameManager.canParse = false;
            StartCoroutine(SlowDownForTutorial("Tutorial_Transform"));
        }
    }

    public void ChopperTutorial()
    {
        GameManager.canParse = false;
        StartCoroutine(SlowDownForTutorial("Tutorial_Heli"));
    }

    public IEnumerator SlowDownForTutorial(string popupName)
    {
        // Time.deltaTime is itself scaled, so each step shrinks as time slows. Starting at 1 at 60
        // fps, the first step removes about 0.017. Once below 0.3, the game is paused and the
        // popup opens over the HUD.
        while (Time.timeScale > 0.3f)
        {
            Time.timeScale -= Time.deltaTime;
            yield return null;
        }
        PauseGame();
        GameManager.Instance.GetAssetLoader().LoadPopup(popupName, inGameInterfaceGo);
        inGameInterfaceGo.GetComponent<InGameInterfaceView>().DisableGenericInterfaceView();
    }

    public void ResumeWithScale()
    {
        ResumeGame();
        // ResumeGame sets 1 and this lowers it straight to 0.3, so play restarts slowly and
        // ResumeFromTutorial ramps it back up.
        Time.timeScale = 0.3f;
        StartCoroutine(ResumeFromTutorial());
    }
    private IEnumerator ResumeFromTutorial()
    {
        while (Time.timeScale < 1)
        {
            Time.timeScale += Time.deltaTime;
            // Clamped so the last step cannot overshoot, for example 0.99 + 0.02 gives 1.
            if (Time.timeScale > 1)
            {
                Time.timeScale = 1;
            }
            yield return null;
        }
    }

    private void FixedUpdate()
    {
        // The car moves here at the fixed physics rate unless slow motion is on, in which case
        // Update moves it instead. Only one of the two runs for a given setting.
        if (!GameManager.useSlowMotion)
        {
            timeForColectCoins += Time.deltaTime;
            if (startGame && (playerController != null))
            {
                playerController.Move(playerInputController.GetInput());
            }
        }

    }

    private void Update()
    {
        // For example, an average of 30 and a current reading of 60 give 45.
        averageFPS = (averageFPS + HUDFPS.FPS) / 2f;

        if (GameManager.useSlowMotion && startGame && (playerController != null))
        {
            playerController.Move(playerInputController.GetInput());
        }
        if (isCounting)
        {
            if (framesToInitiate > 0)
            {
                framesToInitiate--;
            }
            else
            {
                counterAnimator.enabled = true;
                counter.SetActive(true);
                // The countdown ends when the animator's base layer reaches the "Done" state.
                // Resuming then restores time scale, the car and the timer.
                if (counterAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Done"))
                {
                    isCounting = false;
                    ResumeMainGame();
                    framesToInitiate = 1;
                }
            }
        }
    } 
    public TimeManager GetTimeManager()
    {
        return timeManager;
    }

    public IPlayerInput GetPlayerInputController()
    {
        return playerInputController;
    }

    public ICar GetPlayerController()
    {
        return playerController;
    }


    public TransformController GetTransformController()
    {
        return transformController;
    }

    public void StartGame()
    {
        startGame = true;
        stopCar = false;
    }

    public void ResumeTime()
    {
        timeManager.ResumeTimer();
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    public void ResumeGameWithCounter()
    {
        // With the counter, time scale is restored only later, when the countdown animation
        // finishes and ResumeMainGame runs.
        if (showCounter)
        {
            StartTimeCounter();
        }
        else
        {
            DebugMessages.Write("TIME SCALE 1");
            Time.timeScale = 1;
        }
    }

    private void SetTargetNull()
    {
        // Starts transform 0 on the car. The camera is switched only while the car is alive.
        carTransformManager.BeginTransform(0);
        if (carDead == false)
        {
            cameraManager.ChangeCamera(Keys.transformTruck);
        }
    }

    public void LevelComplete()
    {
        // Unsubscribed first so a repeated finish event cannot run completion twice.
        playerController.onFinishReached -= LevelComplete;

        if (!gameStatus.LevelIsDone(currentLevelProperties))
        {
            GA.API.Design.NewEvent("Replays:" + Application.loadedLevelName, gameStatus.GetNumberOfReplays());
        }

        // For example, an average of 25 sends "FPS:20-30".
        if (averageFPS < 10)
        {
            GA.API.Design.NewEvent("FPS:0-10");
        }
        else if (averageFPS < 20)
        {
            GA.API.Design.NewEvent("FPS:10-20");
        }
        else if (averageFPS < 30)
        {
            GA.API.Design.NewEvent("FPS:20-30");
        }
        else
        {
            GA.API.Design.NewEvent("FPS:30+");
        }

        UpdateRemainingCoins();

        // Pack 4, world 2, level 4 leads to GameComplete instead of the completion popup.
        // Otherwise the popup is skipped if time already ran out.
        if ((currentLevelProperties.currentPack == 4) && (currentLevelProperties.currentWorld == 2) && (currentLevelProperties.currentLevel == 4))
        {
            GameComplete();
        }
        else if (!outOfTime)
        {
            loader.LoadPopup(PopupNames.LevelCompleted_Popup.ToString(), gameObject);
        }

        inGameInterface.DisableVIewInterface();
        inGameInterfaceGo.SetActive(false);

        // Level coins and XP are added to the saved totals before the next level is unlocked and
        // the status is saved.
        gameStatus.savedProperties.coinsGlobal += coinsLocal;
        gameStatus.savedProperties.xpGlobal += xpLocal;

        Debug.Log("Completed level " + currentLevelProperties.currentPack + " " + currentLevelProperties.currentWorld + " " + currentLevelProperties.currentLevel);
        gameStatus.UnlockNextLevel();
        gameStatus.SaveGameStatus();
        SetTargetNull();
        stopCar = true;
    }

    public CurrentLevelProperties GetOldLevelProperties()
    {
        return oldLevelProperties;
    }

    public void GameComplete()
    {
        GameManager.canParse = false;
        // GameManager.canParse is cleared and the story popup is loaded with this object as
        // parent.
        loader.LoadPopup(PopupNames.StoryTelling_PopupLevel.ToString(), gameObject);
    }

    public void GameOver()
    {
        // Leaves the level for the game-over interface in an empty scene, then stops the car.
        loader.LoadInterfaceInNewScene(SceneNames.EmptyScene, GUIInterfaceNames.GameOver);
        stopCar = true;
        SetTargetNull();
    }

    public void LevelFailed()
    {
        // Unsubscribed first so a repeated death event cannot open the popup twice.
        playerController.onCarIsDead -= LevelFailed;
        loader.LoadPopup(PopupNames.LevelFailed_Popup.ToString(), gameObject);
        inGameInterface.DisableVIewInterface();
        inGameInterfaceGo.SetActive(false);
        stopCar = true;
        SetTargetNull();
    }
    public void OutOfTime()
    {
        if (!outOfTime)
        {
            // The static flag is set even when GameManager.isComplete causes an early return. This
            // makes LevelComplete skip its popup.
            outOfTime = true;

            if (GameManager.isComplete)
            {
                return;
            }

            inGameInterface.DisableVIewInterface();
            PauseGame();
            loader.LoadPopup(PopupNames.LevelFailedContinue_Popup.ToString(), null);
        }
    }

    public void ResumeOutOfTime()
    {
        // Time stays frozen while the counter runs. The timer is given 10 through UpdateTime, and
        // the flag is cleared so running out of time can trigger again.
        Time.timeScale = 0;
        timeManager.UpdateTime(10);
        ResumeGameWithCounter();
        outOfTime = false;
    }
    public void LoadNextGameScene()
    {
        gameStatus.savedProperties.currentNumber++;

        // currentNumber is incremented on every call. At 1 and at 3 a one-time garage tutorial is
        // flagged, guarded by its saved show flag.
        if (gameStatus.savedProperties.currentNumber == 3)
        {
            if (gameStatus.savedProperties.showSkinsPopup)
            {
                gameStatus.savedProperties.carSkins[2] = 0;
                gameStatus.savedProperties.showSkinsPopup = false;
                Upgrades2Controller.showSkinsPrefab = true;
                Upgrades2View.showSkinsTutorial = true;
            }
        }
        if(gameStatus.savedProperties.currentNumber == 1)
        {
            if (gameStatus.savedProperties.showUpgradesPopup)
            {
                gameStatus.savedProperties.carUpgrades[1][1][0] = -1;
                gameStatus.savedProperties.showUpgradesPopup = false;
                Upgrades2View.showUpgradesTutorial = true;
            }
        }

        if (gameStatus.gameDone)
        {
            GameStatus.introIsPlaying = true;
            GameManager.firstRun = false;
            GameManager.Instance.SetInterfaceToLoad(MenuInterfaces.Null);
        }
        else
        {
            GameManager.Instance.SetInterfaceToLoad(MenuInterfaces.Upgrades2);

        }
        // Saved before loading so the counter and flags survive the scene change.
        gameStatus.SaveGameStatus();
        loader.LoadNewScene(SceneNames.Garage_Small.ToString(), true);
    }
}
