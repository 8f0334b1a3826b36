/*
 * Shows a typewriter-printed request to rate the game and handles its three buttons. Start builds
 * the text lines fitted to storyText, and EnablePopup hands them to the RetroPrinterScriptBasic
 * printer on that object. Rate opens a store page and Never does not; both set neveShowRate and
 * save, while Later only closes and leaves the flag untouched.
 */
using UnityEngine;
using System.Collections.Generic;
/***********************************
 * Asks the player to rate the game in the store, later or never.
 * **************************/

public class RatePopup : GenericPopup
{

    private List<string> textList;
    public TextMesh storyText;

    public override void Start()
    {
        base.Start();
        // The list is built here, so EnablePopup depends on Start having already run; otherwise
        // textList is still null when it is passed to the printer.
        textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.ratepopupText_id.ToString(), storyText);
    }

    public override void EnablePopup()
    {
		base.EnablePopup();
		storyText.gameObject.GetComponent<RetroPrinterScriptBasic>().StartWriteText(textList);
    }

    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        if (button.name == AllButtons.RateButton_Upgrades.ToString())
        {

			// The GameManager flag picks which of the two store URIs is opened.
			if (Singleton<GameManager>.Instance.amazon) {
				Application.OpenURL ("amzn://apps/android?p=com.prisatra.trucksform");
			} else {
				Application.OpenURL ("market://details?id=com.qualelix.trucksform");
			}
            GA.API.Design.NewEvent("RatePopup:Rate");
            Singleton<GameManager>.Instance.GetGameStatus().savedProperties.neveShowRate = true;
            Singleton<GameManager>.Instance.GetGameStatus().SaveGameStatus();
            ClosePopup();
        }
        if (button.name == AllButtons.LaterButton_Upgrades.ToString())
        {
            GA.API.Design.NewEvent("RatePopup:Later");
            ClosePopup();
        }
        if (button.name == AllButtons.NeverButton_Upgrades.ToString())
        {
            GA.API.Design.NewEvent("RatePopup:Never");
            ClosePopup();
            Singleton<GameManager>.Instance.GetGameStatus().savedProperties.neveShowRate = true;
            Singleton<GameManager>.Instance.GetGameStatus().SaveGameStatus();
        }
    }
}
