/*
 * Shows an information popup whose only selectable control is its close button, usable by mouse
 * click or by the joystick hand. Start swaps in a fresh hand under this popup and starts
 * InitBoxButtonList, which locks input for 1.5 seconds before putting the close button into the
 * shared GameManager.boxButtonList. Both a click and a joystick confirm close the popup and then
 * re-initialise the shop through ShopController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * This is the popup that shows information about the game. When the close button is clicked
 * it closes the popup.
 * */
public class InfoPopUp : GenericPopup
{
    /// <summary>
    /// Assigned in Start, so each new popup overwrites it with itself.
    /// </summary>
    public static InfoPopUp Instance;
    private TextMesh showMessage;

    public Transform Btn_Close;
    public override void Start()
    {
        base.Start();
        Instance = this;
        this.Btn_Close = this.transform.Find("CloseBtn");
        // The previous hand is destroyed before a new one is made from joyHandPre, so
        // GameManager.joyHand holds one hand; parenting it here means it is destroyed along with
        // this popup.
        Object.Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = this.transform;
        Singleton<GameManager>.Instance.joyHand.layer = 11;
        StartCoroutine(this.InitBoxButtonList());
    }
    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        if (button.name == AllButtons.CloseBtn_Info_PopUp.ToString())
        {
            ClosePopup();
            ShopController.Instance.InitShop();
        }



    }

    public void SetText(string message)
    {
        // Looks up ShowText by name across the whole scene on every call, so that object must
        // exist when this is called.
        showMessage = GameObject.Find("ShowText").GetComponent<TextMesh>();
        showMessage.text = message;
    }

    private IEnumerator InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.InfoPop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        // boxButtonList is static and shared by every panel, so it is cleared before the close
        // button is added as index 0.
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(Btn_Close);
        GameManager.buttonIndex = 0;
        this.UpdateHandPosition();
        GameManager.canClick = true;
    }

    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0,0,0);
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0,0,0);
            }
        }
    }

    public void JoyHandOK(bool isBack = false)
    {
        if (isBack)
        {
            ClosePopup();
            ShopController.Instance.InitShop();
            return;
        }
        if (GameManager.buttonIndex == 0)
        {
            ClosePopup();
            ShopController.Instance.InitShop();
        }
    }


}
