/*
 * Asks whether to leave the game, accepting either a click or the shared joystick hand. Start
 * caches the Yes and No holders, replaces GameManager's joyHand with a copy parented under this
 * popup, and starts InitBoxButtonList. After 1.25 seconds that coroutine publishes No as entry 0
 * and Yes as entry 1. Choosing No, or pressing back, restarts the title intro animation,
 * re-initialises the title screen and closes the popup.
 */
using UnityEngine;
using System.Collections;

public class ExitConfirmationPopup : GenericPopup {

    public static ExitConfirmationPopup Instance;
	
    public Transform YesButton = null;
    public Transform NoButton = null;
	
	public override void Start() 
	{
        base.Start();
        Instance = this;
		
		YesButton = transform.Find("YesButtonHolder");
		NoButton = transform.Find("NoButtonHolder");

        Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;

        Singleton<GameManager>.Instance.joyHand.layer = 11;
       
        StartCoroutine(InitBoxButtonList());
	}
	
	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
		if(button.name == AllButtons.YesButton_ConfirmationPopup.ToString())
		{
			// A clicked Yes quits through Application.Quit directly, while the joystick path in
			// JoyHandOK calls GameManager.ExitGame.
			Application.Quit();
		}

		if (button.name == AllButtons.NoButton_ConfirmationPopup.ToString())
		{
            Debug.Log("START INTRO1");
            Singleton<MenuController>.Instance.StartAnimation(AnimTriggers.StartIntro);
            TitleScreenView.Instance.InitScreenTitle();
			ClosePopup();
		}
	}

    IEnumerator InitBoxButtonList(){
        GameManager.curPanel = PanelType.ExitGamePop;
        // canClick stays false and the hand stays hidden until the new list is in place.
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        
        yield return new WaitForSeconds(1.25f);
        GameManager.boxButtonList.Clear();

        // No is added first, so buttonIndex 0, the default selection, points at staying in the
        // game.
        GameManager.boxButtonList.Add(NoButton);
        GameManager.boxButtonList.Add(YesButton);
        
        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();
        GameManager.canClick = true;
    }

    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true); 
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform tempSelectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            // The hand is placed exactly on the selected holder: with No at (1, 2, 0), the hand
            // goes to (1, 2, 0).
            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = tempSelectedButton.position + new Vector3(0, 0, 0);
            
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = tempSelectedButton.position + new Vector3(0, 0.0f, 0);
           
            }

        }
    }


    public void JoyHandOK(bool isBack = false)
    {
        if (isBack)
        {
            Singleton<MenuController>.Instance.StartAnimation(AnimTriggers.StartIntro);
            TitleScreenView.Instance.InitScreenTitle();
            ClosePopup();

            return;
        }
        
        // The indexes follow the list order set in InitBoxButtonList: 0 is No and 1 is Yes.
        switch (GameManager.buttonIndex)
        {
            case 0:

                Singleton<MenuController>.Instance.StartAnimation(AnimTriggers.StartIntro);
                TitleScreenView.Instance.InitScreenTitle();
                ClosePopup();

                break;
            case 1:

                Singleton<GameManager>.Instance.ExitGame();
                break;

           
            default:
                break;

        }
    }
}
