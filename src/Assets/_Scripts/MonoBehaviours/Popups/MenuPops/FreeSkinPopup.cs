/*
 * Shows the skins tutorial story with a typewriter effect and a single close button. Start splits
 * the skinsTutorial_id text into lines fitted to storyText's collider and keeps them in textList.
 * EnablePopup hands that list to the RetroPrinterScriptBasic on storyText. Closing, by click or
 * through JoyHandOK, tells the Upgrades2Controller on the parent object that the tutorial is over,
 * and the joystick path also calls InitUpdate2 on the controller's static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FreeSkinPopup : GenericPopup {
	
	public static FreeSkinPopup Instance;
	
	public TextMesh storyText;
	private List<string> textList;
	public Transform CloseButton = null;
	
	public override void Start(){
		base.Start();
		Instance = this;
		
		textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.skinsTutorial_id.ToString(),storyText);


        CloseButton = transform.Find("AlignCenter/CloseButtonHolder");

        Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;

        Singleton<GameManager>.Instance.joyHand.layer = 11;

        StartCoroutine(InitBoxButtonList());
	}
	
	public override void EnablePopup(){
		base.EnablePopup();	
		// textList is filled in Start, so this relies on Start having run first; otherwise the
		// printer receives null.
		storyText.gameObject.GetComponent<RetroPrinterScriptBasic>().StartWriteText(textList);
	}
	
	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
		if(button.name == AllButtons.CloseButton_StoryPopup.ToString())
		{
			parent.GetComponent<Upgrades2Controller>().ReturnFromTutorial();

            ClosePopup();
		}
	}

    IEnumerator InitBoxButtonList()
    {
        // canClick stays false and the hand stays hidden for 1.5 seconds of scaled time before the
        // list is set to just CloseButton.
        GameManager.curPanel = PanelType.FreeSkinPop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        GameManager.boxButtonList.Clear();
        // With one entry, buttonIndex 0 is the only index UpdateHandPosition's bounds check
        // accepts.
        GameManager.boxButtonList.Add(CloseButton);
        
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
        // Back does the same as selecting the close button: it reports to the controller, closes
        // the popup and then runs InitUpdate2.
        if (isBack)
        {
            parent.GetComponent<Upgrades2Controller>().ReturnFromTutorial();

            ClosePopup();

            Upgrades2Controller.Instance.InitUpdate2();
            
            return;
        }
        
        switch (GameManager.buttonIndex)
        {
            case 0:
                parent.GetComponent<Upgrades2Controller>().ReturnFromTutorial();

                ClosePopup();

                Upgrades2Controller.Instance.InitUpdate2();

                break;

            
           
            default:
                break;

        }
    }
}
