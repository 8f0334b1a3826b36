/*
 * Runs the first upgrade menu for both clicks and the joystick hand cursor. Start registers
 * Instance, caches five navigation targets (a back button found on the cloned navigation bar, the
 * left and right side roots, the upgrade and next buttons), replaces GameManager.joyHand with a
 * new cursor under this view, and starts two coroutines: one waits for the Upgrades1Controller
 * component, the other fills the shared boxButtonList after 1.75 seconds. The list order Back,
 * Left, Right, Upgrade, Next is what JoyHandOK's indices 0 to 4 and UpdateHandPosition's offsets
 * assume. A PlayerPrefs key FirstUpdateGuide drives a one-time guide that starts the cursor on
 * Next.
 */
using UnityEngine;
using System.Collections;
//升级界面
public class Upgrades1View : GenericMenuInterfaceView {

    public static Upgrades1View Instance;
    /// <summary>
    /// Filled by InitializeUpgrade1View rather than in Start; the click and joystick handlers
    /// dereference it, so they need the component to have been found before input arrives.
    /// </summary>
    private Upgrades1Controller upgradesController;
    public Transform BackButton_Menu;
    public Transform Left_Button;
    public Transform Right_Button;

    public Transform NextButton_Upgrades;
    public Transform UpgradeButton_Upgrades;


    public override void Start() {

        Debug.Log("Upgrades1View");
        Instance = this;
        base.Start();
        // The back button lives on the navigation bar clone, outside this view; if no active
        // object matches the path, Find returns null and reading .transform throws.
        BackButton_Menu = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;
        // The whole AlignLeft and AlignRight roots serve as cursor targets for the previous and
        // next truck actions, list indices 1 and 2.
        Left_Button = gameObject.transform.Find("AlignLeft");
        Right_Button = gameObject.transform.Find("AlignRight");
        NextButton_Upgrades = gameObject.transform.Find("AlignRight/RightSide/NextUpgrades/NextButton_Upgrades");
        UpgradeButton_Upgrades = gameObject.transform.Find("AlignLeft/LeftSide/Upgrade/UpgradeButton_Upgrades");
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;
        Singleton<GameManager>.Instance.joyHand.transform.position = new Vector3(20, 20, 0);
        // Both coroutines begin in the same frame; the list coroutine waits 1.75 seconds before
        // touching the controller-dependent guide.
        StartCoroutine(InitializeUpgrade1View());
        StartCoroutine(InitBoxButtonList());
    }
    
    /// <summary>
    /// Polls once per frame until an Upgrades1Controller is on this GameObject, so a controller
    /// added after Start is still picked up; if none is ever added the loop keeps running.
    /// </summary>
    IEnumerator InitializeUpgrade1View ()
    {
        upgradesController = gameObject.GetComponent<Upgrades1Controller>();
        
        while(upgradesController == null) {
            upgradesController = gameObject.GetComponent<Upgrades1Controller>();
            yield return null;
        }
    }
    
    public override void PerformClickActions(GameObject button) {
        
        // Back plays the back sound and returns to the title menu, disabling this whole view.
        if(button.name == AllButtons.BackButton_Menu.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);
            
            menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }
        
        if(button.name == AllButtons.NextButton_Upgrades.ToString()) {

            // The first press of Next completes the upgrade guide: it sets canMove, saves the key,
            // hides the controller's Guide and removes the pulsing RotateJoy added by
            // FiestUpGradeGuide. JoyHandOK case 4 repeats this block, so the two must change
            // together.
            if (PlayerPrefs.GetInt("FirstUpdateGuide", 0) == 0)
            {
                GameManager.canMove = true;
                PlayerPrefs.SetInt("FirstUpdateGuide", 1);
                upgradesController.Guide.SetActive(false);
                Destroy(NextButton_Upgrades.parent.GetComponent<RotateJoy>());
            }
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
            menuController.LoadMenu(MenuInterfaces.LevelSelect, gameObject, 1.0f);
            Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(0);
            DisableGenericInterfaceView();
        }

        // Opens the second upgrade menu and disables this view.
        if(button.name == AllButtons.UpgradeButton_Upgrades.ToString()) {

            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
            menuController.LoadMenu(MenuInterfaces.Upgrades2, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }

        // The four truck buttons share one pattern: the controller receives the clicked name, and
        // only clicks are disabled because this menu stays open.
        if(button.name == AllButtons.Normal_0_Trans_Button.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
            
            upgradesController.TruckButtonClicked(button.name);
            DisableGenericInterfaceClicks();
        }

        if(button.name == AllButtons.Helicopter_3_Trans_Button.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
            
            upgradesController.TruckButtonClicked(button.name);
            DisableGenericInterfaceClicks();
        }

        if(button.name == AllButtons.Drill_2_Trans_Button.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
            
            upgradesController.TruckButtonClicked(button.name);
            DisableGenericInterfaceClicks();
        }

        if(button.name == AllButtons.Gun_1_Trans_Button.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
            
            upgradesController.TruckButtonClicked(button.name);
            DisableGenericInterfaceClicks();
        }

        // The arrow buttons step the truck selection by +1 or -1 through the controller, again
        // disabling only clicks.
        if(button.name == AllButtons.NextCarButton_Upgrades.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Arrow, false);
            
            upgradesController.ChangeTruck(1);
            DisableGenericInterfaceClicks();
        }

