/*
 * Prints a level's popup text with the basic typewriter printer and closes on its close button,
 * loading the next scene first if the whole game is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/***********************************
 * Displays the popup text of a level with a typewriter effect.
 * **************************/

public class StoryTellingPopupLevel : GenericPopup
{
   
    private TextMesh storyText;
 
    private List<string> textList;

    public override void Start()
    {
        base.Start();
		StartCoroutine (InitalizeText ());
    }
    private IEnumerator InitalizeText() {
        // Polls once per frame until an object named PopupText with a TextMesh exists, logging an
        // error on each miss.
        storyText = GameObject.Find("PopupText")?.GetComponent<TextMesh>();
		while (storyText == null) {
			storyText = GameObject.Find ("PopupText")?.GetComponent<TextMesh> ();
			Debug.LogError ("STORY Not Found");
			yield return null;
		}

		textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.popup_id.ToString(),storyText);
            storyText.gameObject.GetComponent<RetroPrinterScriptBasic>().StartWriteText(textList);
		
    }

    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        print(button.name);
        // This close button uses the same AllButtons name as the story popup's close button.
        if (button.name == AllButtons.CloseButton_StoryPopup.ToString())
        {
            
            if (Singleton<GameManager>.Instance.GetGameStatus().gameDone)
            {
                Singleton<LevelController>.Instance.LoadNextGameScene();
            }
            ClosePopup();
            
        }
    }
}
