using UnityEngine;
using System.Collections;

// Bases of the game's popups, menu interfaces and in-game interfaces.
// Clicks: each view or popup listens to the game's IInput onButtonUp (a button released
// under the pointer) and hands the button to PerformClickActions while it is enabled.
// Popups: a popup closes with ClosePopup, which destroys it and tells the loader
// (onPopupWasClosed with the popup's parent); the controller owning that parent enables its view again.


#region GenericPopup

public class GenericPopup : MonoBehaviour
{
    protected GameObject parent;
    protected ILoader loader;

    private IInput inputManager;
    private bool popupIsEnabled;

    // Called by the loader right after the popup is made (AssetsLoaderManager.LoadPopup).
    public void SetParent(GameObject _parent)
    {
        parent = _parent;
    }

    public virtual void Start()
    {
        loader = Singleton<GameManager>.Instance.GetAssetLoader();
        inputManager = Singleton<GameManager>.Instance.GetInputManager();
        if (inputManager != null)
        {
            inputManager.onButtonUp += ButtonClicked;
        }
        StartCoroutine(OpenPopup());
    }

    // The popup is enabled one frame after it starts, once the subclass's Start has run.
    // Frames rather than seconds, so that popups shown with the game paused open too.
    IEnumerator OpenPopup()
    {
        yield return null;
        EnablePopup();
    }

    public virtual void EnablePopup()
    {
        popupIsEnabled = true;
    }

    public virtual void DisablePopup()
    {
        popupIsEnabled = false;
    }

    void ButtonClicked(GameObject button)
    {
        if (popupIsEnabled)
        {
            PerformClickActions(button);
        }
    }

    public virtual void PerformClickActions(GameObject button)
    {
    }

    public virtual void ClosePopup()
    {
        DisablePopup();
        DestroyPopup();

        if (loader != null)
        {
            loader.TriggerPopupWasClosedEvent(parent);
        }
    }

    public virtual void DestroyPopup()
    {
        Destroy(gameObject);
    }

    public virtual void OnDestroy()
    {
        if (inputManager != null)
        {
            inputManager.onButtonUp -= ButtonClicked;
        }
    }
}

#endregion


#region GenericMenuInterfaceView

// The view of a menu interface; its controller (a GenericMenuInterfaceController on the same
// object) adds it. It is enabled when the interface has finished loading.
public class GenericMenuInterfaceView : MonoBehaviour
{
    protected MenuController menuController;
    protected GenericMenuInterfaceController correspondingController;
    protected IInput inputManager;
    protected bool viewIsEnabled;
    protected bool clicksEnebled;

    private ILoader loader;
    private bool waitingForLoad;

    public virtual void Start()
    {
        menuController = Singleton<MenuController>.Instance;

        correspondingController = GetComponent<GenericMenuInterfaceController>();
        if (correspondingController != null)
        {
            correspondingController.correspondingView = this;
        }

        inputManager = Singleton<GameManager>.Instance.GetInputManager();
        if (inputManager != null)
        {
            inputManager.onButtonUp += ButtonClicked;
        }

        // Loaded with a scene, the loader says when; loaded by the menu, the menu controller says when.
        waitingForLoad = true;
        loader = Singleton<GameManager>.Instance.GetAssetLoader();
        if (loader != null)
        {
            loader.onInterfaceWasLoaded += AllWasLoaded;
        }
        if (menuController != null)
        {
            menuController.onMenuInterfaceWasLoaded += AllWasLoaded;
        }
    }

    public virtual void Update()
    {
    }

    public virtual void AllWasLoaded(string currentInterface)
    {
        StopWaitingForLoad();
        EnableGenericInterfaceView();
    }

    void StopWaitingForLoad()
    {
        if (!waitingForLoad)
        {
            return;
        }
        waitingForLoad = false;
        if (loader != null)
        {
            loader.onInterfaceWasLoaded -= AllWasLoaded;
        }
        if (menuController != null)
        {
            menuController.onMenuInterfaceWasLoaded -= AllWasLoaded;
        }
    }

    public virtual void EnableGenericInterfaceView()
    {
        viewIsEnabled = true;
        EnableGenericInterfaceClicks();
    }

    public virtual void DisableGenericInterfaceView()
    {
        viewIsEnabled = false;
        DisableGenericInterfaceClicks();
    }

