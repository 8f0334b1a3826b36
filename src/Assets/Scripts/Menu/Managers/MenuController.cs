/*
 * Drives the menu scene. On start it picks the interface to show, caches scene objects found by
 * name and calls LoadMenu. LoadMenu's coroutine swaps interface prefabs loaded from Resources
 * under "MenuInterfaces/". Each load first keeps the navigation bar and the shared upgrades menu
 * in step with the target interface and fires camera and platform animator triggers through
 * StartAnimation. It then waits, creates the new interface, destroys the old one and raises
 * onMenuInterfaceWasLoaded a second later. Animator state names are always checked on layer 0, and
 * the animator and car references come from Start and InitializeMenuController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Signature of onMenuInterfaceWasLoaded handlers; inside this class the only raise passes null as
/// the argument.
/// </summary>
public delegate void MenuInterfaceWasLoaded(string currentInterface);

public class MenuController : Singleton<MenuController>, IMenuController
{
    /// <summary>
    /// When true, Start keeps the inspector value of interfaceToLoad instead of taking and clearing
    /// the request stored in GameManager.
    /// </summary>
    public bool debug = false;
    public MenuInterfaces interfaceToLoad;
    private MenuInterfaces currentInterface;
    /// <summary>
    /// Starts as Null so GetLastScene falls back to TitleScreen until SetLastScene is called.
    /// </summary>
    private MenuInterfaces lastInterface = MenuInterfaces.Null;

    internal MenuCarTransformManager menuCarTransformManager;

    /// <summary>
    /// Single navigation bar instance, created for any interface except TitleScreen and Null, and
    /// destroyed one second after its reverse animation starts.
    /// </summary>
    public GameObject navigationBar;
    public GameObject upgradesMenu;
    public GameObject skinsMenu;
    
    //Object instantiated by default=>only setted active when needed
    private Animator menuAnimator;
    internal Animator roundPlatformAnimator;
    internal GameObject roundPlatform;
    internal GameObject projector;
    internal GameObject truck;
    internal GameObject levelSelect1;
    internal GameObject levelSelect2;
    internal GameObject popupToRotate;

    internal TruckUpgradeCheck truckUpgradesCheck;

    private bool activateObjects;

    //Events
    public event MenuInterfaceWasLoaded onMenuInterfaceWasLoaded;

    /// <summary>
    /// The null check keeps a raise with no subscribers from throwing.
    /// </summary>
    public void TriggerMenuInterfaceWasLoadedEvent(string currentInterface)
    {
        if (this.onMenuInterfaceWasLoaded != null)
        {
            this.onMenuInterfaceWasLoaded(currentInterface);
        }
    }

    private void Start()
    {
        if (!debug)
        {
            // The stored request is consumed once. Clearing it to Null means the next Start
            // without a new request loads the title screen.
            interfaceToLoad = GameManager.Instance.GetInterfaceToLoad();
            GameManager.Instance.SetInterfaceToLoad(MenuInterfaces.Null);
        }


        // Registers this scene's controller with GameManager, taking it from the object named
        // MenuScriptsHolder.
        GameManager.Instance.SetMenuManager(GameObject.Find("MenuScriptsHolder").GetComponent<MenuController>());


        menuAnimator = GameObject.Find("MenuCamera").GetComponent<Animator>();
        projector = GameObject.Find("Projector");
        truck = GameObject.Find("Truck_Holder");
        levelSelect1 = GameObject.Find("LevelSelect_CylinderNo1");
        levelSelect2 = GameObject.Find("LevelSelect_CylinderNo2");
        popupToRotate = GameObject.Find("PopUpToRotate");
        roundPlatform = GameObject.Find("RoundPlatform");
        roundPlatformAnimator = roundPlatform.GetComponent<Animator>();

        StartCoroutine(InitializeMenuController());

        // These objects are hidden only after the Find calls above, because GameObject.Find does
        // not return inactive objects. The cached references stay usable for SetActive later.
        projector.SetActive(false);
        levelSelect1.SetActive(false);
        levelSelect2.SetActive(false);
        popupToRotate.SetActive(false);

        LoadMenu(interfaceToLoad, null, 0f);
    }

    /// <summary>
    /// Polls once per frame until the truck's first child has a Body with MenuCarTransformManager,
    /// then caches TruckUpgradeCheck from the same object. Until then menuCarTransformManager can
    /// be null.
    /// </summary>
    IEnumerator InitializeMenuController()
    {
        menuCarTransformManager = truck.transform.GetChild(0).FindChild("Body").GetComponent<MenuCarTransformManager>();

        while (menuCarTransformManager == null)
        {
            menuCarTransformManager = truck.transform.GetChild(0).FindChild("Body").GetComponent<MenuCarTransformManager>();
            yield return null;
        }

        truckUpgradesCheck = truck.transform.GetChild(0).FindChild("Body").GetComponent<TruckUpgradeCheck>();
    }

    private void DestroyNnavigationBar()
    {
        Destroy(navigationBar);
    }

    /// <summary>
    /// Returns at once. The swap happens over the following frames and takes at least wait seconds.
    /// </summary>
    public void LoadMenu(MenuInterfaces menuInterface, GameObject interfaceToDestroy, float wait = 0)
    {
        StartCoroutine(LoadMenuCoroutine(menuInterface, interfaceToDestroy, wait));
    }

    IEnumerator LoadMenuCoroutine(MenuInterfaces menuInterface, GameObject interfaceToDestroy, float wait = 0)
    {
        // A Null request still loads the title screen below, but it raises no loaded event.
        bool trigger = true;

        if (menuInterface == MenuInterfaces.Null)
            trigger = false;

        if (menuInterface != MenuInterfaces.TitleScreen && menuInterface != MenuInterfaces.Null)
        {
            // Recreates the bar when none exists or when one is fading out with its destroy still
            // pending. Cancelling the pending call and replacing the fading bar leaves a fresh
            // copy that is not removed a second later.
            if (navigationBar == null || IsInvoking("DestroyNnavigationBar"))
            {
                CancelInvoke("DestroyNnavigationBar");
                Destroy(navigationBar);
                // Placed at the GUI camera's height, as the upgrades menu is too.
                navigationBar = Instantiate(Resources.Load("MenuInterfaces/" + MenuInterfaces.NavigationBar)) as GameObject;
                navigationBar.transform.position = new Vector3(0, CameraManagerGlobal.guiCamera.transform.position.y, 0);
            }
        }
        else
        {
            if (navigationBar != null)
            {
                // Plays the bar's exit animation and removes it after 1 second. The method is
                // invoked by name so that IsInvoking and CancelInvoke above can find and stop it.
                navigationBar.GetComponent<Animator>().SetTrigger("ReverseAnimation");
                Invoke("DestroyNnavigationBar", 1f);
            }
        }

        if (menuInterface == MenuInterfaces.Upgrades1)
        {
            try
            {
                // Any exception is ignored, for example one raised while InitializeMenuController
                // has not yet found the component.
                menuCarTransformManager.StopAutotransform();
            }
            catch { }

            // From the LevelSelect2 or LevelSelect3 camera states, an Upgrades1 request becomes
            // Upgrades2.
            if (menuAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.LevelSelect3") || menuAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.LevelSelect2"))
                menuInterface = MenuInterfaces.Upgrades2;

            // While the platform shows cylinder 2 or its pop-up, the request only starts the
            // reverse animation and the coroutine ends. No interface is created and
            // interfaceToDestroy is kept.
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_CylinderNo2"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.ReverseCylinder2.ToString());
                yield break;
            }

            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_CylinderNo2_PopUp"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.ReversePopUp.ToString());
                yield break;
            }

            if (menuInterface != MenuInterfaces.Upgrades2)
                StartAnimation(AnimTriggers.StartUpgrades1);
        }

        // Upgrades2 and Shop share one upgradesMenu instance, created the first time it is needed,
        // so moving between them keeps it. Any other interface destroys it.
        if (menuInterface == MenuInterfaces.Upgrades2 || menuInterface == MenuInterfaces.Shop)
        {
            if (upgradesMenu == null)
            {
                upgradesMenu = Instantiate(Resources.Load("MenuInterfaces/" + MenuInterfaces.Upgrades2_Menu)) as GameObject;
                upgradesMenu.transform.position = new Vector3(0, CameraManagerGlobal.guiCamera.transform.position.y, 0);
            }

        }
        else
        {
            Destroy(upgradesMenu);
        }

        // Null becomes TitleScreen only after the navigation bar step, so a Null request still
        // hides the bar.
        if (menuInterface == MenuInterfaces.Null)
            menuInterface = MenuInterfaces.TitleScreen;

        // The title animation is skipped while GameStatus.introIsPlaying is set; StartTitleCar
        // clears that flag.
        if (menuInterface == MenuInterfaces.TitleScreen && !GameStatus.introIsPlaying)
        {
            Debug.Log("intro is playing");
            StartAnimation(AnimTriggers.StartTitleScreen);
        }

        if (menuInterface == MenuInterfaces.Settings)
            StartAnimation(AnimTriggers.StartSettings);

        if (menuInterface == MenuInterfaces.Upgrades2)
            StartAnimation(AnimTriggers.StartUpgrades2);

        if (menuInterface == MenuInterfaces.Shop)
            StartAnimation(AnimTriggers.StartShop);

        if (menuInterface == MenuInterfaces.LevelSelect)
            StartAnimation(AnimTriggers.StartLevelSelect);

        yield return new WaitForSeconds(wait);

        // Both the prefab path and the instance name come from the enum member name, e.g. Settings
        // loads "MenuInterfaces/Settings". Renaming drops the "(Clone)" suffix that Unity adds.
        GameObject go = Instantiate(Resources.Load("MenuInterfaces/" + menuInterface)) as GameObject;
        go.name = menuInterface.ToString();

        currentInterface = menuInterface;

        // The old interface is removed only after the new one has been created.
        Destroy(interfaceToDestroy);
        // The loaded event fires 1 second later with a null argument.
        if (trigger)
            Invoke("TriggerLoadinEvent", 1f);
    }

    private void TriggerLoadinEvent()
    {
        TriggerMenuInterfaceWasLoadedEvent(null);
    }

    /// <summary>
    /// Sets matching platform triggers for some cases, then always sets the camera trigger named
    /// after the AnimTriggers member.
    /// </summary>
    public void StartAnimation(AnimTriggers trigger)
    {
        // StartIntro starts the platform car 1 second later through StartTitleCar.
        if (trigger == AnimTriggers.StartIntro)
            Invoke("StartTitleCar", 1f);

        if (trigger == AnimTriggers.StartIntroReverse)
        {
        }

        if (trigger == AnimTriggers.StartLevelSelect)
        {
            // Which platform reverse trigger is used depends on the game status showPack flag.
            if (GameManager.Instance.GetGameStatus().showPack)
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartCarReverse.ToString());
            else
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartCarReverse0.ToString());

        }

        if (trigger == AnimTriggers.StartUpgrades1)
        {
            // From Idle the car is brought up; from the cylinder 1 state the projector reverse
            // runs instead.
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartCar.ToString());
            }
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_Cylinder1"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartProjectorReverse.ToString());
            }
        }

        if (trigger == AnimTriggers.StartUpgrades2)
        {
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartCar.ToString());
            }

            // Unlike Upgrades1, Upgrades2 also reverses the projector when the platform is in the
            // Projector state.
            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Projector"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartProjectorReverse.ToString());
            }

            if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Platform_Cylinder1"))
            {
                roundPlatformAnimator.SetTrigger(AnimTriggers.StartProjectorReverse.ToString());
            }
        }

        menuAnimator.SetTrigger(trigger.ToString());
    }

    void StartTitleCar()
    {
        // Starts the car only if the platform is still Idle. It always clears introIsPlaying, so
        // later TitleScreen loads run the title animation.
        if (roundPlatformAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
        {
            roundPlatformAnimator.SetTrigger(AnimTriggers.StartCar.ToString());
        }
        GameStatus.introIsPlaying = false;
    }

    /// <summary>
    /// Falls back to TitleScreen while no last scene has been stored.
    /// </summary>
    public MenuInterfaces GetLastScene()
    {
        if (lastInterface == MenuInterfaces.Null)
            return MenuInterfaces.TitleScreen;

        return lastInterface;
    }
    public void SetLastScene(MenuInterfaces _lastInterface)
    {
        lastInterface = _lastInterface;
    }

    public MenuInterfaces GetCurrentInterface()
    {
        return currentInterface;
    }

    void Update()
    {
    }
}
