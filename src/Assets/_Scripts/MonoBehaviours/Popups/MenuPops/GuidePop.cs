/*
 * Shows the first guide popup over the title screen and holds GameManager.canExit and canParse at
 * false while it is open. Start replaces GameManager's joyHand with a copy parented under this
 * popup and calls InitBoxButtonList directly. That method clears both flags, publishes the close
 * button as the only list entry, and schedules UpdateHandeAndCanClick through Invoke after 1.5
 * seconds. Closing, by click, selection or back, re-initialises the title screen, closes the popup
 * and sets canParse and canExit back to true.
 */
using UnityEngine;

public class GuidePop : GenericPopup {
	
	public static GuidePop Instance;
	
	public TextMesh storyText;
    public bool isToButton;
    public float time;
	public Transform CloseButton = null;
	
	public override void Start(){
		base.Start();
		Instance = this;
        time = 0;
        isToButton = true;

        CloseButton = transform.Find("AlignCenter/CloseButtonHolder");

        Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;

        Singleton<GameManager>.Instance.joyHand.layer = 11;

        
        InitBoxButtonList();

	}
	
	public override void EnablePopup(){
		base.EnablePopup();
	}
	
	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
        if(button.name == AllButtons.CloseButton_StoryPopup.ToString())
		{
            TitleScreenView.Instance.InitScreenTitle();

            ClosePopup();
            GameManager.canParse = true;
            GameManager.canExit = true;
		}
	}

    void InitBoxButtonList()
    {
        GameManager.canExit = false;
        GameManager.canParse = false;

        GameManager.curPanel = PanelType.FirstGuidePop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(CloseButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        // Invoke calls the method by name, so renaming UpdateHandeAndCanClick needs this string
        // changed too.
        Invoke("UpdateHandeAndCanClick", 1.5f);
        // canClick is already true here, before the delayed call runs and sets it again.
        GameManager.canClick = true;
       
    }

    private void UpdateHandeAndCanClick()
    {
        UpdateHandPosition();
        
        GameManager.canClick = true;
    }
    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        // The offset depends on the index. For index 0 it is (-0.2, 0.2, 0), so a holder at (1, 2,
        // 0) puts the hand at (0.8, 2.2, 0); index 1 adds (0, 0.8, 0).
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform tempSelectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = tempSelectedButton.position + new Vector3(0, 0.8f, 0);
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = tempSelectedButton.position + new Vector3(-0.2f, 0.2f, 0);
            }

        }
    }


    public void JoyHandOK(bool isBack = false)
    {
        
        if (isBack)
        {
            TitleScreenView.Instance.InitScreenTitle();
            ClosePopup();

            GameManager.canParse = true;
            GameManager.canExit = true;
            return;
        }
        
        // Index 0 is the close button, the only entry InitBoxButtonList adds.
        switch (GameManager.buttonIndex)
        {
            case 0:
                TitleScreenView.Instance.InitScreenTitle();
                ClosePopup();

                GameManager.canParse = true;
                GameManager.canExit = true;
                break;

            
           
           
            default:
                break;

        }
    }
}
