using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world; Boot() builds what the first scene holds, as stubs/Player does.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test runs alone because the assembly turns off test parallelization. The GameManager
    /// and PlayerInputView fields set here are static, so they outlive each test's world and are
    /// set back before every test.
    /// </summary>
    protected GameTest()
    {
        Host.Reset();
        GameManager.curPanel = PanelType.TitleScreen;
        GameManager.canClick = false;
        GameManager.canMove = true;
        GameManager.canParse = true;
        GameManager.canExit = true;
        GameManager.buttonIndex = 0;
        GameManager.boxButtonList.Clear();
        GameManager.useSlowMotion = false;
        GameManager.useCameraMotion = false;
        PlayerInputView.currentTransformTaste = 1;
    }

    public void Dispose()
    {
        // xUnit calls Dispose after every test, so the next test's constructor finds the host
        // already emptied even when this test failed part way.
        Host.Reset();
    }

    /// <summary>
    /// frames is the number of frames stepped once GameManager, AllSounds and AdvertisementManager
    /// exist. The default of 40 gives their start-up time to run before the test looks at anything.
    /// </summary>
    protected static GameManager Boot(int frames = 40)
    {
        GameObject cameras = new GameObject("CameraManagerGlobal");
        // The two cameras are made as children before CameraManagerGlobal is added, so they are
        // already there when the component is added.
        foreach (string name in new[] { "GUICamera", "PopupCamera" })
        {
            GameObject camera = new GameObject(name);
            camera.transform.parent = cameras.transform;
            camera.AddComponent<Camera>();
        }
        cameras.AddComponent<CameraManagerGlobal>();

        GameObject game = new GameObject("GameManager");
        GameManager manager = game.AddComponent<GameManager>();
        // testSound gets every SoundNames name, so every name that enum holds is listed in
        // AllSounds.
        game.AddComponent<AllSounds>().testSound = new List<string>(Enum.GetNames(typeof(SoundNames)));
        game.AddComponent<AdvertisementManager>();
        Host.Step(frames);
        return manager;
    }

    #region Scene objects

    // The object at path ("A/B/C") under parent, or from a new scene root where parent is null; the parts missing are made
    // (children before any component is added, as prefabs need).
    protected static GameObject Child(GameObject parent, string path)
    {
        // Each part is looked up only among the direct children of the object reached so far. With
        // a null parent the first part is never looked up, so calling Child(null, "A") twice makes
        // two roots named "A".
        foreach (string name in path.Split('/'))
        {
            Transform found = parent == null ? null : parent.transform.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                if (parent != null)
                    found.parent = parent.transform;
            }
            parent = found.gameObject;
        }
        return parent;
    }

    protected static TextMesh AddText(GameObject parent, string path)
    {
        return Child(parent, path).AddComponent<TextMesh>();
    }

    // A popup prefab "Popups/<name>" holding a button (with a collider) at each path, e.g. "ButtonsHolder/MenuButtonHolder/MenuButton_X".
    protected static GameObject AddPopup<T>(string name, params string[] buttonPaths) where T : GenericPopup
    {
        // The colliders are added before T, so the popup's buttons already have them when its
        // component is added.
        GameObject popup = Host.NewPrefab("Popups/" + name);
        foreach (string path in buttonPaths)
            Child(popup, path).AddComponent<BoxCollider>();
        popup.AddComponent<T>();
        return popup;
    }

    // The key pressed for a frame, then frames stepped.
    protected static void Press(KeyCode key, int frames = 1)
    {
        Host.PressKey(key);
        Host.Step(frames);
    }

    // "Loading/LoadingPrefab", the scene transition (kept across scene loads): the screen's Animator, its background, the logo's
    // Animator and the tip text. With standIn its animations play themselves (LoadingStandIn); without, the test plays the logo's states.
    protected static GameObject AddLoadingPrefab(bool standIn = true)
    {
        GameObject loading = Host.NewPrefab("Loading/" + PopupNames.LoadingPrefab);
        Child(loading, "LoadingBackground").AddComponent<SpriteRenderer>();
        Child(loading, "Logo").AddComponent<Animator>();
        Child(loading, "LoadingText").AddComponent<MeshRenderer>();
        // The screen's Animator lives on the prefab's root, while the logo's is on "Logo".
        // LoadingStandIn reads both of them by those places.
        loading.AddComponent<Animator>();
        loading.AddComponent<DontDestroyOnLoad>();
        if (standIn)
            loading.AddComponent<LoadingStandIn>();
        return loading;
    }

    #endregion

    #region Menu stage

    // What the MainMenu and Garage_Small scenes hold for MenuController: the menu camera and the round platform (Animators), the projector,
    // the level select's cylinders and popup, and the menu truck's Truck_Holder/Truck/Body. addToScene gets the Body to add what the
    // test's scene holds besides, before MenuScriptsHolder's MenuController starts.
    protected static void BuildMenuStage(Action<GameObject> addToScene = null)
    {
        new GameObject("MenuCamera").AddComponent<Animator>();
        new GameObject("RoundPlatform").AddComponent<Animator>();
        foreach (string name in new[] { "Projector", "LevelSelect_CylinderNo1", "LevelSelect_CylinderNo2", "PopUpToRotate" })
            new GameObject(name);
        // The Body is made before addToScene runs, so the test can hang its own objects on it.
        GameObject body = Child(null, "Truck_Holder/Truck/Body");
        if (addToScene != null)
            addToScene(body);
        // MenuController is added last, after everything this method and addToScene have made.
        new GameObject("MenuScriptsHolder").AddComponent<MenuController>();
    }

    // "MenuInterfaces/NavigationBar": the texts NavigationBarScript (and SettingsController) find by name, the back button
    // (found by its path) and the Animator.
    protected static GameObject AddNavigationBarPrefab()
    {
        GameObject bar = Host.NewPrefab("MenuInterfaces/NavigationBar");
        foreach (string text in new[] { "ExperienceText", "CoinsText", "TruckNameText", "PathText" })
            AddText(bar, "AlignLeft/" + text);
        Child(bar, "AlignLeft/NavigationLeft/BackButtonHolder/BackButton_Menu");
        AddText(bar, "AlignLeft/NavigationLeft/BackButtonHolder/BackButtonText");
        bar.AddComponent<Animator>();
        bar.AddComponent<NavigationBarScript>();
        return bar;
    }

    // "MenuInterfaces/Upgrades2_Menu": the buttons Upgrades2Controller and ShopController list, and its Animator.
    protected static void AddUpgradesMenuPrefab()
    {
        GameObject menu = Host.NewPrefab("MenuInterfaces/Upgrades2_Menu");
        foreach (string name in new[] { "UpgradeSecondUpgrades/UpgradesButton_Upgrades2", "Skins_Button/SkinsButton_Upgrades2",
            "Store_Button/StoreButton_Upgrades2", "NextSecondUpgrades/NextButton_Upgrades2" })
            Child(menu, "CenterElements/" + name);
        menu.AddComponent<Animator>();
    }

    #endregion

    #region Level scene

    // What a level scene ("Pack{p}_World{w}_Level{l}") holds for LevelController and the truck, and the prefabs the level loads:
    // "Interfaces/InGameInterface" (the HUD), "Interfaces/TimeCounter" (the 3-2-1 count, which ends in its "Done" state 3 s after
    // it shows) and the remote's hand (GameManager.joyHandPre, set once Boot has made the GameManager). Coins are named and tagged "Coins"; the finish is 100 units ahead.
    protected static GameObject BuildLevel(int coins = 3)
    {
        // The prefabs are registered before the scene objects, so they exist by the time
        // LevelController is added at the end.
        AddInGameInterfacePrefab();
        GameObject counter = Host.NewPrefab("Interfaces/TimeCounter");
        counter.AddComponent<Animator>();
        counter.AddComponent<CountdownStandIn>();
        foreach (string dust in new[] { "WheelDustDesert", "WheelDustForest", "WheelDustVulcan" })
            Host.NewPrefab("Particles/" + dust).AddComponent<ParticleSystem>();

        new GameObject("Desert");
        GameObject truck = new GameObject("Truck");
        truck.tag = "Player";
        GameObject body = Child(truck, "Body");
        // "0" + i gives Body_Transformation00 to Body_Transformation03.
        for (int i = 0; i < 4; i++)
            Child(body, "Body_Transformation0" + i).AddComponent<Animator>();
        foreach (string side in new[] { "FL", "FR", "BL", "BR" })
        {
            GameObject suspension = Child(body, "Truck_Suspension_" + side);
            suspension.AddComponent<Animation>();
            suspension.AddComponent<Animator>();
        }
        GameObject wheels = Child(truck, "Wheels");
        GameObject colliders = Child(truck, "WheelColliders");
        IntitializeWheels wheelParts = truck.AddComponent<IntitializeWheels>();
        wheelParts.wheelsParent = wheels.transform;
        // The wheels use FL, FR, RL and RR, while the suspensions above use BL and BR. The side is
        // joined into field names such as "wheelsFL" and "wheelsFLCollider". If no field has that
        // name, GetField returns null and SetValue throws a NullReferenceException.
        foreach (string side in new[] { "FL", "FR", "RL", "RR" })
        {
            Transform wheel = Child(wheels, "Wheel_" + side).transform;
            WheelCollider wheelCollider = Child(colliders, "WheelCollider_" + side).AddComponent<WheelCollider>();
            typeof(IntitializeWheels).GetField("wheels" + side).SetValue(wheelParts, wheel);
            typeof(IntitializeWheels).GetField("wheels" + side + "Collider").SetValue(wheelParts, wheelCollider);
        }
        Child(truck, "LookAt").transform.localPosition = new Vector3(0f, 1f, 0f);
        Child(truck, "CenterOfMass");
        Child(truck, "FindTargetGun");
        Child(truck, "FindTargetDrill");
        // This makes eight objects, from RayCastDamageDestination_Normal through
        // BodyCollider_Helicopter, each under its holder.
        foreach (string holder in new[] { "RayCastDamageDestination", "BodyCollider" })
        {
            GameObject parts = Child(truck, holder);
            foreach (string form in new[] { "Normal", "Gun", "Drill", "Helicopter" })
                Child(parts, holder + "_" + form);
        }
        truck.AddComponent<Rigidbody>();

        GameObject holderGo = new GameObject("MainCameraHolder");
        GameObject mainCamera = Child(holderGo, "Main Camera");
        mainCamera.AddComponent<Camera>();
        Child(holderGo, "ObjForRaycastCamera");
        holderGo.AddComponent<Animator>();
        InGameCameraManager cameraManager = holderGo.AddComponent<InGameCameraManager>();
        cameraManager.target = truck.transform;
        cameraManager.cameraRef = mainCamera.transform;
        cameraManager.cameraHolder = holderGo.transform;
        // Every camera array has four equal entries, so any index the camera manager reads gives
        // the same field of view, distance, height, offset and rotation.
        cameraManager.FieldOfView = new float[] { 60f, 60f, 60f, 60f };
        cameraManager.MinDistance = new float[] { 8f, 8f, 8f, 8f };
        cameraManager.MaxDistance = new float[] { 12f, 12f, 12f, 12f };
        cameraManager.MinHeight = new float[] { 2f, 2f, 2f, 2f };
        cameraManager.MaxHeight = new float[] { 3f, 3f, 3f, 3f };
        cameraManager.MinXpoz = new float[] { 0f, 0f, 0f, 0f };
        cameraManager.MaxXpoz = new float[] { 1f, 1f, 1f, 1f };
        cameraManager.MinRotation = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
        cameraManager.MaxRotation = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };

        for (int i = 0; i < coins; i++)
        {
            GameObject coin = new GameObject("Coins");
            coin.tag = "Coins";
            // Coins sit 10 units apart from z = 10, so the default 3 are at 10, 20 and 30, all
            // before the finish at 100. With 10 or more coins, the tenth one sits at z = 100, on
            // the finish.
            coin.transform.position = new Vector3(0f, 1f, 10f * (i + 1));
            coin.AddComponent<BoxCollider>().isTrigger = true;
        }
        GameObject finish = new GameObject("Finish");
        finish.tag = "Finish";
        finish.transform.position = new Vector3(0f, 0f, 100f);
        finish.AddComponent<BoxCollider>().isTrigger = true;

        // LevelController is added last, once the truck, camera, coins and finish it works with
        // exist.
        new GameObject("LevelController").AddComponent<LevelController>();
        return truck;
    }

    // Boots the game with a level scene open (as when the level scene itself is started: GameManager finds no
    // title screen to show and says the interface has loaded), with the remote's hand prefab set.
    // The level is GameStatus's current one (0, 0, 0 unless setLevel changes it), named as the level select names it.
    protected static GameManager BootInLevel(int frames = 40, Action<GameStatus> setLevel = null)
    {
        // Only one frame is stepped before the level is built, so the GameManager exists (and
        // joyHandPre can be set) while the level scene is still unbuilt. The other frames - 1
        // follow, which keeps the total at frames.
        GameManager game = Boot(1);
        game.joyHandPre = Host.NewPrefab("JoyHand");
        if (setLevel != null)
            setLevel(game.GetGameStatus());
        CurrentLevelProperties level = game.GetGameStatus().GetCurretnLevelProperties();
        // With the default status this gives "Pack0_World0_Level0".
        GameStatus.currentLevel = "Pack" + level.currentPack + "_World" + level.currentWorld + "_Level" + level.currentLevel;
        BuildLevel();
        Host.Step(frames - 1);
        return game;
    }

    static void AddInGameInterfacePrefab()
    {
        GameObject hud = Host.NewPrefab("Interfaces/InGameInterface");
        hud.transform.position = new Vector3(0f, 100f, 0f); // away from the track, as the GUI camera's interfaces are
        foreach (string text in new[] { "HealthText", "CoinsText", "TimeText", "XPText", "LevelNameText" })
            Child(hud, text).AddComponent<TextMesh>();
        Child(hud, "Health_Bar");
        foreach (AllButtons button in new[] { AllButtons.MenuButton_InGameInterface, AllButtons.AccelerationButton_InGameInterface,
            AllButtons.BrakeButton_InGameInterface, AllButtons.BackButton_InGameInterface, AllButtons.FrontButton_InGameInterface,
            AllButtons.FireButton_InGameInterface })
            Child(hud, button.ToString()).AddComponent<BoxCollider>();
        GameObject transformButtons = Child(hud, "TransformButtons");
        GameObject[] buttons = new GameObject[3];
        GameObject[] icons = new GameObject[3];
        GameObject[] lights = new GameObject[3];
        string[] forms = { "Gun", "Drill", "Helicopter" };
        for (int i = 0; i < 3; i++)
        {
            buttons[i] = Child(transformButtons, forms[i] + "Button");
            icons[i] = Child(buttons[i], forms[i] + "Icon");
            lights[i] = Child(buttons[i], forms[i] + "Light");
            icons[i].AddComponent<SpriteRenderer>();
            lights[i].AddComponent<SpriteRenderer>();
            buttons[i].AddComponent<BoxCollider>();
            // The transform buttons' ScaleTransformButton components start disabled.
            buttons[i].AddComponent<ScaleTransformButton>().enabled = false;
        }
        GameObject fireIcon = Child(hud, "FireButtonIcon");
        GameObject damage = Child(hud, "DamageIndicator");
        GameObject select = Child(hud, "SelectItem");
        GameObject left = Child(hud, "LeftArrow");
        GameObject right = Child(hud, "RightArrow");
        InGameInterfaceController controller = hud.AddComponent<InGameInterfaceController>();
        controller.buttons = buttons;
        controller.buttonIcons = icons;
        controller.lightIcons = lights;
        controller.buttonSprites = NamedSprites("Gun", "Drill", "Helicopter", "Truck");
        controller.lightSprites = NamedSprites("Gun", "Drill", "Helicopter", "Truck");
        controller.fireButtonIcon = fireIcon.AddComponent<SpriteRenderer>();
        controller.fireIcon = NamedSprites("Fire")[0];
        controller.chopperIcon = NamedSprites("Chopper")[0];
        controller.leftArrow = left;
        controller.rightArrow = right;
        controller.damageIndicator = damage;
        // The damage indicator starts hidden.
        damage.SetActive(false);
        controller.SelectItem = select.transform;
        // These lookups use the same names the button colliders were given above.
        controller.accButton = hud.transform.Find(AllButtons.AccelerationButton_InGameInterface.ToString());
        controller.fireButton = hud.transform.Find(AllButtons.FireButton_InGameInterface.ToString());
        hud.AddComponent<InGameInterfaceView>();
    }

    /// <summary>
    /// Each sprite carries only its name, in the order given.
    /// </summary>
    static Sprite[] NamedSprites(params string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
            sprites[i] = new Sprite { name = names[i] };
        return sprites;
    }

    #endregion
}

