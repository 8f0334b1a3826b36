/*
 * Drives the title menu for both pointer clicks and a joystick-style hand cursor. Start registers
 * the static Instance, creates a hand cursor from the GameManager prefab under this view, and
 * starts InitBoxButtonList, which after 1.2 seconds fills the shared GameManager.boxButtonList
 * with the Play and Settings holders and parks the cursor on index 0. PerformClickActions and
 * JoyHandOK lead to the same menu switches, so list index 0 must stay Play and index 1 Settings. A
 * PlayerPrefs key named FirstGuide gates a one-time guide popup and, until that popup is shown,
 * blocks the Escape exit popup through GameManager.canExit.
 */
using UnityEngine;
using System.Collections;

public class TitleScreenView : GenericMenuInterfaceView {

    /// <summary>
    /// Reassigned on every Start, so with several live title views only the newest is reachable
    /// through it.
    /// </summary>
    public static TitleScreenView Instance;
    public Transform SettingsButton;
    public Transform PlayButton;

    public override void Start() {

        Instance = this;

        base.Start();
        GameManager.curPanel = PanelType.TitleScreen;
        // A missing key reads as 0, so on a fresh install Escape stays disabled until
        // LoadFirstGuidPop sets canExit back to true.
        if(PlayerPrefs.GetInt("FirstGuide", 0) == 0) //第一次执行
        {
            GameManager.canExit = false;
        }
        // These holders are the positions the hand cursor jumps to; if a child is renamed,
        // Transform.Find returns null for it.
        SettingsButton = gameObject.transform.Find("Buttons/SettingsButtonHolder");
        PlayButton = gameObject.transform.Find("Buttons/PlayButtonHolder");

        // The shared joyHand reference now points at this view's new cursor, and every later
        // UpdateHandPosition call moves this instance.
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;
        Singleton<GameManager>.Instance.joyHand.transform.position = new Vector3(20, 20, 0);

        StartCoroutine(InitBoxButtonList());
    }
    
    public override void PerformClickActions(GameObject button) {
        base.PerformClickActions(button);
        
        // Buttons are identified by GameObject name matched against the AllButtons enum text, so
        // renaming a scene object stops its branch from matching.
        if(button.name == AllButtons.PlayButton_TitleScreen.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
            menuController.LoadMenu(MenuInterfaces.Upgrades1, gameObject, 1.0f);
            GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("ReverseLogo");
            DisableGenericInterfaceView();
        }

        if(button.name == AllButtons.SettingsButton_TitleScreen.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
            
            menuController.LoadMenu(MenuInterfaces.Settings, gameObject, 1.0f);
            GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("ReverseLogo");
            DisableGenericInterfaceView();
        }


        if(button.name == AllButtons.RewardButton_TitleScreen.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
            Debug.Log("Reward");
            
            GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("ReverseLogo");
            DisableGenericInterfaceView();
        }


        if (button.name.Equals(AllButtons.BackButton_TitleScreen.ToString()))
        {
            Debug.Log("aaaaa");
        }
    }

    public override void EnableGenericInterfaceView() {

        base.EnableGenericInterfaceView();
        // firstRun is static, so StartIntro plays only on the first enable in the running game;
        // later enables only replay the logo and view animations.
        if (!GameManager.firstRun)
        {
            GameManager.firstRun = true;
            menuController.StartAnimation(AnimTriggers.StartIntro);
        }

        GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("StartLogo");
        gameObject.GetComponent<Animator>().SetTrigger("StartAnimation");
    }

    public override void Update() {
        base.Update();
        // GameObject.Find only returns active objects, so while an active object named
        // ExitConfirmation_Popup exists, further Escape presses do nothing.
        if (Input.GetKeyDown(KeyCode.Escape) == true && !GameObject.Find("ExitConfirmation_Popup"))
        {
            if (!GameManager.canExit)
            {
                return;
            }
            correspondingController.LoadPopup(PopupNames.ExitConfirmation_Popup.ToString(), gameObject);
            
            menuController.StartAnimation(AnimTriggers.StartIntroReverse);
            GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("ReverseLogo");
        }
    }
    /// <summary>
    /// Public so InitScreenTitle can rerun it; clicks stay blocked and the cursor hidden for the
    /// whole 1.2 second wait.
    /// </summary>
    public IEnumerator InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.TitleScreen;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.2f);
        // boxButtonList is shared by all menu views, so it is cleared first; the previous view's
        // entries would otherwise shift the indices JoyHandOK depends on.
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(PlayButton);
        GameManager.boxButtonList.Add(SettingsButton);
        GameManager.buttonIndex = 0;
        UpdateHandPosition();

        GameManager.canClick = true;
        // curPanel is checked again because another view can change it during the wait; Invoke
        // finds the guide method by its string name.
        if (PlayerPrefs.GetInt("FirstGuide", 0) == 0 && GameManager.curPanel == PanelType.TitleScreen)
        {
            Invoke("LoadFirstGuidPop", 2.8f);

        }
    }
    /// <summary>
    /// Shows the guide through this object's TitleScreenController, then stores FirstGuide as 1 so
    /// later launches skip it, and re-enables Escape.
    /// </summary>
    private void LoadFirstGuidPop()
    {
        transform.GetComponent<TitleScreenController>().LoadPopup(PopupNames.FirstGuide_Popup.ToString(), gameObject);
        PlayerPrefs.SetInt("FirstGuide", 1);
        GameManager.canExit = true;
    }
    /// <summary>
    /// The cursor is re-shown even when the index is out of range, in which case it keeps its old
    /// position; in range it sits exactly on the holder.
    /// </summary>
    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// Joystick confirm: index 0 does what clicking Play does, index 1 what clicking Settings does,
    /// and any other index does nothing.
    /// </summary>
    public void JoyHandOK(bool isBack = false)
    {
        
        
        switch (GameManager.buttonIndex)
        {
            case 0:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
                menuController.LoadMenu(MenuInterfaces.Upgrades1, gameObject, 1.0f);
                GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("ReverseLogo");
                DisableGenericInterfaceView();
                break;
            case 1:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);

                menuController.LoadMenu(MenuInterfaces.Settings, gameObject, 1.0f);
                GameObject.Find("Logo_Trucksform_2").GetComponent<Animator>().SetTrigger("ReverseLogo");
                DisableGenericInterfaceView();
            
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Builds a fresh cursor under the object named TitleScreen on layer 10 and reruns the list
    /// coroutine, which then positions it.
    /// </summary>
    public void InitScreenTitle()
    {
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = GameObject.Find("TitleScreen").transform;
        Singleton<GameManager>.Instance.joyHand.layer = 10;
        StartCoroutine(InitBoxButtonList());
    }
}
