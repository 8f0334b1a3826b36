/*
 * Lists coin packs from Unibiller and runs a purchase for the pack whose button is clicked. Start
 * subscribes to Unibiller's cancel, fail and complete events, and OnDestroy removes those
 * handlers, so they live only as long as the popup. A purchase shows a loading indicator until one
 * of the three events arrives; success credits the coins, saves and returns to the
 * LevelFailedContinue popup, as the close button also does.
 */
using UnityEngine;

/*****************************************
 * Creates a popup which displays multiple item packs which the user can buy to get more coins when picked in the 
 * LevelFailedContinue_Popup
 * ***********************/
public class ShopPopup : GenericPopup{

    private PurchasableItem[] items;
    private GameStatus gameStatus;

    public override void Start()
    {
        base.Start();
        gameStatus = Singleton<GameManager>.Instance.GetGameStatus();
        items = Unibiller.AllPurchasableItems;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;


    }


    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        // Any button whose name contains "pack" is treated as a purchase button; its full name is
        // then matched against item Ids in BuyItem.
        if (button.name.Contains("pack"))
        {
            BuyItem(button.name);
        }
        if (button.name == AllButtons.CloseButton_ShopPopup.ToString())
        {
            ClosePopup();
            loader.LoadPopup(PopupNames.LevelFailedContinue_Popup.ToString(), null);
        }
    }

    private void BuyProcessStarted()
    {
        GA.API.Design.NewEvent("ShopPopup:Started");
        GeneralFunctions.StartLoadingIndicator();
    }

    private void BuyProcessCompleted()
    {
        GeneralFunctions.StopLoadingIndicator();
    }

    public void BuyItem(string buttonName)
    {
        // Every item whose Id contains the button name starts its own purchase, and each one
        // starts the loading indicator.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].Id.Contains(buttonName))
            {
                BuyProcessStarted();
                Unibiller.initiatePurchase(items[i],string.Empty);
            }
        }
    }

    void onPurchased(PurchaseEvent e)
    {
        GA.API.Design.NewEvent("Shop:Success");
        CurrentLevelProperties currentLevel = Singleton<GameManager>.Instance.GetGameStatus().DetermineLastPlayableLevel();
        string itemPack = e.PurchasedItem.name + ":Pack" + currentLevel.currentPack + "_World" + currentLevel.currentWorld + "_Level" + currentLevel.currentLevel;
        GA.API.Design.NewEvent(itemPack);
        DebugMessages.Write(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
        Debug.Log("Unibiller.GetCurrencyBalance" + Unibiller.GetCurrencyBalance("Coins"));
        // A completed purchase also turns ads off in the saved properties.
        gameStatus.savedProperties.showAds = false;
        // The full Unibiller coin balance is credited to the saved game, then debited back to zero
        // below, so each later purchase reads only its new coins; a balance of 500 credits 500 and
        // leaves 0.
        gameStatus.ReceiveCoins((int)Unibiller.GetCurrencyBalance("Coins"));
        gameStatus.SaveGameStatus();
        Unibiller.DebitBalance("Coins", Unibiller.GetCurrencyBalance("Coins"));
        BuyProcessCompleted();
        ClosePopup();
        loader.LoadPopup(PopupNames.LevelFailedContinue_Popup.ToString(), null);
    }

    void onCancelled(PurchasableItem item)
    {
        GA.API.Design.NewEvent("ShopPopup:Canceled");
        DebugMessages.Write("Purchase cancelled: " + item.Id);
        BuyProcessCompleted();
    }

    void onFailed(PurchasableItem item)
    {
        GA.API.Design.NewEvent("ShopPopup:Failed");
        DebugMessages.Write("Purchase failed: " + item.Id);
        BuyProcessCompleted();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Unibiller.onPurchaseCancelled -= onCancelled;
        Unibiller.onPurchaseFailed -= onFailed;
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
    }

}