    public virtual void EnableGenericInterfaceClicks()
    {
        clicksEnebled = true;
    }

    public virtual void DisableGenericInterfaceClicks()
    {
        clicksEnebled = false;
    }

    void ButtonClicked(GameObject button)
    {
        if (viewIsEnabled && clicksEnebled)
        {
            PerformClickActions(button);
        }
    }

    public virtual void PerformClickActions(GameObject button)
    {
    }

    public virtual void OnDestroy()
    {
        StopWaitingForLoad();
        if (inputManager != null)
        {
            inputManager.onButtonUp -= ButtonClicked;
        }
    }
}

#endregion


#region GenericMenuInterfaceController

// The logic of a menu interface. It adds its view (see each subclass's Start), loads popups
// over it and enables it again when a popup loaded over it closes.
public class GenericMenuInterfaceController : MonoBehaviour
{
    public GenericMenuInterfaceView correspondingView;
    protected MenuController menuController;

    private ILoader loader;

    public virtual void Start()
    {
        menuController = Singleton<MenuController>.Instance;

        if (correspondingView == null)
        {
            correspondingView = GetComponent<GenericMenuInterfaceView>();
        }

        loader = Singleton<GameManager>.Instance.GetAssetLoader();
        if (loader != null)
        {
            loader.onPopupWasClosed += EnableViewInterface;
        }
    }

    // Handler of the loader's onPopupWasClosed.
    public virtual void EnableViewInterface(Object parent)
    {
        if (parent == gameObject && correspondingView != null)
        {
            correspondingView.EnableGenericInterfaceView();
        }
    }

    public void LoadPopup(string popupName, GameObject parent)
    {
        if (correspondingView != null)
        {
            correspondingView.DisableGenericInterfaceView();
        }
        Singleton<GameManager>.Instance.GetAssetLoader().LoadPopup(popupName, parent);
    }

    public void LoadNewScene(string sceneName, bool autoTransition, LoadingDirection direction)
    {
        Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene(sceneName, autoTransition, direction);
    }

    public virtual void OnDestroy()
    {
        if (loader != null)
        {
            loader.onPopupWasClosed -= EnableViewInterface;
        }
    }
}

#endregion


#region GenericInterfaceView

// The view of an in-game interface; its controller is the InGameInterfaceController on the same object.
// It is enabled when the loader says the interface has loaded (LevelController.Trigger).
public class GenericInterfaceView : MonoBehaviour
{
    protected InGameInterfaceController correspondingController;
    protected bool viewIsEnabled;

    private IInput inputManager;
    private ILoader loader;
    private bool waitingForLoad;

    public virtual void Start()
    {
        correspondingController = GetComponent<InGameInterfaceController>();

        inputManager = Singleton<GameManager>.Instance.GetInputManager();
        if (inputManager != null)
        {
            inputManager.onButtonUp += ButtonClicked;
        }

        loader = Singleton<GameManager>.Instance.GetAssetLoader();
        if (loader != null)
        {
            waitingForLoad = true;
            loader.onInterfaceWasLoaded += AllWasLoaded;
        }
    }

    public virtual void Update()
    {
    }

    void AllWasLoaded(string currentInterface)
    {
        StopWaitingForLoad();
        EnableGenericInterfaceView();
    }

    void StopWaitingForLoad()
    {
        if (waitingForLoad)
        {
            waitingForLoad = false;
            loader.onInterfaceWasLoaded -= AllWasLoaded;
        }
    }

    public virtual void EnableGenericInterfaceView()
    {
        viewIsEnabled = true;
    }

    public virtual void DisableGenericInterfaceView()
    {
        viewIsEnabled = false;
    }

    void ButtonClicked(GameObject button)
    {
        if (viewIsEnabled)
        {
            PerformClickActions(button);
        }
    }

    public virtual void PerformClickActions(GameObject button)
    {
    }

    // A view destroyed while enabled (its scene unloaded) is disabled first, so that it stops listening to the game.
    public virtual void OnDestroy()
    {
        if (viewIsEnabled)
        {
            DisableGenericInterfaceView();
        }
        StopWaitingForLoad();
        if (inputManager != null)
        {
            inputManager.onButtonUp -= ButtonClicked;
        }
    }
}

#endregion
