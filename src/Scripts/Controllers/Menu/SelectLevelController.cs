/*
 * Drives a three-stage level-selection menu (pack, then world, then level) built on two rotating
 * platform objects and a RoundPlatform Animator. Touch input (PerformButtonDownActions3D,
 * ScreenTouchEvent, ReleaseTouch) and a joystick cursor (the JoyHandOK and MoveLevel1 methods
 * working on GameManager.boxButtonList and buttonIndex) both feed the same rotation and transition
 * methods. The step array records which stage is active. RotateLeft and RotateRight tween a
 * platform and advance the 1-based currentPack or currentWorld with wrap-around, and TweenComplete
 * and Update turn the view back on and refresh the navigation path once a tween or animator state
 * ends. Start must run first: its coroutine waits for the tween, input and text managers before
 * reading GameStatus and choosing whether to open on packs or on worlds. Choosing a level loads a
 * scene whose name is built from the zero-based pack, world and level indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraper for control switch actions within the scree
/// It control only the select level screen  
/// </summary>
public class SelectLevelController : GenericMenuInterfaceController
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run, and the last
	/// instance to start replaces any earlier one.
	/// </summary>
	public static SelectLevelController Instance;
	/// <summary>
	/// This enumerator denotes the maximum steps for the select level menu
	/// </summary>
	public enum ActiveStep
    {
        /// <summary>
        /// The values double as indices into the step array.
        /// </summary>
        pack = 0,
        world = 1,
        level = 2,
    }
	/// <summary>
	/// One flag per ActiveStep. Every assignment in this class sets exactly one of them to true,
	/// and the rotation, release and joystick methods branch on it to decide whether a gesture
	/// moves packs, moves worlds or opens a level. All three are false until
	/// InitializeSelectLevelController picks the first stage.
	/// </summary>
	internal bool[] step = new bool[3];

    protected IInput inputManager;
    private bool showStory;
    private bool showRate;
    private GameObject platform1ToRotate;
    private GameObject platform2ToRotate;
    private GameObject popupToRotate;
    private Animator roundPlatformAnimator;
    private Camera activeCamera;

	/// <summary>
	/// The tween animation manager.
	/// </summary>
    private ITweenAnimation tween;	
	
	/// <summary>
	/// The text manager.
	/// </summary>
	private IMultilanguage textManager;
	
	/// <summary>
	/// The current touch positon.
	/// </summary>
    private Vector3 mousePosition;
	
	/// <summary>
	/// The initial position of the touch (start)
	/// </summary>
    private Vector3 mouseInitialPosition;

    /// <summary>
    /// True from a press on a pack, world, level or the projection surface until release.
    /// ScreenTouchEvent records drag positions only while it is set.
    /// </summary>
    private bool slidePressed = false;

    /// <summary>
    /// Marks that mouseInitialPosition has been captured for the current drag. It is cleared on
    /// release so the next drag records a fresh start point.
    /// </summary>
    private bool firstPosition = false;

    /// <summary>
    /// Set once a drag position has been recorded. ReleaseTouch and PackToWorld evaluate swipes and
    /// pack taps only while it is true.
    /// </summary>
    private bool isSlide = false;

    /// <summary>
    /// Pack, world and level are 1-based once initialization finishes, because RotateRight's
    /// increment converts the stored zero-based pack or world. This is why every lookup into
    /// gameStatus.AllPacks subtracts one.
    /// </summary>
    private int currentPack = 0;
    public int currentWorld = 0;
    private int currentLevel = 0;

    /// <summary>
    /// Wrap limits for currentWorld and currentPack, set to 3 and 5 in Start.
    /// </summary>
    private int numberOfWorlds = 0;
    private int numberOfPacks = 0;
    /// <summary>
    /// Set when a pack or world is pressed and cleared when a level is pressed. ReleaseTouch opens
    /// a level only when it is false, so a drag that started on a world does not count as a level
    /// pick.
    /// </summary>
    private bool isMoving = false;

    /// <summary>
    /// Set by pressing the CurrentLevel object. ReleaseTouch then starts the level if the level
    /// stage is active.
    /// </summary>
    private bool isCurrentLevel;
    private bool viewIsEnabled;
 
    /// <summary>
    /// Guards for Update so that the end of each animator state is handled once. When a state
    /// finishes, its flag is set and the other two are cleared.
    /// </summary>
    private bool packIsActive = false;
    private bool worldIsActive = false;
    private bool levelIsActive = false;

    /// <summary>
    /// The 1-based pack that holds the last playable level. Tapping that pack restores its saved
    /// world, while any other pack starts at world 0 before its rotation.
    /// </summary>
    private int initialPack;

    private GameStatus gameStatus;	
	
	/// <summary>
	/// The level select objects which contains the level materials, texts and other items.
	/// </summary>
    private LevelSelectObjects levelSelectObjects;

    /// <summary>
    /// Defaults for unlocked items, applied in CheckWorldStatus. The pack color is also used for
    /// the number texts of unlocked levels.
    /// </summary>
    private Color initialColorPack;
    private Color initialColorWorld;
    private Color initialColorLevel;

    /// <summary>
    /// The last playable level from GameStatus. Its pack, world and level fields are zero-based and
    /// are converted to the 1-based counters during initialization.
    /// </summary>
    private CurrentLevelProperties currentLevelPropetries;
    public Transform BackButton;
    public Transform Btn_Left;
    public Transform Btn_Center;
    public Transform Btn_Right;
    
    /// <summary>
    /// Transforms that are put into GameManager.boxButtonList so the joystick hand can point at
    /// them.
    /// </summary>
    public Transform Btn_Level1;
    public Transform Btn_Level2;
    public Transform Btn_Level3;
    public Transform Btn_Level4;
    public Transform Btn_Level5;
    public Transform Btn_EnterGame;
    /// <summary>
    /// The offset used to determine the slide.
    /// We compare this value to the touch movement in order to slide to another pack/world
    /// </summary>
    private float offsetSlide = 0.4f;
    /// <summary>
    /// The pack angle used for the slide implementation
    /// </summary>
    private float anglePack = 0.2f;
    /// <summary>
    /// The world angle used for the slide implementation
    /// </summary>
    private float angleWorld = 0.6f / 1.8f;
    /// <summary>
    /// Slide arrows. EnableSelectLevelController hides them while the level popup is up and shows
    /// them in the pack and world stages.
    /// </summary>
    public GameObject arrow1;
    public GameObject arrow2;
    
	/// <summary>
	/// Initialize this instance.
	/// </summary>
    public override void Start()
    {       
        base.Start();

        Instance = this;
        initialColorPack = new Color(0.0f, 1.0f, 0.129f, 1.0f);
        initialColorWorld = new Color(0.0f, 1.0f, 0.129f, 1.0f);
        initialColorLevel = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// add the select level view at the launch of scene
		this.gameObject.AddComponent<SelectLevelView>();
        numberOfWorlds = 3;
        numberOfPacks = 5;
        // Resets the gesture flags so the scene starts with no drag in progress.
        isCurrentLevel = false;
        isMoving = false;
        isSlide = false;
        firstPosition = false;
        slidePressed = false;
		
		// Shows the select-level title in the shared navigation bar. Update fills in the path
		// under it once the platform animation settles.
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().ChangeInterfaceName(TextIds.nameSelectLevel_id, true);
		
		//Left: Back button
		BackButton = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;
		
		//Pack: scroll left
		Btn_Left = transform.Find("AlignLeft/LeftSide/PreviousCarUpgrades");
		// Target for the pack stage's center entry; it sits at index 2 of the list built by
		// InitBoxButtonList1.
		Btn_Center = transform.Find("AlignCenter");
		//Pack: scroll right
		Btn_Right = transform.Find("AlignRight/RightSide/NextCarUpgrades");
		//Level 1: Select
		Btn_Level1 = transform.Find("Align1");
		//Level 2: Select
		Btn_Level2 = transform.Find("Align2");
		//Level 3: Select
		Btn_Level3 = transform.Find("Align3");
		//Level 4: Select
		Btn_Level4 = transform.Find("Align4");
		//Level 5: Select
		Btn_Level5 = transform.Find("Align5");
		//EnterGame
		Btn_EnterGame = transform.Find("Align6");
		
		
		
		// A new joystick hand is created from the prefab and parented to this menu, so it is
		// destroyed along with the menu.
		GameManager.Instance.joyHand = Instantiate(GameManager.Instance.joyHandPre) as GameObject;
		GameManager.Instance.joyHand.transform.parent = transform;
		
        // Manager lookups can return null early in the scene, so the rest of setup runs in a
        // coroutine that waits for them.
        StartCoroutine(InitializeSelectLevelController());
    }
    /// <summary>
    /// Retries the tween, input and text manager lookups once per frame until each returns an
    /// object, then reads GameStatus to choose the opening stage. The RotateRight calls below need
    /// the tween manager to be in place.
    /// </summary>
    private IEnumerator InitializeSelectLevelController()
    {
		tween = GameManager.Instance.GetTweenAnimationManager ();
		while(tween == null)
		{
			tween = GameManager.Instance.GetTweenAnimationManager ();
			yield return null;
		}
		
		inputManager = GameManager.Instance.GetInputManager ();
		while (inputManager == null) {
			inputManager = GameManager.Instance.GetInputManager ();
			yield return null;	
		}
		textManager = GameManager.Instance.GetTextmanager ();
		while (textManager == null) {
			textManager = GameManager.Instance.GetTextmanager ();
			yield return null;
		}
 
		// RoundPlatform must exist at this point. Its Animator drives the stage states that Update
		// watches, and the same object carries LevelSelectObjects.
		roundPlatformAnimator = GameObject.Find("RoundPlatform").GetComponent<Animator>();
		gameStatus = GameManager.Instance.GetGameStatus();
		currentLevelPropetries = gameStatus.DetermineLastPlayableLevel();

        GameManager.Instance.GetSoundManager().AddLoopSound(SoundNames.LS_Music, true, true);

        levelSelectObjects = roundPlatformAnimator.gameObject.GetComponent<LevelSelectObjects>();
        levelSelectObjects.SetNames();

        // When showPack is false, the menu opens directly on the world stage of the last played
        // pack; otherwise it opens on the pack carousel.
        if (!gameStatus.showPack)
        {
            platform2ToRotate = GameObject.Find("Cylinder2ToRotate");
            while(platform2ToRotate == null)
            {
                platform2ToRotate = GameObject.Find("Cylinder2ToRotate");
                yield return null;
            }
            // The world flag must be set before RotateRight, which reads it to advance
            // currentWorld instead of currentPack.
            step[(int)ActiveStep.pack] = false;
            step[(int)ActiveStep.world] = true;
            step[(int)ActiveStep.level] = false;
            // Pack and level are made 1-based here. currentWorld stays zero-based because
            // RotateRight's increment converts it. Example: saved world 1 rotates by 1 ×
            // angleWorld, currentWorld becomes 2, and ActivateWorldObjects(1) shows the worlds at
            // index 1 and index 0.
            currentPack = currentLevelPropetries.currentPack + 1;
            initialPack = currentPack;
            currentWorld = currentLevelPropetries.currentWorld;
            currentLevel = currentLevelPropetries.currentLevel+1;
            // CheckWorldStatus indexes AllPacks with currentPack - 1, so it needs the 1-based pack
            // set above.
            CheckWorldStatus();
            RotateRight(platform2ToRotate, currentWorld * angleWorld);
            StartCoroutine(InitBoxButtonList2());
			
        }
        else
        {
            // Here the pack stays zero-based and initialPack is set one higher, so the two match
            // once RotateRight increments currentPack. Example: saved pack 2 rotates by 2 ×
            // anglePack, currentPack becomes 3, and that equals initialPack.
            currentPack = currentLevelPropetries.currentPack;
            initialPack = currentPack+1;
            currentWorld = currentLevelPropetries.currentWorld;
            currentLevel = currentLevelPropetries.currentLevel+1;
            CheckPackStatus();
            platform1ToRotate = GameObject.Find("Cylinder1ToRotate");
            while(platform1ToRotate == null)
            {
                platform1ToRotate = GameObject.Find("Cylinder1ToRotate");
                yield return null;
            }
            // Zeroing the platform makes the rotation below absolute rather than relative to
            // whatever angle the object already had.
            platform1ToRotate.transform.localEulerAngles = Vector3.zero;
            step[(int)ActiveStep.pack] = true;
            step[(int)ActiveStep.world] = false;
            step[(int)ActiveStep.level] = false;
            RotateRight(platform1ToRotate, currentPack * anglePack);
            StartCoroutine(InitBoxButtonList1());
			
        }

        // For the first pack, the story flag is read from saved data and cleared at once, so the
        // story popup appears only on the first visit. Other packs use the flag held in
        // GameStatus.
        if (currentLevelPropetries.currentPack == 0)
        {
            showStory = gameStatus.savedProperties.showStory[0];
            gameStatus.savedProperties.showStory[0] = false;
        }
        else
        {
            showStory = gameStatus.showStory;
        }

        // The rate popup is requested only when no story is shown, the saved counter is exactly 5
        // or 25, and the never-show flag is off.
        if (!showStory)
        {
            if (gameStatus.savedProperties.currentNumber == 5
            || gameStatus.savedProperties.currentNumber == 25)
            {
                if (gameStatus.savedProperties.neveShowRate == false)
                {
                    Debug.Log("showRate is true");
                    showRate = true;
                }
            }
        }
    }
    /// <summary>
    /// Clears both popup flags and writes the story flag back to GameStatus before the base class
    /// enables the view, so returning to this screen does not reopen either popup.
    /// </summary>
    public override void EnableViewInterface(UnityEngine.Object parent)
    {
        showStory = false;
        showRate = false;
        gameStatus.showStory = showStory;
        base.EnableViewInterface(parent);
    }
	
    /// <summary>
    /// Hides the view whenever the component or its object is disabled.
    /// </summary>
    private void OnDisable()
    {
        DisableSelectLevelController();
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
    private void Update()
    {
        // Polls the animator every frame. A normalizedTime above 1 means the current state has run
        // past its end, and the IsActive flags make sure each state's end is handled once until
        // another state takes over.
        if (roundPlatformAnimator)
        {
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_Cylinder1"))
            {
                if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !packIsActive)
                {
                    packIsActive = true;
                    // The path shows only the pack name, looked up by a key built from the 1-based
                    // pack; for example, pack 2 gives pack2Name_id.
                    MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdatePath(textManager.GetText("pack" + currentPack + "Name_id"));
                    worldIsActive = false;
                    levelIsActive = false;
                    EnableSelectLevelController();
                    // Popups open only on reaching the pack stage, and the story popup takes
                    // precedence over the rate popup.
                    if (showStory)
                    {
                        GameManager.Instance.GetAssetLoader().LoadPopup(PopupNames.StoryTelling_Popup.ToString(), gameObject);
                    }
                    else if (showRate)
                    {
                        GameManager.Instance.GetAssetLoader().LoadPopup(PopupNames.Rate_Popup.ToString(), gameObject);
                    }
                }
            }
            // When the world stage finishes, the path becomes the pack name followed by the world
            // label and number.
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_CylinderNo2"))
            {
                if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !worldIsActive)
                {
                    worldIsActive = true;
                    MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdatePath(textManager.GetText("pack" + currentPack + "Name_id") + " / " + textManager.GetText(TextIds.world_id.ToString()) + " " + currentWorld);
                    packIsActive = false;
                    levelIsActive = false;
                    EnableSelectLevelController();
                }
            }
            // When the level popup finishes, the path adds the level label and number.
            // levelIsActive is set before EnableSelectLevelController runs, so the arrows are
            // hidden.
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_CylinderNo2_PopUp"))
            {
                if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !levelIsActive)
                {
                    worldIsActive = false;
                    packIsActive = false;
                    levelIsActive = true;
                    MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdatePath(textManager.GetText("pack" + currentPack + "Name_id") + " / " + textManager.GetText(TextIds.world_id.ToString()) + " " + currentWorld + " / " + textManager.GetText(TextIds.level_id.ToString()) + " " + currentLevel);
                    EnableSelectLevelController();
                }
            }
        }
    }

	/// <summary>
	/// Disables the select level controller.
	/// </summary>
    public void DisableSelectLevelController()
    {
       // Hides the interface view while rotations and transitions run. TweenComplete or Update
       // turns it back on.
       correspondingView.DisableGenericInterfaceView();
    }

	/// <summary>
	/// Enables the select level controller.
	/// </summary>
    private void EnableSelectLevelController()
    {
        // The arrows are hidden at the level stage, where nothing can slide.
        if (levelIsActive)
        {
            arrow1.SetActive(false);
            arrow2.SetActive(false);
        }
        else
        {
            arrow1.SetActive(true);
            arrow2.SetActive(true);
        }
        // While showStory is set, the view is left off.
        if (!showStory)
        {
            correspondingView.EnableGenericInterfaceView();
        }
    }

    /// <summary>
    /// Clears all three Update guards so the next animator state end is handled again.
    /// </summary>
    private void ResetAll()
    {
        packIsActive = false;
        worldIsActive = false;
        levelIsActive = false;
    }

    /// <summary>
    /// Perform the corresponding actions when we have touch press event on elements like
    /// pack/world/level or current level
    /// </summary>
    public void PerformButtonDownActions3D(UnityEngine.Object button)
    {
        // Each check runs on its own name substring, so a name that matches several patterns sets
        // several flags. Pressing a pack or world marks the press as a possible drag.
        if (button.name.Contains("World_"))
        {
            slidePressed = true;
            isMoving = true;
        }
        if (button.name.Contains("Pack"))
        {
            slidePressed = true;
            isMoving = true;
        }
        // The projection surface can start a drag but leaves isMoving unchanged.
        if (button.name == "RoundProjection")
        {
            slidePressed = true;
        }
        // The level number is parsed from the part after the first underscore; for example,
        // Level_03 gives 3. isMoving is cleared so the release can open that level.
        if (button.name.Contains("Level_"))
        {
            slidePressed = true;
            isMoving = false;
            int.TryParse(button.name.Split('_')[1], out currentLevel);
            if (currentLevel == -1)
            {
                Debug.LogError("Redenumeste butonul de currentLevel");
            }
        }
        // ReleaseTouch reads this flag to start the level.
        if (button.name == "CurrentLevel")
        {
            isCurrentLevel = true;
        }
    }

    /// <summary>
    /// Screens the touch event when is slide.
    /// </summary>
    /// <param name="position">Position.</param>
    public void ScreenTouchEvent(Vector2 position)
    {
        // Drag positions are recorded only after a press on a draggable element, and the first
        // call of a drag also stores the start point. Positions are converted to world space with
        // the GUI camera, the same space offsetSlide is measured in.
        if (slidePressed)
        {
            isSlide = true;
            mousePosition = GeneralFunctions.ScreenToWorld(position, CameraManagerGlobal.guiCamera);
            if (!firstPosition)
            {
                mouseInitialPosition = mousePosition;
                firstPosition = true;
            }
        }
    }
    /// <summary>
    /// Activates first the pack actions
    /// </summary>
    public void ActivatePacks()
    {
        // Re-enters the current stage. At the pack stage the carousel is reset to the first pack;
        // at the world stage the world platform is turned back to currentWorld.
        if (step[(int)ActiveStep.pack])
        {
            GetPlatform1ToRotate();
            CheckPackStatus();
            StartCoroutine(InitialRotatePack());
        }
        if (step[(int)ActiveStep.world])
        {
            Debug.Log("lalala");
            GetPlatform2ToRotate();
            CheckPackStatus();
            StartCoroutine(InitialRotateWorld2());
        }
    }
    /// <summary>
    /// Caches the platform on first use. GameObject.Find returns null while the object does not
    /// exist, and the coroutines that need the platform retry once per frame.
    /// </summary>
    private void GetPlatform1ToRotate()
    {
        if (platform1ToRotate == null)
        {
            platform1ToRotate = GameObject.Find("Cylinder1ToRotate");
        }
    }

    private void GetPlatform2ToRotate()
    {
        if (platform2ToRotate == null)
        {
            platform2ToRotate = GameObject.Find("Cylinder2ToRotate");
        }
    }

    // sliding action
    public void ReleaseTouch(UnityEngine.Object button)
    {
        // Any release ends the drag and turns the view back on before gestures are evaluated.
        slidePressed = false;
        firstPosition = false;

        EnableSelectLevelController();

        if(isSlide)
        {
            // A finger that moves left by more than offsetSlide rotates right, and one that moves
            // right rotates left. Example: a start x of 1.0 and an end x of 0.5 is below 0.6, so
            // the current platform rotates right by one item.
            if (mousePosition.x < mouseInitialPosition.x - offsetSlide)
            {
                if (step[(int)ActiveStep.pack])
                {
                    GetPlatform1ToRotate();
                    RotateRight(platform1ToRotate, anglePack);
                }
                if (step[(int)ActiveStep.world])
                {
                    GetPlatform2ToRotate();
                    RotateRight(platform2ToRotate, angleWorld);
                }

                isSlide = false;
            }

            if (mousePosition.x > mouseInitialPosition.x + offsetSlide)
            {
                if (step[(int)ActiveStep.pack])
                {
                    GetPlatform1ToRotate();
                    RotateLeft(platform1ToRotate, anglePack);
                }
                if (step[(int)ActiveStep.world])
                {
                    GetPlatform2ToRotate();
                    RotateLeft(platform2ToRotate, angleWorld);
                }


                isSlide = false;
            }

            // A release within offsetSlide of the start point on a pack counts as a tap and opens
            // that pack's worlds.
            if (button.name.Contains("Pack_") && mousePosition.x < mouseInitialPosition.x + offsetSlide && mousePosition.x > mouseInitialPosition.x - offsetSlide)
            {
                if (step[(int)ActiveStep.pack])
                {
                    // Returning to the pack of the last playable level restores its saved world.
                    // Any other pack starts from world 0, so the RotateRight inside
                    // InitialRotateWorld lands on world 1.
                    if(initialPack!=currentPack)
                    {
                        currentWorld = 0;
                    }
                    else
                    {
                        currentWorld = currentLevelPropetries.currentWorld;
                    }
                    // Switches the step flags to the world stage before CheckWorldStatus and the
                    // rotation, because both depend on it.
                    PackToWorldTransition();
                    DisableSelectLevelController();


                    CheckWorldStatus();
                    GetPlatform2ToRotate();
                    StartCoroutine(InitialRotateWorld()); 
                }

                isSlide = false;
            }
        }
        // Level picks are handled apart from swipes, and only when the press started on a level
        // (isMoving is false).
        if (step[(int)ActiveStep.world])
        {
            if (!isMoving)
            {
                if (button.name.Contains("Level_"))
                {
                    WorldToLevelTransition();
                    DisableSelectLevelController();
                }
            }
        }
        // Starting play needs both the CurrentLevel press and the level stage.
        if (isCurrentLevel)
        {
            if (step[(int)ActiveStep.level])
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.Play.ToString());
                DisableSelectLevelController();
                gameStatus.showPack = false;
                // Scene names use zero-based indices: pack 2, world 1, level 3 loads
                // Pack1_World0_Level2.
                GameStatus.currentLevel = "Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1);
                // Unsubscribing stops further releases from reaching this controller while the
                // scene loads.
                inputManager.onButtonUp -= ReleaseTouch;
                LoadNewScene("Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1), true, LoadingDirection.Default);
                gameStatus.SetCurrentLevel(currentPack - 1, currentWorld - 1, currentLevel - 1);
            }
        }        
    }

    /// <summary>
    /// Resets the world platform and rotates it to currentWorld. RotateRight increments
    /// currentWorld, so a zero-based value here ends up 1-based.
    /// </summary>
    IEnumerator InitialRotateWorld()
    {
        while (platform2ToRotate == null)
        {
            GetPlatform2ToRotate();
            yield return null;
        }

        platform2ToRotate.transform.localEulerAngles = Vector3.zero;
        RotateRight(platform2ToRotate, currentWorld * angleWorld);
    }
    /// <summary>
    /// Used by ActivatePacks. It tweens directly instead of going through RotateRight, so it does
    /// the sound, the view disable and the index bookkeeping itself. The sound call is wrapped so
    /// that a failure there does not stop the rotation.
    /// </summary>
    private IEnumerator InitialRotateWorld2()
    {
        while (platform2ToRotate == null)
        {
            GetPlatform2ToRotate();
            yield return null;
        }
		
        platform2ToRotate.transform.localEulerAngles = Vector3.zero;
        try
        {
            GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.LS_RotatePanel, false);
        }
        catch 
        {
            
        }
        DisableSelectLevelController();

        Debug.Log(string.Format("rotateto:{0}", currentWorld));
        yield return new WaitForSeconds(0.4f);
        // Rotates from zero by (currentWorld - 1) × angleWorld: world 1 needs no turn, and world 3
        // turns two steps.
        tween.MakeTween(MoveTween.RotateBy, platform2ToRotate, 0f, (currentWorld - 1) * angleWorld, 0f, 0.3f, iTween.EaseType.linear, false, "TweenComplete", gameObject, 0.0f, string.Empty);

        // currentWorld is wrapped into the range 1 to 3 and then passed as the offset, so
        // ActivateWorldObjects computes currentWorld - 1 - currentWorld = -1. That wraps to the
        // last index, so the current world and the last world are the ones left shown.
        if (step[(int)ActiveStep.world])
        {
            if (currentWorld > numberOfWorlds)
            {
                currentWorld = 1;
            }
            if (currentWorld < 1)
            {
                currentWorld = 3;
            }
            ActivateWorldObjects(currentWorld);
        }
        // At the pack stage, the pack counter advances with the same wrap that RotateRight uses.
        if (step[(int)ActiveStep.pack])
        {
            currentPack++;
            if (currentPack > numberOfPacks)
            {
                currentPack = 1;
            }

            ActivatePackObjects(currentWorld);
        }
    }
    /// <summary>
    /// Resets the pack carousel to its start. With currentPack set to 0 the rotation amount is
    /// zero, and RotateRight's increment leaves currentPack at 1.
    /// </summary>
    private IEnumerator InitialRotatePack()
    {
        while (platform1ToRotate == null)
        {
            GetPlatform1ToRotate();
            yield return null;
        }

        platform1ToRotate.transform.localEulerAngles = Vector3.zero;
        currentPack = 0;
        // Marks the pack stage as shown, so a later pack tap plays the reverse cylinder animation
        // in PackToWorldTransition.
        gameStatus.showPack = true;
        RotateRight(platform1ToRotate, currentPack * angleWorld);
    }
    /// <summary>
    /// Rotates the slides.
    /// </summary>
    /// <param name="button">Button.</param>
    public void RotateSlides(string button)
    {
        // Button version of a swipe: Previous rotates left and Next rotates right, on whichever
        // platform the active step selects.
        if (button == "PreviousWorldButton_LevelSelect")
        {
            if (step[(int)ActiveStep.pack])
            {
                GetPlatform1ToRotate();
                RotateLeft(platform1ToRotate, anglePack);
            }
            if (step[(int)ActiveStep.world])
            {
                GetPlatform2ToRotate();
                RotateLeft(platform2ToRotate, angleWorld);
            }
        }

        if (button == "NextWorldButton_LevelSelect")
        {
            if (step[(int)ActiveStep.pack])
            {
                GetPlatform1ToRotate();
                RotateRight(platform1ToRotate, anglePack);
            }
            if (step[(int)ActiveStep.world])
            {
                GetPlatform2ToRotate();
                RotateRight(platform2ToRotate, angleWorld);
            }
        }
    }
	
	/// <summary>
	/// Rotate left
	/// </summary>
	/// <param name="objectToRotate">Object to rotate.</param>
	/// <param name="angle">Angle.</param>
    public void RotateLeft(GameObject objectToRotate, float angle)
    {
        // Each rotation plays a sound, hides the view, and tweens by -angle over 0.3 seconds with
        // TweenComplete as the completion callback, which turns the view back on.
        GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.LS_RotatePanel, false);
        DisableSelectLevelController();
        tween.MakeTween(MoveTween.RotateBy, objectToRotate, 0f, -angle, 0f, 0.3f, iTween.EaseType.linear, false, "TweenComplete", gameObject, 0.0f, string.Empty);

        // Only one counter moves per call, and the world counter takes priority through the
        // else-if. Example: currentWorld 1 drops to 0 and wraps to 3, and ActivateWorldObjects(-1)
        // keeps the world at index 0 shown beside index 2.
        if (step[(int)ActiveStep.world])
        {
            currentWorld--;
            if (currentWorld < 1)
            {
                currentWorld = numberOfWorlds;
            }
            // The offset is the angle divided by the per-item angle, and the cast truncates it
            // toward zero; a one-step turn gives -1.
            ActivateWorldObjects(-(int)(angle / angleWorld));
        }
        else if (step[(int)ActiveStep.pack])
        {

            currentPack--;
            if (currentPack < 1)
            {
                currentPack = numberOfPacks;
            }
            ActivatePackObjects(-(int)(angle / anglePack));
        }
    }
	
	/// <summary>
	/// Rotate right
	/// </summary>
	/// <param name="objectToRotate">Object to rotate.</param>
	/// <param name="angle">Angle.</param>
    public void RotateRight(GameObject objectToRotate, float angle)
    {
        // The sound call is wrapped so that an exception from the sound manager does not abort the
        // rotation.
        try
        {
            GameManager.Instance.GetSoundManager().AddFxSound(SoundNames.LS_RotatePanel, false);
        }
        catch 
        {
        }
        DisableSelectLevelController();
        tween.MakeTween(MoveTween.RotateBy, objectToRotate, 0f, angle, 0f, 0.3f, iTween.EaseType.linear, false, "TweenComplete", gameObject, 0.0f, string.Empty);

        // Both checks are separate ifs, but only one step flag is true at a time, so only one
        // counter moves. Example: currentPack 5 becomes 6 and wraps to 1, and
        // ActivatePackObjects(1) shows index 0 together with index 4.
        if (step[(int)ActiveStep.world])
        {
            currentWorld++;
            if (currentWorld > numberOfWorlds)
            {
                currentWorld = 1;
            }
            ActivateWorldObjects((int)(angle / angleWorld));
        }
        if (step[(int)ActiveStep.pack])
        {

            currentPack++;
            if (currentPack > numberOfPacks)
            {
                currentPack = 1;
            }
            ActivatePackObjects((int)(angle / anglePack));
        }
    }

	/// <summary>
	/// Pack to world transition.
	/// </summary>
    public void PackToWorldTransition()
    {
        // The reverse cylinder trigger fires only when showPack is set.
        if (gameStatus.showPack)
        {
            roundPlatformAnimator.SetTrigger(AnimTriggers.StartReverseCylinder2.ToString());
        }
        MakeTransition();
    }

    /// <summary>
    /// Moves the step flags to the world stage and ends any drag. The lookup caches the world
    /// platform if it already exists.
    /// </summary>
    private void MakeTransition()
    {
        GetPlatform2ToRotate();
        step[(int)ActiveStep.pack] = false;
        step[(int)ActiveStep.world] = true;
        step[(int)ActiveStep.level] = false;
        slidePressed = false;
    }

	/// <summary>
	/// World to level transition.
	/// </summary>
    public void WorldToLevelTransition()
    {
        // Triggers the animator's level popup state. The popup texts are filled in once the popup
        // object appears.
        roundPlatformAnimator.SetTrigger(AnimTriggers.StartSelectedLevel.ToString());
        StartCoroutine("MakeTransition2");
    }

    /// <summary>
    /// Waits for the popup object before writing into it, then switches to the level stage.
    /// </summary>
    private IEnumerator MakeTransition2()
    {
        popupToRotate = GameObject.Find("PopUpToRotate");
        while (popupToRotate == null)
        {
            popupToRotate = GameObject.Find("PopUpToRotate");
            yield return null;
        }
        GameObject.Find("PackNameText").GetComponent<TextMesh>().text = currentLevel.ToString();
		// All three indices are converted from 1-based to zero-based for the AllPacks lookup.
		GameObject.Find("LevelTimeText").GetComponent<TextMesh>().text = TimeManager.FormatTime(gameStatus.AllPacks[currentPack - 1].worlds[currentWorld - 1].levels[currentLevel-1].levelTime);

            // The coin text shows collected over total, where collected is total minus remaining:
            // a total of 10 with 4 remaining gives 6/10. A level with no coins at all shows 0.
            if (gameStatus.AllPacks[currentPack -1].worlds[currentWorld - 1].levels[currentLevel-1].remainingCoins == 0 && gameStatus.AllPacks[currentPack-1].worlds[currentWorld-1].levels[currentLevel-1].totalCoins == 0)
            {
                GameObject.Find("LevelCoinsText").GetComponent<TextMesh>().text = 0 + string.Empty;
            }
            else
            {
                GameObject.Find("LevelCoinsText").GetComponent<TextMesh>().text = gameStatus.AllPacks[currentPack-1].worlds[currentWorld-1].levels[currentLevel-1].totalCoins - gameStatus.AllPacks[currentPack-1].worlds[currentWorld -1].levels[currentLevel-1].remainingCoins + "/" + gameStatus.AllPacks[currentPack-1].worlds[currentWorld-1].levels[currentLevel-1].totalCoins;
            }
        // The level stage is set only after the texts are filled, so until then the step flags
        // still read as the world stage.
        step[(int)ActiveStep.pack] = false;
        step[(int)ActiveStep.world] = false;
        step[(int)ActiveStep.level] = true;
        slidePressed = false;
    }

    /// <summary>
    /// Move in pack, even after back button
    /// </summary>
    private void TweenComplete()
    {
        // Invoked as the completion callback named in every MakeTween call here. It turns the view
        // back on and refreshes the path. An offset of 0 makes the previous index equal the
        // current one, so only the current pack or world stays highlighted.
        EnableSelectLevelController();
        if (step[(int)ActiveStep.pack])
        {
            MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdatePath(textManager.GetText("pack" + currentPack + "Name_id"));
            ActivatePackObjects(0);
        }
        if (step[(int)ActiveStep.world])
        {
            MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdatePath(textManager.GetText("pack" + currentPack + "Name_id") + " / " + textManager.GetText(TextIds.world_id.ToString()) + " " + currentWorld);
            ActivateWorldObjects(0);
        }
    }

	/// <summary>
	/// Check pack status.
	/// </summary>
	private void CheckPackStatus()
	{
		// verify the connection with the game status
		for (int counter = 0; counter < gameStatus.AllPacks.Count; counter++) {
			// Locked packs are dimmed to half alpha and lose their collider, so they cannot be
			// pressed. Done packs are drawn fully opaque. Packs that are neither keep their
			// current colors and collider state.
			if (gameStatus.AllPacks[counter].locked) {
				levelSelectObjects.levelSelectPacks [counter].text.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				levelSelectObjects.levelSelectPacks [counter].packText.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
                                levelSelectObjects.levelSelectPacks[counter].phaseNameText.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				levelSelectObjects.levelSelectPacks [counter].storyText.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				levelSelectObjects.levelSelectPacks [counter].collider.enabled = false;
			} else if (gameStatus.AllPacks [counter].done) {
				levelSelectObjects.levelSelectPacks [counter].text.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				levelSelectObjects.levelSelectPacks [counter].packText.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				levelSelectObjects.levelSelectPacks [counter].storyText.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
                                levelSelectObjects.levelSelectPacks[counter].phaseNameText.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
	}

	/// <summary>
	/// Activates the pack using predicted steps to know which one need to be activated/deactivated
	/// </summary>
	/// <param name="next">Next.</param>
	private void ActivatePackObjects(int next)
	{
		// The offset points back to the item shown before the rotation and is wrapped once at
		// either end. For example, currentPack 1 with next 1 gives -1, which becomes the last
		// index.
		int lastCounter = currentPack - 1 - next;
		if (lastCounter >= gameStatus.AllPacks.Count) {
			lastCounter = 0;
		}
		if (lastCounter < 0) {
			lastCounter = gameStatus.AllPacks.Count - 1;
		}
		// Only the current and previous packs keep their texts and the stronger tint; all the
		// others are hidden and faded to 0.1 alpha.
		for (int counter = 0; counter < gameStatus.AllPacks.Count; counter++) {
			if (counter == currentPack - 1 || counter == lastCounter) {
				levelSelectObjects.levelSelectPacks [counter].text.SetActive (true);
				levelSelectObjects.levelSelectPacks [counter].packText.SetActive (true);
				levelSelectObjects.levelSelectPacks [counter].storyText.SetActive (true);
				levelSelectObjects.levelSelectPacks [counter].phaseNameText.SetActive (true);
				levelSelectObjects.levelSelectPacks [counter].collider.gameObject.renderer.material.SetColor ("_TintColor", new Color (1.0f, 1.0f, 1.0f, 0.463f));
			} else {
				levelSelectObjects.levelSelectPacks [counter].text.SetActive (false);
				levelSelectObjects.levelSelectPacks [counter].packText.SetActive (false);
				levelSelectObjects.levelSelectPacks [counter].storyText.SetActive (false);
				levelSelectObjects.levelSelectPacks [counter].phaseNameText.SetActive (false);
				levelSelectObjects.levelSelectPacks [counter].collider.gameObject.renderer.material.SetColor ("_TintColor", new Color (1.0f, 1.0f, 1.0f, 0.1f));
			}
		}
	}

	/// <summary>
	/// Activates the world objects.
	/// </summary>
	/// <param name="next">Next.</param>
	private void ActivateWorldObjects(int next)
	{
		// Same scheme as ActivatePackObjects, applied to the worlds of the current pack, with the
		// level buttons toggled along with each world.
		int lastCounter = currentWorld - 1 - next;
		if (lastCounter >= gameStatus.AllPacks[currentPack - 1].worlds.Count) {
			lastCounter = 0;
		}
		if (lastCounter < 0) {
			lastCounter = gameStatus.AllPacks[currentPack - 1].worlds.Count - 1;
		}
		for (int counter = 0; counter < gameStatus.AllPacks[currentPack - 1].worlds.Count; counter++) {
			if (counter == currentWorld - 1 || counter == lastCounter) {
				levelSelectObjects.levelSelectWorld [counter].titleText.SetActive (true);
				levelSelectObjects.levelSelectWorld [counter].bg.renderer.material.SetColor ("_TintColor", new Color (1.0f, 1.0f, 1.0f, 0.463f));
				ActivateRestOfTheObjects (counter, true);
		
			} else {
				levelSelectObjects.levelSelectWorld [counter].titleText.SetActive (false);
				levelSelectObjects.levelSelectWorld [counter].bg.renderer.material.SetColor ("_TintColor", new Color (1.0f, 1.0f, 1.0f, 0.1f));
				ActivateRestOfTheObjects (counter, false);
			}
		}
	}
	
	/// <summary>
	/// Activates the objects in the next world
	/// </summary>
	/// <param name="currentItem">Current item.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private void ActivateRestOfTheObjects(int currentItem, bool state)
	{
		// Walks the scene's level slots but changes only those that have a matching level in the
		// data, toggling the parent of each level button.
		for (int counter = 0; counter < levelSelectObjects.levelSelectWorld[currentItem].levels.Length; counter++) {
			if (counter < gameStatus.AllPacks[currentPack - 1].worlds[currentItem].levels.Count) {
                levelSelectObjects.levelSelectWorld[currentItem].levels[counter].transform.parent.gameObject.SetActive(state);
			}
		}
	}
	/// <summary>
	/// Verifies if we have clicked a level which is locked
	/// </summary>
	private void CheckWorldStatus()
	{
		// For every world of the current pack, sets the title color by lock state, then sets up
		// each scene level slot. Slots with data show a locked, done or selectable marker; slots
		// beyond the data count are hidden entirely.
		Debug.Log ("CheckWorldStatus de " + (currentPack - 1) + " are " + gameStatus.AllPacks [currentPack - 1].worlds.Count + " lumi");
		for (int counter = 0; counter < gameStatus.AllPacks[currentPack - 1].worlds.Count; counter++) {
			if (gameStatus.AllPacks [currentPack - 1].worlds [counter].locked) {
				Debug.Log("lumea "+counter+" is locked");
				levelSelectObjects.levelSelectWorld [counter].titleText.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
			} else if (gameStatus.AllPacks [currentPack - 1].worlds [counter].done) {
				Debug.Log("lumea "+counter+" is done");
				levelSelectObjects.levelSelectWorld [counter].titleText.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			} else {
				Debug.Log("lumea "+counter+" is unlocked");
				levelSelectObjects.levelSelectWorld [counter].titleText.renderer.material.color = initialColorWorld;
			}
			for (int j = 0; j < levelSelectObjects.levelSelectWorld[counter].levels.Length; j++) {
				if (j < gameStatus.AllPacks [currentPack - 1].worlds [counter].levels.Count) {
					// A locked level loses its collider, which also keeps it out of the joystick
					// list built in InitBoxButtonList2.
					if (gameStatus.AllPacks [currentPack - 1].worlds [counter].levels [j].levelLocked) {
						Debug.Log("level "+j+" din lumea "+counter+" is locked");
						levelSelectObjects.levelSelectWorld [counter].levels [j].collider.enabled = false;
						levelSelectObjects.levelSelectWorld [counter].levels [j].renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
						levelSelectObjects.levelSelectWorld [counter].texts [j].renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
						levelSelectObjects.levelSelectWorld [counter].levels [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].texts [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].locked [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].done [j].SetActive (false);
						levelSelectObjects.levelSelectWorld [counter].selected [j].SetActive (false);
					} else if (gameStatus.AllPacks [currentPack - 1].worlds [counter].levels [j].levelDone) {
						Debug.Log("level "+j+" din lumea "+counter+" is done");
						levelSelectObjects.levelSelectWorld [counter].levels [j].collider.enabled = true;
						levelSelectObjects.levelSelectWorld [counter].levels [j].renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
						levelSelectObjects.levelSelectWorld [counter].texts [j].renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
						levelSelectObjects.levelSelectWorld [counter].levels [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].texts [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].locked [j].SetActive (false);
						levelSelectObjects.levelSelectWorld [counter].done [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].selected [j].SetActive (false);
					} else {
						Debug.Log("level "+j+" din lumea "+counter+" is unlocked ");
						// A level that is unlocked but not finished gets the selected marker.
						levelSelectObjects.levelSelectWorld [counter].levels [j].collider.enabled = true;
						levelSelectObjects.levelSelectWorld [counter].levels [j].renderer.material.color = initialColorLevel;
						levelSelectObjects.levelSelectWorld [counter].texts [j].renderer.material.color = initialColorPack;
						levelSelectObjects.levelSelectWorld [counter].levels [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].texts [j].SetActive (true);
						levelSelectObjects.levelSelectWorld [counter].locked [j].SetActive (false);
						levelSelectObjects.levelSelectWorld [counter].done [j].SetActive (false);
						levelSelectObjects.levelSelectWorld [counter].selected [j].SetActive (true);
					}
					
				
				} else {
					Debug.Log("lumea "+counter+" nu are level "+j);
					levelSelectObjects.levelSelectWorld [counter].levels [j].SetActive (false);
					levelSelectObjects.levelSelectWorld [counter].texts [j].SetActive (false);
					levelSelectObjects.levelSelectWorld [counter].locked [j].SetActive (false);
					levelSelectObjects.levelSelectWorld [counter].done [j].SetActive (false);
					levelSelectObjects.levelSelectWorld [counter].selected [j].SetActive (false);
				}
			}
		}
	}
	/// <summary>
	/// Sends a one-time event the first time this stage opens, tracked by a PlayerPrefs key. It
	/// then rebuilds the joystick list after a 1 second pause, with clicks and the hand disabled.
	/// The order is Back 0, Left 1, Center 2, Right 3, and focus starts on Center.
	/// </summary>
	public IEnumerator InitBoxButtonList1()
	{
		//友盟统计战斗数量开始
		if(PlayerPrefs.GetInt("FirstLevel1", 0) == 0)
		{
			PlayerPrefs.SetInt("FirstLevel1", 1);
			PlayerPrefs.Save();
			GameManager.Instance.sendUmengEvent(2, string.Empty, string.Empty, string.Empty);
		}
		//友盟统计战斗数量结束
		GameManager.curPanel = PanelType.LevelSelect1;
		// Blocks joystick confirms until the list has been rebuilt.
		GameManager.canClick = false;
		GameManager.Instance.joyHand.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.0f);
		GameManager.boxButtonList.Clear();
		GameManager.boxButtonList.Add(BackButton);
		GameManager.boxButtonList.Add(Btn_Left);
		GameManager.boxButtonList.Add(Btn_Center);
		GameManager.boxButtonList.Add(Btn_Right);
	
		GameManager.buttonIndex = 2;
		
		Debug.Log("count"+GameManager.boxButtonList.Count);
		
      	UpdateHandPosition();
		GameManager.canClick = true;
	}
	/// <summary>
	/// World-stage list: Back, Left, then each of the five level buttons whose scene level is
	/// active and clickable, then Right, so Count ranges from 3 to 8. Index 2 lands on the first
	/// listed level, or on Right when no level qualifies.
	/// </summary>
	public IEnumerator InitBoxButtonList2()
	{
		//友盟统计战斗数量开始
		if(PlayerPrefs.GetInt("FirstLevel2", 0) == 0)
		{
			PlayerPrefs.SetInt("FirstLevel2", 1);
			PlayerPrefs.Save();
			GameManager.Instance.sendUmengEvent(3, string.Empty, string.Empty, string.Empty);
		}
		//友盟统计战斗数量结束
		GameManager.curPanel = PanelType.LevelSelect2;
		GameManager.canClick = false;
		GameManager.Instance.joyHand.gameObject.SetActive(false);
		// Waits 1.5 seconds before reading the level states.
		yield return new WaitForSeconds(1.5f);
		GameManager.boxButtonList.Clear();
		GameManager.boxButtonList.Add(BackButton);
		GameManager.boxButtonList.Add(Btn_Left);
		Debug.Log("currentWorld:"+currentWorld);
		// A world below 1 is mapped to 3 so that currentWorld - 1 is a valid index.
		if(currentWorld<1)
		{
			currentWorld = 3;
		}
		// activeInHierarchy reflects ActivateWorldObjects, and the collider reflects the lock
		// state set by CheckWorldStatus.
		if(levelSelectObjects.levelSelectWorld[currentWorld-1].levels[0].activeInHierarchy && levelSelectObjects.levelSelectWorld[currentWorld-1].levels[0].collider.enabled)
		{
		GameManager.boxButtonList.Add(Btn_Level1);
		}
		if(levelSelectObjects.levelSelectWorld[currentWorld-1].levels[1].activeInHierarchy && levelSelectObjects.levelSelectWorld[currentWorld-1].levels[1].collider.enabled)
		{
			GameManager.boxButtonList.Add(Btn_Level2);
		}
		if(levelSelectObjects.levelSelectWorld[currentWorld-1].levels[2].activeInHierarchy && levelSelectObjects.levelSelectWorld[currentWorld-1].levels[2].collider.enabled)
		{
			GameManager.boxButtonList.Add(Btn_Level3);
		}
		if(levelSelectObjects.levelSelectWorld[currentWorld-1].levels[3].activeInHierarchy && levelSelectObjects.levelSelectWorld[currentWorld-1].levels[3].collider.enabled)
		{
			GameManager.boxButtonList.Add(Btn_Level4);
		}
		if(levelSelectObjects.levelSelectWorld[currentWorld-1].levels[4].activeInHierarchy && levelSelectObjects.levelSelectWorld[currentWorld-1].levels[4].collider.enabled)
		{
			GameManager.boxButtonList.Add(Btn_Level5);
		}

		GameManager.boxButtonList.Add(Btn_Right);
	
		GameManager.buttonIndex = 2;
		
		Debug.Log("count"+GameManager.boxButtonList.Count);
		
      	UpdateHandPosition();
		GameManager.canClick = true;
	}
	/// <summary>
	/// Level-popup list: Back at index 0 and the enter-game button at index 1, which gets the first
	/// focus.
	/// </summary>
	private IEnumerator InitBoxButtonList3()
	{
		GameManager.curPanel = PanelType.LevelSelect3;
		GameManager.canClick = false;
		GameManager.Instance.joyHand.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.0f);
		GameManager.boxButtonList.Clear();
		GameManager.boxButtonList.Add(BackButton);
		GameManager.boxButtonList.Add(Btn_EnterGame);
	
		GameManager.buttonIndex = 1;
		
		Debug.Log("count"+GameManager.boxButtonList.Count);
		
      	UpdateHandPosition();
		GameManager.canClick = true;
	}
	/// <summary>
	/// Shows the hand and moves it beside the focused entry. The range check skips positioning when
	/// buttonIndex is outside the list.
	/// </summary>
	public void UpdateHandPosition()
	{
		GameManager.Instance.joyHand.gameObject.SetActive(true);
		if(GameManager.buttonIndex>=0&&GameManager.buttonIndex<GameManager.boxButtonList.Count)
		{
			Transform target = GameManager.boxButtonList[GameManager.buttonIndex];
			if(GameManager.buttonIndex == 1)
			{
				GameManager.Instance.joyHand.transform.position = target.position+new Vector3(-0.2f, 0.2f, 0f);
			}
			else
			{
				GameManager.Instance.joyHand.transform.position = target.position+new Vector3(-0.2f, 0.2f, 0f);
			}
		}
	}

	/// <summary>
	/// Confirm handler for the pack-stage list; buttonIndex follows the order built in
	/// InitBoxButtonList1. isBack sends a click on BackButton_Menu to the view and skips the
	/// switch.
	/// </summary>
	public void JoyHandOK1(bool isBack = false)
	{
		if(isBack)
		{
			GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
			return;
		}
		switch (GameManager.buttonIndex){
		case 0:
			GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
			break;
		case 1:
			RotateSlides("PreviousWorldButton_LevelSelect");
			break;
		case 2:
			// Pack objects are named with a two-digit 1-based number, so pack 3 is Pack_03. A
			// disabled collider means CheckPackStatus marked the pack as locked, and nothing
			// happens.
			GameObject go = GameObject.Find("Pack_0"+currentPack);
			if(!go.collider.enabled) break;
			Debug.Log("button:"+go.name);
			// Replays the touch sequence: the press marks a drag, isSlide is forced so PackToWorld
			// treats it as a pack tap, and then the world list is rebuilt.
			PerformButtonDownActions3D(go);
			if(slidePressed)
			{
				isSlide = true;
			}
			PackToWorld(go);
			StartCoroutine(InitBoxButtonList2());
			break;
		case 3:
			RotateSlides("NextWorldButton_LevelSelect");
			break;
		}
	}
	/// <summary>
	/// Confirm handler for the world-stage list. The list's length tells how many level buttons sit
	/// between Left at index 1 and Right at the last index, so in each Count branch index 2 selects
	/// Level_01, index 3 selects Level_02, and so on.
	/// </summary>
	public void JoyHandOK2(bool isBack = false)
	{
		if(isBack)
		{
			GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
			StartCoroutine(InitBoxButtonList1());
			return;
		}
		// With no level listed, only Back, Left and Right are present.
		if(GameManager.boxButtonList.Count == 3)
		{
			switch (GameManager.buttonIndex){
			case 0:
				GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
				StartCoroutine(InitBoxButtonList1());
				break;
			case 1:
				RotateSlides("PreviousWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			case 2:
				RotateSlides("NextWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			}
		}
		else if(GameManager.boxButtonList.Count == 4)
		{
			switch (GameManager.buttonIndex){
			case 0:
				GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
				StartCoroutine(InitBoxButtonList1());
				break;
			case 1:
				RotateSlides("PreviousWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			case 2:
				// Mimics a level press: clears isMoving so PackToWorld accepts the level, and
				// reads the level number from the name.
				slidePressed = true;
				isMoving = false;
				GameObject go = GameObject.Find("Level_01");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go.name.Split('_')[1], out currentLevel);	
				// The Next rotation adds one to currentWorld, and PackToWorld's level branch takes
				// one away again with the same wrap, so the world index ends unchanged. For
				// example, 3 becomes 1 and then wraps back to 3.
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go);
				break;
			case 3:
				RotateSlides("NextWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			}
		}
		else if(GameManager.boxButtonList.Count == 5)
		{
			// Two level buttons: indices 2 and 3 select Level_01 and Level_02, and index 4 is
			// Right.
			switch (GameManager.buttonIndex){
			case 0:
				GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
				StartCoroutine(InitBoxButtonList1());
				break;
			case 1:
				RotateSlides("PreviousWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			case 2:
				slidePressed = true;
				isMoving = false;
				GameObject go = GameObject.Find("Level_01");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go);
				break;
			case 3:
				slidePressed = true;
				isMoving = false;
				GameObject go1 = GameObject.Find("Level_02");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go1.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go1);break;
			case 4:
				RotateSlides("NextWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			}
		}
		else if(GameManager.boxButtonList.Count == 6)
		{
			// Three level buttons at indices 2 to 4, with Right at index 5.
			switch (GameManager.buttonIndex){
			case 0:
				GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
				StartCoroutine(InitBoxButtonList1());
				break;
			case 1:
				RotateSlides("PreviousWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			case 2:
				slidePressed = true;
				isMoving = false;
				GameObject go = GameObject.Find("Level_01");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go);
				break;
			case 3:
				slidePressed = true;
				isMoving = false;
				GameObject go1 = GameObject.Find("Level_02");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go1.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go1);
				break;
			case 4:
				slidePressed = true;
				isMoving = false;
				GameObject go2 = GameObject.Find("Level_03");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go2.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go2);
				break;		
			case 5:
				RotateSlides("NextWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			}
		}
		else if(GameManager.boxButtonList.Count == 7)
		{
			// Four level buttons at indices 2 to 5, with Right at index 6.
			switch (GameManager.buttonIndex){
			case 0:
				GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
				StartCoroutine(InitBoxButtonList1());
				break;
			case 1:
				RotateSlides("PreviousWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			case 2:
				slidePressed = true;
				isMoving = false;
				GameObject go = GameObject.Find("Level_01");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go);
				break;
			case 3:
				slidePressed = true;
				isMoving = false;
				GameObject go1 = GameObject.Find("Level_02");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go1.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go1);
				break;
			case 4:
				slidePressed = true;
				isMoving = false;
				GameObject go2 = GameObject.Find("Level_03");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go2.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go2);
				break;
				
			case 5:
				slidePressed = true;
				isMoving = false;
				GameObject go3 = GameObject.Find("Level_04");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go3.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go3);
				break;
			case 6:
				RotateSlides("NextWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			}
		}
		else if(GameManager.boxButtonList.Count == 8)
		{
			// All five level buttons at indices 2 to 6, with Right at index 7.
			switch (GameManager.buttonIndex){
			case 0:
				GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
				StartCoroutine(InitBoxButtonList1());
				break;
			case 1:
				RotateSlides("PreviousWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			case 2:
				slidePressed = true;
				isMoving = false;
				GameObject go = GameObject.Find("Level_01");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go);
				break;
			case 3:
				slidePressed = true;
				isMoving = false;
				GameObject go1 = GameObject.Find("Level_02");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go1.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go1);
				break;
			case 4:
				slidePressed = true;
				isMoving = false;
				GameObject go2 = GameObject.Find("Level_03");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go2.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go2);
				break;
				
			case 5:
				slidePressed = true;
				isMoving = false;
				GameObject go3 = GameObject.Find("Level_04");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go3.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go3);
				break;
				
			case 6:
				slidePressed = true;
				isMoving = false;
				GameObject go4 = GameObject.Find("Level_05");
				if(slidePressed)
				{
					isSlide = true;
				}
				int.TryParse(go4.name.Split('_')[1], out currentLevel);	
				RotateSlides("NextWorldButton_LevelSelect");
				PackToWorld(go4);
				break;
				
			case 7:
				RotateSlides("NextWorldButton_LevelSelect");
				StartCoroutine(InitBoxButtonList2());
				break;
			}
		}
	   
	}
	
	/// <summary>
	/// Confirm handler for the level popup list. Back returns to the world list, and index 1 starts
	/// the level.
	/// </summary>
	public void JoyHandOK3(bool isBack = false)
	{
		if(isBack)
		{
			GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
			StartCoroutine(InitBoxButtonList2());
			return;
		}
		switch (GameManager.buttonIndex){
		case 0:
			GetComponent<SelectLevelView>().PerformClickActions(GameObject.Find("BackButton_Menu"));
			StartCoroutine(InitBoxButtonList2());
			break;
		case 1:
			Debug.Log("play");
			// Sets the same flags a CurrentLevel press would, then runs the play sequence that
			// ReleaseTouch uses.
			slidePressed = true;
			isMoving = false;

			if(slidePressed)
			{
				isSlide = true;
			}

			GameObject go = GameObject.Find("CurrentLevel");
			isCurrentLevel = true;
			
			Debug.Log("step 2 " + Time.time);
			roundPlatformAnimator.SetTrigger(AnimTriggers.Play.ToString());
			DisableSelectLevelController();
			gameStatus.showPack = false;
			GameStatus.currentLevel = "Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1);
			inputManager.onButtonUp -= ReleaseTouch;
			LoadNewScene("Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1), true, LoadingDirection.Default);
			
			Debug.Log("asta load Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1));
			
			gameStatus.SetCurrentLevel(currentPack - 1, currentWorld - 1, currentLevel - 1);

			//友盟统计战斗数量开始
			int umengCounter = 0;
			// One-time event per level. The counter is computed per pack and used both as the
			// PlayerPrefs key suffix and as the event id, so each level is sent once. Integer
			// arithmetic multiplies before dividing, so the pack terms come out whole: 11, 26, 41
			// and 56 for packs 2 to 5.
			string stringFlag = string.Empty;
			switch (currentPack) {
				case 1: // first world
					// Example: pack 1, world 2, level 3 gives 8 + 4 + 3 = 15 and the key
					// FirstOneWorld15.
					umengCounter = 8 * currentPack + 2 * currentWorld + currentLevel;
					stringFlag = "FirstOneWorld" + umengCounter;
					if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
						PlayerPrefs.SetInt (stringFlag, 1);
						PlayerPrefs.Save ();
						GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
					}
					break;
				case 2:
					// Example: pack 2, world 1, level 3 gives 22 / 2 = 11, plus 5 and 3, for a
					// total of 19.
					umengCounter = currentPack * 11 / 2 + 5 * currentWorld + currentLevel;
					stringFlag = "FirstTwoWorld" + umengCounter;
					if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
						PlayerPrefs.SetInt (stringFlag, 1);
						PlayerPrefs.Save ();
						GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
					}
					break;
				case 3:
					umengCounter = currentPack * 26 / 3 + 5 * currentWorld + currentLevel;
					stringFlag = "FirstThreeWorld" + umengCounter;
					if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
						PlayerPrefs.SetInt (stringFlag, 1);
						PlayerPrefs.Save ();
						GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
					}
					break;
				case 4:
					umengCounter = currentPack * 41 / 4 + 5 * currentWorld + currentLevel;
					stringFlag = "FirstFourWorld" + umengCounter;
					if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
						PlayerPrefs.SetInt (stringFlag, 1);
						PlayerPrefs.Save ();
						GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
					}
					break;
				case 5:
					umengCounter = currentPack * 56 / 5 + 5 * currentWorld + currentLevel;
					stringFlag = "FirstFiveWorld" + umengCounter;
					if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
						PlayerPrefs.SetInt (stringFlag, 1);
						PlayerPrefs.Save ();
						GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
					}
					break;
			}
			//友盟统计战斗数量结束
			break;
		}
	}
	/// <summary>
	/// Shared by the joystick handlers. It works like ReleaseTouch without swipe detection: a
	/// forced isSlide with a Pack_ object opens that pack, and a Level_ object at the world stage
	/// opens the level popup and its joystick list.
	/// </summary>
	public void PackToWorld(UnityEngine.Object button)
	{
		slidePressed = false;
		firstPosition = false;
		
		EnableSelectLevelController();
		
		if(isSlide)
		{
			isSlide = false;
			if (button.name.Contains("Pack_"))
			{
				if (step[(int)ActiveStep.pack])
				{
					if(initialPack!=currentPack)
					{
						currentWorld = 0;
					}
					else
					{
						currentWorld = currentLevelPropetries.currentWorld;
					}
					PackToWorldTransition();
					DisableSelectLevelController();


					CheckWorldStatus();
					GetPlatform2ToRotate();
					StartCoroutine(InitialRotateWorld()); 
				}

				isSlide = false;
			}
		}
		if (step[(int)ActiveStep.world])
		{
			if (!isMoving)
			{
				if (button.name.Contains("Level_"))
				{
					// Undoes the increment from the RotateSlides call that the joystick handlers
					// make just before, wrapping 0 to 3.
					currentWorld--;
					if (currentWorld < 1)
					{
						currentWorld = 3;
					}
					Debug.Log("currentWorld" + currentWorld);
					WorldToLevelTransition();
					DisableSelectLevelController();
					StartCoroutine(InitBoxButtonList3());
				}
			}
			// Play path, gated on the CurrentLevel flag and the level step. It matches
			// JoyHandOK3's play case, including the one-time event.
			if (isCurrentLevel)
			{
				Debug.Log("step 1 " + Time.time);
				if (step[(int)ActiveStep.level])
				{
					Debug.Log("step 2 " + Time.time);
					roundPlatformAnimator.SetTrigger(AnimTriggers.Play.ToString());
					DisableSelectLevelController();
					gameStatus.showPack = false;
					GameStatus.currentLevel = "Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1);
					inputManager.onButtonUp -= ReleaseTouch;
					LoadNewScene("Pack" + (currentPack - 1) + "_World" + (currentWorld - 1) + "_Level" + (currentLevel - 1), true, LoadingDirection.Default);
					
					gameStatus.SetCurrentLevel(currentPack - 1, currentWorld - 1, currentLevel - 1);

					//友盟统计战斗数量开始
					int umengCounter = 0;
					string stringFlag = string.Empty;
					switch (currentPack) {
						case 1://第一个星球
							umengCounter = 8 * currentPack + 2 * currentWorld + currentLevel;
							stringFlag = "FirstOneWorld" + umengCounter;
							if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
								PlayerPrefs.SetInt (stringFlag, 1);
								PlayerPrefs.Save ();
								GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
							}
							break;
						case 2://第二个星球
							umengCounter = currentPack * 11 / 2 + 5 * currentWorld + currentLevel;
							stringFlag = "FirstTwoWorld" + umengCounter;
							if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
								PlayerPrefs.SetInt (stringFlag, 1);
								PlayerPrefs.Save ();
								GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
							}
							break;
						case 3://第三个星球
							umengCounter = currentPack * 26 / 3 + 5 * currentWorld + currentLevel;
							stringFlag = "FirstThreeWorld" + umengCounter;
							if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
								PlayerPrefs.SetInt (stringFlag, 1);
								PlayerPrefs.Save ();
								GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
							}
							break;
						case 4://第四个星球
							umengCounter = currentPack * 41 / 4 + 5 * currentWorld + currentLevel;
							stringFlag = "FirstFourWorld" + umengCounter;
							if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
								PlayerPrefs.SetInt (stringFlag, 1);
								PlayerPrefs.Save ();
								GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
							}
							break;
						case 5://第五个星球
							umengCounter = currentPack * 56 / 5 + 5 * currentWorld + currentLevel;
							stringFlag = "FirstFiveWorld" + umengCounter;
							if (PlayerPrefs.GetInt (stringFlag, 0) == 0) {
								PlayerPrefs.SetInt (stringFlag, 1);
								PlayerPrefs.Save ();
								GameManager.Instance.sendUmengEvent (umengCounter, string.Empty, string.Empty, string.Empty);
							}
						break;
					}
					//友盟统计战斗数量结束
				}
			}
		}
	}
	/// <summary>
	/// Reinitializes the menu: looks up the right and level buttons again, creates a new joystick
	/// hand and restarts the initialization coroutine. Back, Left and Center keep the transforms
	/// found in Start.
	/// </summary>
	public void InitSelectLevel()
	{

		//Right: Pack 
		Btn_Right = transform.Find("AlignRight/RightSide/NextCarUpgrades");

		//Level 1: Select
		Btn_Level1 = transform.Find("Align1");
		//Level 2: Select
		Btn_Level2 = transform.Find("Align2");
		//Level 3: Select
		Btn_Level3 = transform.Find("Align3");
		//Level 4: Select
		Btn_Level4 = transform.Find("Align4");
		//Level 5: Select
		Btn_Level5 = transform.Find("Align5");
		//EnterGame
		Btn_EnterGame = transform.Find("Align6");
		GameManager.Instance.joyHand = Instantiate(GameManager.Instance.joyHandPre) as GameObject;
		GameManager.Instance.joyHand.transform.parent = transform;

		StartCoroutine(InitializeSelectLevelController());
	}
	
	/// <summary>
	/// Joystick movement for the pack-stage list (Back 0, Left 1, Center 2, Right 3). Left steps
	/// down only from Center or Right, so it never reaches Back. Up jumps to Back, right steps up
	/// as far as Right, and down moves from Back to Left. Any other index is left as it is.
	/// </summary>
	public void MoveLevel1(GameManager.JoyHandType handType)
	{
		switch (handType){
		case GameManager.JoyHandType.JoyHand_Left:
			switch (GameManager.buttonIndex){
			case 0:
				break;
			case 1:
				break;
			case 2:
			case 3:
				GameManager.buttonIndex --;
				break;
			}
			break;
		case GameManager.JoyHandType.JoyHand_Up:
			switch (GameManager.buttonIndex){
			case 0 :
				break;
			case 1:
			case 2:
			case 3:
				GameManager.buttonIndex = 0;
				break;
			}
			break;
		case GameManager.JoyHandType.JoyHand_Right:
			switch (GameManager.buttonIndex){
			case 0:
			case 1:
			case 2:
				GameManager.buttonIndex ++;
				break;
			case 3:
				break;
			}
			break;
		case GameManager.JoyHandType.JoyHand_Down:
			switch (GameManager.buttonIndex){
			case 0:
				
				GameManager.buttonIndex ++;
				break;
			case 1:
			case 2:
			case 3:
				break;
			}
			break;
		}
	}
}
