/*
 * Shows the level-completed results and lets the player restart or move on, by click or with the
 * shared joystick hand. Start writes the formatted time, this level's coins and the total coins
 * into named text meshes. It replaces GameManager's joyHand with a fresh copy parented under the
 * popup and starts InitBoxButtonList. That coroutine publishes Restart and Menu as entries 0 and 1
 * of GameManager.boxButtonList, the order JoyHandOK's switch relies on, and UpdateHandPosition
 * moves the hand onto the entry at GameManager.buttonIndex.
 */
using UnityEngine;
using System.Collections;

public class InGameLevelCompletedPopUp : GenericPopup
{
	
	public static InGameLevelCompletedPopUp Instance;
	
    public Transform RestartButton = null;
    public Transform MenuButton = null;

    public override void Start()
    {
        base.Start();
        Instance = this;
		
        // isComplete stays true until InitBoxButtonList finishes its delay and clears it.
        GameManager.isComplete = true;
		
        GameObject.Find("ExperienceValueText").GetComponent<TextMesh>().text = Singleton<LevelController>.Instance.GetTimeManager().GetFormatedTime(-1f).ToString();
        
		GameObject.Find("CoinsValueText").GetComponent<TextMesh>().text = LevelController.coinsLocal.ToString();
		
		GameObject.Find("TotalCoinsValueText").GetComponent<TextMesh>().text = Singleton<GameManager>.Instance.GetGameStatus().GetTotalCoins().ToString();
		
   
        RestartButton = transform.Find("RestartLevelButtonHolder");
        MenuButton = transform.Find("MenuButtonHolder");

        Debug.Log("hahahah");

        // The old hand is destroyed before the new one is made, so GameManager.joyHand then refers
        // to the copy under this popup.
        Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;

        Singleton<GameManager>.Instance.joyHand.layer = 11;

        
        StartCoroutine(InitBoxButtonList());



	}
	
    public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
        
		if(button.name == AllButtons.RestartButton_InGameLevelCompletedPopup.ToString())
		{
			// A popup named LevelFailed_Popup keeps the current level. Otherwise the current level
			// is reset from the LevelController's old level properties before reloading.
			if(this.gameObject.name == "LevelFailed_Popup"){
				
			}else{
		
		    //get old level from levelController so it can restart the given level;
			Singleton<GameManager>.Instance.GetGameStatus().SetCurrentLevel(Singleton<LevelController>.Instance.GetOldLevelProperties().currentPack,Singleton<LevelController>.Instance.GetOldLevelProperties().currentWorld,Singleton<LevelController>.Instance.GetOldLevelProperties().currentLevel);
				
			}
			
		    loader.LoadNewScene(GameStatus.currentLevel,true, LoadingDirection.Default);
		    ClosePopup();
		    DisablePopup();
		}
		
		if(button.name == AllButtons.MenuButton_InGameLevelCompletedPopup.ToString())
		{
            
		    // The menu button advances through LoadNextGameScene rather than loading a menu scene.
		    Singleton<LevelController>.Instance.LoadNextGameScene();
		    ClosePopup();
		    DisablePopup();
		}
		
	}

    public override void OnDestroy(){
     	base.OnDestroy();
    }

    IEnumerator InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.GameSuccessPop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        // Clicks stay blocked and the hand stays hidden for 1.5 seconds. WaitForSeconds counts
        // scaled time, so this wait only ends while Time.timeScale is above zero.
        yield return new WaitForSeconds(1.5f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(RestartButton);
        GameManager.boxButtonList.Add(MenuButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();
        GameManager.canClick = true;
        GameManager.isComplete = false;
    }
    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true); 
        // The bounds check leaves the hand where it was when buttonIndex is outside the list, for
        // example -1 or 2 with two entries.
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
        // Back skips the selection and does the same as choosing entry 1.
        if (isBack)
        {
            Time.timeScale = 1;
            Singleton<LevelController>.Instance.LoadNextGameScene();
            ClosePopup();
            
            return;
        }
        
        switch (GameManager.buttonIndex)
        {
            case 0:
                // Time scale is restored to 1 before loading, so the next scene runs at normal
                // speed.
                Time.timeScale = 1;
                if (this.gameObject.name == "LevelFailed_Popup")
                {

                }
                else
                {

                    //get old level from levelController so it can restart the given level;
                    Singleton<GameManager>.Instance.GetGameStatus().SetCurrentLevel(Singleton<LevelController>.Instance.GetOldLevelProperties().currentPack, Singleton<LevelController>.Instance.GetOldLevelProperties().currentWorld, Singleton<LevelController>.Instance.GetOldLevelProperties().currentLevel);

                }

                loader.LoadNewScene(GameStatus.currentLevel, true, LoadingDirection.Default);
                ClosePopup();
                

                break;
            case 1:
                Time.timeScale = 1;
                Singleton<LevelController>.Instance.LoadNextGameScene();
                ClosePopup();

                break;

            
           
            default:
                break;

        }
    }
	
	
	
}
