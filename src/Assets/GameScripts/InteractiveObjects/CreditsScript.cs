using UnityEngine;

// The Credits scene (opened from Settings): it shows the credits with one way out, back to
// the Settings menu, by the remote (GameManager sends PanelType.Credit's OK and Back here) or a click.
public class CreditsScript : MonoBehaviour
{
    /// <summary>
    /// Set in Start and read by GameManager while curPanel is Credit. The remote path goes through
    /// this reference, so it must be assigned before any key press reaches the Credit case.
    /// </summary>
    public static CreditsScript Instance;

    // The back button's holder, where the remote's hand points.
    public Transform backButton;

    IInput inputManager;
    bool leaving;

    void Start()
    {
        Instance = this;

        // The panel and button list are reset before input is enabled at the end of Start. With
        // one entry, Count - 1 is 0, so the default move branch keeps buttonIndex at 0. With no
        // backButton the list is empty and the index also stays 0.
        GameManager.curPanel = PanelType.Credit;
        GameManager.boxButtonList.Clear();
        if (backButton != null)
        {
            GameManager.boxButtonList.Add(backButton);
        }
        GameManager.buttonIndex = 0;

        GameManager gameManager = Singleton<GameManager>.Instance;
        if (gameManager.joyHandPre != null)
        {
            // A new hand is made each time this scene starts. It is parented here so it goes away
            // with the scene.
            gameManager.joyHand = Instantiate(gameManager.joyHandPre) as GameObject;
            gameManager.joyHand.transform.parent = transform;
        }
        UpdateHandPosition();

        inputManager = gameManager.GetInputManager();
        if (inputManager != null)
        {
            // The input manager lives on the persistent GameManager. OnDestroy must remove this
            // handler, or clicks keep reaching a destroyed object.
            inputManager.onButtonUp += ButtonClicked;
        }
        GameManager.canClick = true;
    }

    void OnDestroy()
    {
        if (inputManager != null)
        {
            inputManager.onButtonUp -= ButtonClicked;
        }
    }

    void ButtonClicked(GameObject button)
    {
        if (button.name == AllButtons.BackButton_Menu.ToString())
        {
            JoyHandOK();
        }
    }

    public void UpdateHandPosition()
    {
        GameObject joyHand = Singleton<GameManager>.Instance.joyHand;
        if (joyHand != null && backButton != null)
        {
            joyHand.SetActive(true);
            joyHand.transform.position = backButton.position;
        }
    }

    // Back to the Settings menu.
    public void JoyHandOK()
    {
        // OK, Back and a click all end here. The flag makes sure only the first of them starts a
        // scene load.
        if (leaving)
        {
            return;
        }
        leaving = true;
        // Stops detectPressedKeyOrButton from dispatching remote input while the next scene loads.
        GameManager.canClick = false;

        // Set before LoadNewScene so the loaded scene can read which menu to open.
        Singleton<GameManager>.Instance.SetInterfaceToLoad(MenuInterfaces.Settings);
        Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene(SceneNames.Garage_Small.ToString(), true, LoadingDirection.Default);
    }
}
