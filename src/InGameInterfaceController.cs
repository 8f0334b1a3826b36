using UnityEngine;

// The in-game interface ("InGameInterface(Clone)", loaded by LevelController) and the game over
// interface: it holds the interface's parts that other scripts use (set in the prefab), loads popups
// and scenes for its view (InGameInterfaceView or GameOverView; an InGameInterfaceView is added when
// the prefab has none) and enables the view again when a popup loaded over it closes.
public class InGameInterfaceController : MonoBehaviour
{
    // The three transform buttons, their icons and their lights (PlayerInputView).
    public GameObject[] buttons = new GameObject[3];
    public GameObject[] buttonIcons = new GameObject[3];
    public GameObject[] lightIcons = new GameObject[3];
    public Sprite[] buttonSprites;
    public Sprite[] lightSprites;

    // The fire button shows the gun or the chopper icon; the tilt arrows hide for the chopper.
    public SpriteRenderer fireButtonIcon;
    public Sprite fireIcon;
    public Sprite chopperIcon;
    public GameObject leftArrow;
    public GameObject rightArrow;

    public GameObject damageIndicator;
    public Transform accButton;
    public Transform fireButton;
    // The frame that marks the remote's selected transform button.
    public Transform SelectItem;

    GenericInterfaceView view;
    ILoader loader;

    void Start()
    {
        view = GetComponent<GenericInterfaceView>();
        if (view == null)
        {
            view = gameObject.AddComponent<InGameInterfaceView>();
        }

        loader = Singleton<GameManager>.Instance.GetAssetLoader();
        if (loader != null)
        {
            loader.onPopupWasClosed += PopupWasClosed;
        }
    }

    void OnDestroy()
    {
        if (loader != null)
        {
            loader.onPopupWasClosed -= PopupWasClosed;
        }
    }

    void PopupWasClosed(GameObject parent)
    {
        if (parent == gameObject && view != null)
        {
            view.EnableGenericInterfaceView();
        }
    }

    // The level ended (completed, failed or out of time): the interface stops reacting.
    public void DisableVIewInterface()
    {
        if (view == null)
        {
            view = GetComponent<GenericInterfaceView>();
        }
        if (view != null)
        {
            view.DisableGenericInterfaceView();
        }
    }

    public void LoadPopup(string popupName, GameObject parent)
    {
        Singleton<GameManager>.Instance.GetAssetLoader().LoadPopup(popupName, parent);
    }

    public void LoadNewScene(string sceneName, bool autoTransition, LoadingDirection direction)
    {
        Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene(sceneName, autoTransition, direction);
    }
}