// Plays the count's animator to its "Done" state 3 s (real time: the game may be paused meanwhile) after it shows, as its animation does.
public class CountdownStandIn : MonoBehaviour
{
    /// <summary>
    /// A value below zero means the count has not shown yet. Its first Update records the moment it
    /// did.
    /// </summary>
    float shownAt = -1f;

    void Update()
    {
        // Real time is used, so a timeScale of 0 does not hold the count back.
        if (shownAt < 0f)
            shownAt = Time.realtimeSinceStartup;
        else if (Time.realtimeSinceStartup >= shownAt + 3f && GetComponent<Animator>().CurrentState != "Done")
            GetComponent<Animator>().Play("Done");
    }
}

// The loading screen's animations, which the loader waits on: in, then, once the new scene has had time to load, out.
public class LoadingStandIn : MonoBehaviour
{
    int framesIn;

    void Update()
    {
        Animator screen = GetComponent<Animator>();
        Animator logo = transform.Find("Logo").GetComponent<Animator>();
        // The logo starts its reverse only once the screen was sent StartAnimation and the logo
        // has no state yet. ++framesIn > 3 moves it to Idle on the fourth frame spent in that
        // state.
        if (screen.WasTriggered("StartAnimation") && logo.CurrentState == null)
            logo.Play("LoadingLogoReverse");
        else if (logo.CurrentState == "LoadingLogoReverse" && ++framesIn > 3)
            logo.Play("Idle");
        // After ReverseAnimation, the screen goes to Idle only while it has no state yet.
        if (screen.WasTriggered("ReverseAnimation") && screen.CurrentState == null)
            screen.Play("Idle");
    }
}

// The truck's body animations (every Animator under the Body it is on), as their controllers run them:
// StartTransform plays CarTransform, ReverseTransform ends in Idle.
public class BodyAnimations : MonoBehaviour
{
    /// <summary>
    /// This maps each Animator to how many of its triggers have been handled, so each trigger acts
    /// once even though Update runs every frame.
    /// </summary>
    readonly Dictionary<Animator, int> seen = new Dictionary<Animator, int>();

    void Update()
    {
        foreach (Animator animator in GetComponentsInChildren<Animator>())
        {
            int count;
            // For an Animator not seen before, TryGetValue leaves count at 0, so all of its
            // triggers are handled.
            seen.TryGetValue(animator, out count);
            for (; count < animator.Triggers.Count; count++)
            {
                if (animator.Triggers[count] == "StartTransform")
                    animator.Play("CarTransform");
                if (animator.Triggers[count] == "ReverseTransform")
                    animator.Play("Idle");
            }
            seen[animator] = count;
        }
    }
}