        if(button.name == AllButtons.PreviousCarButton_Upgrades.ToString()) {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Arrow, false);
            
            upgradesController.ChangeTruck(-1);
            DisableGenericInterfaceClicks();
        }
    }

    /// <summary>
    /// Same pattern as the title list with a 1.75 second wait; the list is rebuilt in index order 0
    /// Back, 1 Left, 2 Right, 3 Upgrade, 4 Next, and Upgrade is selected by default.
    /// </summary>
    IEnumerator InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.UpGrade1;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.75f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(BackButton_Menu);
        GameManager.boxButtonList.Add(Left_Button);
        GameManager.boxButtonList.Add(Right_Button);
        GameManager.boxButtonList.Add(UpgradeButton_Upgrades);
        GameManager.boxButtonList.Add(NextButton_Upgrades);
        GameManager.buttonIndex = 3;
        // On the first visit the selection starts on Next (index 4) and canMove stays false until
        // Next is confirmed; clicks remain blocked until FiestUpGradeGuide runs 0.25 seconds
        // later.
        if(PlayerPrefs.GetInt("FirstUpdateGuide", 0) == 0)
        {
            GameManager.canMove = false;
            GameManager.buttonIndex = 4;
            Invoke("FiestUpGradeGuide", 0.25f);
        }
        else
        {
            UpdateHandPosition();
            GameManager.canClick = true;
        }
    }
    /// <summary>
    /// Invoked by name from the list coroutine: adds a RotateJoy to Next's parent and sets it to
    /// 1.2 on x and y, time 1, delay 0.25 and a pingPong loop, shows the controller's Guide, places
    /// the cursor on Next, then uses iTween.MoveFrom to slide it there from the Upgrade button over
    /// 1 second before allowing clicks.
    /// </summary>
    private void FiestUpGradeGuide()
    {
        NextButton_Upgrades.parent.gameObject.AddComponent<RotateJoy>();
        NextButton_Upgrades.parent.GetComponent<RotateJoy>().x = 1.2f;
        NextButton_Upgrades.parent.GetComponent<RotateJoy>().y = 1.2f;
        NextButton_Upgrades.parent.GetComponent<RotateJoy>().time = 1;
        NextButton_Upgrades.parent.GetComponent<RotateJoy>().delay = 0.25f;
        NextButton_Upgrades.parent.GetComponent<RotateJoy>().loopType = "pingPong";
        upgradesController.Guide.SetActive(true);
        UpdateHandPosition();
        iTween.MoveFrom(Singleton<GameManager>.Instance.joyHand.gameObject, UpgradeButton_Upgrades.position, 1);
        GameManager.canClick = true;
    }
    /// <summary>
    /// Index 2 (Right root) gets offset (-0.6, 0.2, 0), index 1 (Left root) gets (0.1, 0.16, 0),
    /// and all other targets get none. For example, index 2 with the Right root at (5, 0, 0) puts
    /// the hand at (4.4, 0.2, 0). An index outside 0 to Count-1 only re-shows the hand.
    /// </summary>
    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 2)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(-0.6f, 0.2f, 0);
            }
            else if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0.1f, 0.16f, 0);

            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0, 0, 0);

            }
        }
    }
    /// <summary>
    /// Joystick confirm: isBack takes the Back path whatever the index; otherwise each index
    /// repeats its click branch: 0 title, 1 previous truck, 2 next truck, 3 Upgrades2, 4 level
    /// select. Other indices do nothing.
    /// </summary>
    public void JoyHandOK(bool isBack = false)
    {
        if (isBack)
        {
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);
            menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
            DisableGenericInterfaceView();
            return;
        }
        switch (GameManager.buttonIndex)
        {
            case 0:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);
                menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
                DisableGenericInterfaceView();
                break;
            case 1:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Arrow, false);
                upgradesController.ChangeTruck(-1);
                DisableGenericInterfaceClicks();
                break;
            case 2:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Arrow, false);
                upgradesController.ChangeTruck(1);
                DisableGenericInterfaceClicks();
                break;
            case 3:
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
                menuController.LoadMenu(MenuInterfaces.Upgrades2, gameObject, 1.0f);
                DisableGenericInterfaceView();
                break;

            case 4:
                // Same first-guide completion as the Next click branch in PerformClickActions.
                if (PlayerPrefs.GetInt("FirstUpdateGuide", 0) == 0)
                {
                    GameManager.canMove = true;
                    PlayerPrefs.SetInt("FirstUpdateGuide", 1);
                    upgradesController.Guide.SetActive(false);
                    Destroy(NextButton_Upgrades.parent.GetComponent<RotateJoy>());
                }
                Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
                menuController.LoadMenu(MenuInterfaces.LevelSelect, gameObject, 1.0f);
                Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(0);
                DisableGenericInterfaceView();
                break;
            default:
                break;
        }
    }
}
