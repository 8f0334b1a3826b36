/*
 * Runs the in-game pause menu with Resume, Restart and Menu buttons, reachable by click or with
 * the shared joystick hand. Start caches the three button holders, replaces GameManager's joyHand
 * with a copy parented under the popup, and starts InitBoxButton with a 1.5 second wait. When the
 * wait ends, the list is published as Resume 0, Restart 1 and Menu 2, the order JoyHandOK switches
 * on. Tearing the popup down through DestroyPopup asks the LevelController to resume with a
 * counter.
 */
using UnityEngine;
using System.Collections;

public class InGameMenuPopup : GenericPopup
{
	
	public static InGameMenuPopup Instance;
	
    public Transform RestartButton = null;
    public Transform ResumeButton = null;
    public Transform MenuButton = null;

    public override void Start()
    {
        base.Start();
        Instance = this;
        RestartButton = transform.Find("RestartButtonHolder");
        ResumeButton = transform.Find("ResumeButtonHolder");
        MenuButton = transform.Find("MenuButtonHolder");

        Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;

        Singleton<GameManager>.Instance.joyHand.layer = 11;

        // The coroutine is started by name, so it runs InitBoxButton with 1.5 as its waitTime
        // argument.
        StartCoroutine("InitBoxButton",1.5f);
    }
	
    public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
        if (button.name == AllButtons.MenuButton_InGameMenuPopup.ToString())
		{
			loader.LoadNewScene(SceneNames.Garage_Small.ToString(),true, LoadingDirection.Default);
			Time.timeScale = 1;
			// The interface to open is set to LevelSelect on the GameManager alongside loading the
			// garage scene.
			Singleton<GameManager>.Instance.SetInterfaceToLoad(MenuInterfaces.LevelSelect);
			DisablePopup();
			Debug.Log("Menu Button");
		}

        if (button.name == AllButtons.ResumeButton_InGameMenuPopup.ToString())
		{
			DisablePopup();
			ClosePopup();
			// Resuming hands the joystick hand back to the in-game interface.
			InGameInterfaceView.Instance.InitGameJoyHand();
		}

        if (button.name == AllButtons.RestartButton_InGameMenuPopup.ToString())
		{   
			loader.LoadNewScene(GameStatus.currentLevel,true, LoadingDirection.Default);
			DisablePopup();
		}
	}

    public override void DestroyPopup(){
		// Resuming the level runs before the base teardown.
		Singleton<LevelController>.Instance.ResumeGameWithCounter();
		base.DestroyPopup();
	}
    
    IEnumerator InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.GamePausePop;

        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
		// Unlike InitBoxButton, this waits 2 seconds of scaled time.
		yield return new WaitForSeconds(2.0f);
	   
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(ResumeButton);
        GameManager.boxButtonList.Add(RestartButton);
        GameManager.boxButtonList.Add(MenuButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();
        GameManager.canClick = true;
    }
	
	IEnumerator InitBoxButton(float waitTime)
    {
        GameManager.curPanel = PanelType.GamePausePop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        // Time.realtimeSinceStartup ignores Time.timeScale, so this wait ends after waitTime real
        // seconds even at time scale zero. With waitTime 1.5 and a start of 10.0, the loop yields
        // every frame until 11.5.
        float start = Time.realtimeSinceStartup;
		
        while (Time.realtimeSinceStartup < start + waitTime)
        {
            yield return null;
        }
		
        // This order must match JoyHandOK: 0 resumes, 1 restarts and 2 goes to the menu.
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(ResumeButton);
        GameManager.boxButtonList.Add(RestartButton);
        GameManager.boxButtonList.Add(MenuButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();
        GameManager.canClick = true;
    }

    void InitBoxButtonList1()
    {
        GameManager.curPanel = PanelType.GamePausePop;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
    }

    void UpdateJoy()
    {

    }

    /// <summary>
    /// Uses the same real-time wait and list setup as InitBoxButton, but does not lower canClick at
    /// the start.
    /// </summary>
    IEnumerator UpdateHand(float waitTime)
    {
        GameManager.curPanel = PanelType.GamePausePop;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + waitTime)
        {
            yield return null;
        }
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(ResumeButton);
        GameManager.boxButtonList.Add(RestartButton);
        GameManager.boxButtonList.Add(MenuButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();
        GameManager.canClick = true;
    }

    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true); 
        // An index outside the list leaves the hand where it is.
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform tempSelectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = tempSelectedButton.position + new Vector3(0, 0, 0);
            
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = tempSelectedButton.position + new Vector3(0, 0, 0);
           
            }

        }
    }


    public void JoyHandOK(bool isBack = false)
    {
        if (isBack)
        {
            // Back behaves like Resume and also restarts the in-game interface's button-list
            // coroutine. That coroutine is started on this component, so its lifetime is tied to
            // this popup's object.
            DisablePopup();

            ClosePopup();
            InGameInterfaceView.Instance.InitGameJoyHand();
            StartCoroutine(InGameInterfaceView.Instance.InitBoxButtonList());
            
            
            return;
        }
        
        switch (GameManager.buttonIndex)
        {
            case 0:
                ClosePopup();

                InGameInterfaceView.Instance.InitGameJoyHand();
                StartCoroutine(InGameInterfaceView.Instance.InitBoxButtonList());
                

                break;

            case 1:
                // Both restart and menu restore normal time scale: restart does so before loading,
                // menu right after the load call.
                Time.timeScale = 1;
                loader.LoadNewScene(GameStatus.currentLevel,true, LoadingDirection.Default);
                break;

            case 2:
			    loader.LoadNewScene(SceneNames.Garage_Small.ToString(),true, LoadingDirection.Default);
				Time.timeScale = 1;
				Singleton<GameManager>.Instance.SetInterfaceToLoad(MenuInterfaces.LevelSelect);
                break;

          default:
                break;

        }
    }
}
