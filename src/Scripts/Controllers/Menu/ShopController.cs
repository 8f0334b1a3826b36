/*
 * Runs the coin shop menu. A start-up coroutine waits for the input manager, greys out offers that
 * cannot be claimed and subscribes to Unibiller purchase events, which OnDestroy removes again.
 * Coin packs are bought through an Android activity call whose string result returns to CallBack
 * and is routed to that pack's grant method. Video, share and like rewards add coins to the game
 * status directly and save it. Each buy is wrapped by BuyProcessStarted and BuyProcessCompleted,
 * which block and then restore interface clicks. A joystick hand cursor moves over nine buttons
 * held in shared GameManager state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServiceBroker;
using Common.ServicesBrokerInterfaces;

public class ShopController : GenericMenuInterfaceController
{
	/// <summary>
	/// Assigned in Start, so it refers to the most recently started shop.
	/// </summary>
	public static ShopController Instance;

	/// <summary>
	/// One cover per page index; CheckPage shows only the cover whose index equals currentPage.
	/// </summary>
	public GameObject[] covers;

	/// <summary>
	/// Page objects are matched by the name "Page_N" in EnablePage, so a renamed page is never
	/// shown again.
	/// </summary>
	public GameObject[] pages;

	private float offsetSlide = 0.1f;

	/// <summary>
	/// Highest page index, not a count: with 1, ChangePage(int) cycles through pages 0 and 1.
	/// </summary>
	private int nrOfPages = 1;

	protected IInput inputManager;

	/// <summary>
	/// The int overload of ChangePage keeps this in 0..nrOfPages; the string overload stores
	/// whatever number the page name holds.
	/// </summary>
	private int currentPage;
	private bool slidePressed;
	private bool isSlide;

	private Vector3 mousePosition;
	private Vector3 mouseInitialPosition;

	public TextMesh watchVideoText;
	public TextMesh watchVideoReward;
	public TextMesh fbShareText;
	public TextMesh fbShareReward;
	public TextMesh fbLikeText;
	public TextMesh fbLikeReward;
	public TextMesh tweetText;
	public TextMesh tweetReward;

	private TextMesh[] Packs = new TextMesh[2];

	private GameObject itemsHolder;

	private PurchasableItem[] items;

	private bool firstPosition;

	private Animator movePage;

	private GameStatus gameStatus;
	private Color unavailableColor;
	/// <summary>
	/// Grant method for the pack being bought. Pay replaces it on each call and CallBack invokes it
	/// on success, so only the latest pending purchase is remembered.
	/// </summary>
	private event PayCallBack payCallBack ;

	public Transform BackButton;
	public Transform Btn_Buy1;
	public Transform Btn_Buy2;
	public Transform Btn_Buy3;
	public Transform Btn_Buy4;
	public Transform Btn_Upgrade;
	public Transform Btn_Color;
	public Transform Btn_Shop;
	public Transform Btn_Next;
	private GameObject PopupBg;


	public override void Start ()
	{
		gameObject.AddComponent<ShopView>();
		base.Start();

		Instance = this;
		isSlide = false;
		firstPosition = false;
		slidePressed = false;
		currentPage = 0;

		// Half-transparent white, used to grey out offers that cannot be claimed.
		unavailableColor = new Color(1f,1f,1f,0.5f);

		// Cached once here; BuyItem searches this array by id.
		items = Unibiller.AllPurchasableItems;

		itemsHolder = GameObject.Find("ShopItems");
		movePage = GameObject.Find("Shop").GetComponent<Animator>();

		// The reward amounts shown here (30 and 100) are typed again in OnAdViewed, ShareSuccess
		// and IsPageLiked, so they must be changed together.
		watchVideoText.text = GameManager.Instance.GetTextmanager().GetText(TextIds.watchVideo_id.ToString());
		watchVideoReward.text = 30 + " " + GameManager.Instance.GetTextmanager().GetText(TextIds.coins_id.ToString());
		fbShareText.text = GameManager.Instance.GetTextmanager().GetText(TextIds.fbShare_id.ToString());
		fbShareReward.text = 100 + " " + GameManager.Instance.GetTextmanager().GetText(TextIds.coins_id.ToString());
		fbLikeText.text = GameManager.Instance.GetTextmanager().GetText(TextIds.fbLike_id.ToString());
		fbLikeReward.text = 100 + " " + GameManager.Instance.GetTextmanager().GetText(TextIds.coins_id.ToString());
		tweetText.text = GameManager.Instance.GetTextmanager().GetText(TextIds.tweet_id.ToString());
		tweetReward.text = String.Empty;

		// StartCoroutine runs InitializeShop up to its first yield at once, so if the input
		// manager already exists the whole set-up, event subscription included, finishes before
		// InitShop below.
		StartCoroutine(InitializeShop());
		Debug.Log("In momentul in care ma uit la un video, cand se termina, tre sa apelez functia de resume!!!!");

		InitShop();
	}

	public	void InitShop()
	{
		// Buttons are looked up by full hierarchy path, so the navigation bar and the Upgrades2
		// menu must already exist; GameObject.Find returns null otherwise and .transform then
		// throws.
		BackButton = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;

		Btn_Buy1 = transform.Find("AlignCenter/CenterElements/ToSlide/Page_0/Pack1");
		Btn_Buy2 = transform.Find("AlignCenter/CenterElements/ToSlide/Page_0/Pack2");
		Btn_Buy3 = transform.Find("AlignCenter/CenterElements/ToSlide/Page_0/Pack3");
		Btn_Buy4 = transform.Find("AlignCenter/CenterElements/ToSlide/Page_0/Pack4");

		Transform holder = GameObject.Find("Upgrades2_Menu(Clone)/CenterElements").transform;
		Btn_Upgrade = holder.Find("UpgradeSecondUpgrades");
		Btn_Color = holder.Find("Skins_Button");
		Btn_Shop = holder.Find("Store_Button");
		Btn_Next = holder.Find("NextSecondUpgrades");


		// Parenting the hand cursor to the shop makes Unity destroy it together with the shop.
		GameManager.Instance.joyHand = Instantiate(GameManager.Instance.joyHandPre) as GameObject;
		GameManager.Instance.joyHand.transform.parent = transform;

		StartCoroutine(InitBoxButtonList());
	}

	/// <summary>
	/// Polls once per frame until GameManager hands out an input manager and only then reads the
	/// game status, so nothing below runs before input is ready.
	/// </summary>
	IEnumerator InitializeShop()
	{
		inputManager = GameManager.Instance.GetInputManager();

		while(inputManager == null)
		{
			inputManager = GameManager.Instance.GetInputManager();
			yield return null;
		}

		gameStatus = GameManager.Instance.GetGameStatus();


		// A result containing ':' is a wait time still running; any other result makes the share
		// reward available again.
		string BonusString = ReplayBonusManager.GetTimeDifference();
		if(BonusString.Contains(":"))
		{
			Debug.Log("wait: " + BonusString);
		}
		else
		{
			gameStatus.savedProperties.fbShareAvailable = true;
		}

		// Each unavailable offer keeps its text but is drawn half-transparent; these checks only
		// grey out and never restore full colour.
		if(!GameManager.Instance.AdvertisementManagerAds.AreRewardVideoAvailable())
		{
			watchVideoText.color = unavailableColor;
			watchVideoReward.color = unavailableColor;
		}

		if(!gameStatus.savedProperties.fbLikeAvailable)
		{
			fbLikeText.color = unavailableColor;
			fbLikeReward.color = unavailableColor;
		}

		if(!gameStatus.savedProperties.fbShareAvailable)
		{
			fbShareText.color = unavailableColor;
			fbShareReward.color = unavailableColor;
		}

		if(!gameStatus.savedProperties.twitterAvailable)
		{
			tweetReward.color = unavailableColor;
			tweetText.color = unavailableColor;
		}

		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().ChangeInterfaceName(TextIds.shop_id, true);
		// Purchase handlers are subscribed only here, after input is ready; a purchase event
		// arriving earlier reaches no handler of this shop.
		EnableInterface();

		CheckPage();
	}

	/// <summary>
	/// Must run once per shop: each call adds one more subscription of every handler, and OnDestroy
	/// removes only one of each.
	/// </summary>
	public void    EnableInterface()
	{
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
	}
	
	/// <summary>
	/// Removing a handler that was never added does nothing for C# events, so destroying the shop
	/// before InitializeShop finishes does not throw.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		Unibiller.onPurchaseCancelled -= onCancelled;
		Unibiller.onPurchaseFailed -= onFailed;
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
	}

	void DisablePages()
	{
		for(int i = 0; i < pages.Length; i++)
		{
			pages[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Activates the page whose name equals _currentPage and deactivates all others; if no name
	/// matches, every page ends up hidden.
	/// </summary>
	void EnablePage(string _currentPage)
	{
		for(int i = 0; i < pages.Length; i++)
		{
			if(pages[i].name == _currentPage)
			{
				pages[i].SetActive(true);
			}
			else
			{
				pages[i].SetActive(false);
			}
		}	
	}
	
	/// <summary>
	/// Steps by direction and wraps: with nrOfPages 1, page 1 + 1 = 2 becomes 0 and page 0 - 1 = -1
	/// becomes 1. Pages are hidden at once and shown again by ActivateObjects after the reverse
	/// animation.
	/// </summary>
	public void ChangePage(int direction)
	{
		currentPage += direction;
		if(currentPage < 0)
		{
			currentPage = nrOfPages;
		}
			
		if(currentPage > nrOfPages)
		{
			currentPage = 0;
		}

		DisablePages();
		movePage.SetTrigger(AnimTriggers.ReverseAnimationShop.ToString());
		StartCoroutine(ActivateObjects());
	}

	/// <summary>
	/// Waits one second of scaled time so the reverse shop animation can play before the cover and
	/// page for currentPage appear.
	/// </summary>
	IEnumerator ActivateObjects()
	{
		yield return new WaitForSeconds(1);

		CheckPage();
		EnablePage("Page_" + currentPage);
	}
	
	public void ChangePage(string pageName)
	{
		// For "Page_1" the split yields "Page" and "1", so currentPage becomes 1; a non-number
		// gives 0, the value is not wrapped, and a name without '_' makes the [1] index throw.
		int.TryParse(pageName.Split(new char[]{'_'})[1], out currentPage);
		
		DisablePages();
		movePage.SetTrigger(AnimTriggers.ReverseAnimationShop.ToString());
		StartCoroutine(ActivateObjects());
	}

	/// <summary>
	/// Enables only the renderer of covers[currentPage]; an index outside the array leaves every
	/// cover hidden.
	/// </summary>
	void CheckPage()
	{	
		for(int i = 0; i < covers.Length; i++)
		{
			if(i == currentPage)
			{
				covers[i].renderer.enabled = true;
			}
			else
			{
				covers[i].renderer.enabled = false;
			}
		}	
	}
	
	/// <summary>
	/// Shows the loading indicator and blocks interface clicks until BuyProcessCompleted runs, so
	/// every outcome path of a buy has to reach that method.
	/// </summary>
	void BuyProcessStarted()
	{
		Debug.Log("disable shop");
		GA.API.Design.NewEvent("Shop:Started");
		DebugMessages.Write("buy process started");
		GeneralFunctions.StartLoadingIndicator();
		correspondingView.DisableGenericInterfaceClicks();	
	}
	
	/// <summary>
	/// Undoes BuyProcessStarted. It runs on success, cancel and failure alike, so the FirstBuyCoin
	/// flag and its event fire on the first completion of any kind and not again while that
	/// PlayerPrefs key stays set.
	/// </summary>
	void BuyProcessCompleted()
	{
		Debug.Log("enable shop");

		if(PlayerPrefs.GetInt("FirstBuyCoin", 0) == 0)
		{
			PlayerPrefs.SetInt("FirstBuyCoin", 1);
			PlayerPrefs.Save();

			GameManager.Instance.sendUmengEvent(UmengEventID.Payment_enter, "", "", "");
		}
		GeneralFunctions.StopLoadingIndicator();

		Destroy(PopupBg);

		correspondingView.EnableGenericInterfaceClicks();
	}

	#region COIN_PACK
	/// <summary>
	/// Every item whose id contains buttonName starts its own buy, so a name matching several ids
	/// starts several. The text after the letter 'k' picks the pack: "Pack3" splits into "Pac" and
	/// "3", so Pay(3, Buy998Result) runs; only 1 to 4 reach Pay, and a name without 'k' makes the
	/// [1] index throw.
	/// </summary>
	public	void BuyItem(string buttonName)
	{
		Debug.Log("Intru in buy item");
		DebugMessages.Write("nr items" + items.Length);
		for(int i = 0; i < items.Length; i++)
		{
				DebugMessages.Write("id" + items[i].Id);
				if(items[i].Id .Contains(buttonName))
			{
				DebugMessages.Write("buy " + items[i].Id);
				BuyProcessStarted();

				string gridIndex = buttonName.Split(new char[]{'k'})[1];
				
				switch(gridIndex)
				{
				case "1":
					Pay(int.Parse(gridIndex), Buy50Result);
					break;
				case "2":
					Pay(int.Parse(gridIndex), Buy388Result);
					break;
				case "3":
					Pay(int.Parse(gridIndex), Buy998Result);
					break;
				case "4":
					Pay(int.Parse(gridIndex), Buy2188Result);
					break;

				}
			}
		}
	}
	/// <summary>
	/// Works only on Android: it calls the Pay method of the current Unity activity with the pack
	/// index, this object's name and the method name "CallBack", by which the result string is sent
	/// back to CallBack.
	/// </summary>
	public void Pay(int PayIndex,PayCallBack paycallback)
	{
		payCallBack = paycallback;
		AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jObj = jo.GetStatic<AndroidJavaObject>("currentActivity");
		jObj.Call("Pay",PayIndex,this.gameObject.name,"CallBack" );
	}
	/// <summary>
	/// "Success" runs the stored grant method, which itself calls BuyProcessCompleted; "Failed"
	/// ends the buy without a message; any other string ends it and shows the purchase-failed text.
	/// </summary>
	public void CallBack(string str)
	{
		if(str == "Success")
		{
			payCallBack.Invoke(str);
		}
		else if(str == "Failed")
		{
			BuyProcessCompleted();
		}
		else
		{
			BuyProcessCompleted();
			ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseFailed_id.ToString()));
		}
	}
	/// <summary>
	/// Signature of the grant methods; the string is the raw result handed to CallBack, and the
	/// grant methods ignore it.
	/// </summary>
	public delegate void PayCallBack(string result);
	/// <summary>
	/// Grants 50 coins and saves before refreshing the coin display, then ends the buy. The other
	/// three grant methods differ only in the amount: 388, 998 and 2188 for packs 2, 3 and 4.
	/// </summary>
	void Buy50Result(string str)
	{
		gameStatus.ReceiveCoins(50);
		gameStatus.SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(false);
		BuyProcessCompleted();
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseSuccessful_id.ToString()));
	}
	void Buy388Result(string str)
	{
		gameStatus.ReceiveCoins(388);
		gameStatus.SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(false);
		BuyProcessCompleted();
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseSuccessful_id.ToString()));
	}
	void Buy998Result(string str)
	{
		gameStatus.ReceiveCoins(998);
		gameStatus.SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(false);
		BuyProcessCompleted();
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseSuccessful_id.ToString()));
	}
	void Buy2188Result(string str)
	{
		gameStatus.ReceiveCoins(2188);
		gameStatus.SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(false);
		BuyProcessCompleted();
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseSuccessful_id.ToString()));
	}
	/// <summary>
	/// Moves the whole Unibiller "Coins" balance into the game status, then debits the same amount
	/// so the store balance falls to zero and is not granted twice: a balance of 500 adds 500 coins
	/// and leaves 0.
	/// </summary>
	void BuyResult()
	{
		gameStatus.ReceiveCoins((int)Unibiller.GetCurrencyBalance("Coins"));
		gameStatus.SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(false);
		Unibiller.DebitBalance("Coins",  Unibiller.GetCurrencyBalance("Coins"));
		BuyProcessCompleted();
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseSuccessful_id.ToString()));
	}

	#endregion


	#region EVENT_HANDLERS

	///<summary>
	///Purchase handler.
	///Essential part: must grant purchases here!
	///</summary>
	private void onPurchased(PurchaseEvent e)
	{
		DebugMessages.Write("Purchase OK: " + e.PurchasedItem);
		DebugMessages.Write("Receipt: " + e.Receipt);

		CurrentLevelProperties levelDone = GameManager.Instance.GetGameStatus().DetermineLastPlayableLevel();
		// Builds an analytics event from the item name and the last playable level, e.g. item X at
		// pack 2, world 1, level 3 gives "X:Pack2_World1_Level3".
		string achievement = e.PurchasedItem.name + ":Pack"+ levelDone.currentPack + "_World" + levelDone.currentWorld + "_Level" + levelDone.currentLevel;
		GA.API.Design.NewEvent(achievement);
		
		DebugMessages.Write(string.Format("{0} has now been purchased {1} times.", 
		                                  e.PurchasedItem.name, 
		                                  Unibiller.GetPurchaseCount(e.PurchasedItem)));
		Debug.Log("Unibiller.GetCurrencyBalance" + Unibiller.GetCurrencyBalance("Coins"));



		// Any completed store purchase turns ads off; it is set before SaveGameStatus so the
		// change is saved together with the coins.
		gameStatus.savedProperties.showAds = false;

		gameStatus.ReceiveCoins((int)Unibiller.GetCurrencyBalance("Coins"));
		gameStatus.SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(false);
		// Same transfer as BuyResult: the store balance has just been granted and is now debited
		// to zero.
		Unibiller.DebitBalance("Coins",  Unibiller.GetCurrencyBalance("Coins"));

		GA.API.Design.NewEvent("Shop:Success");
		BuyProcessCompleted();
		DebugMessages.Write("onPurchased");
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseSuccessful_id.ToString()));
	}

	///<summary>
	///Handler for cancelled purchases.
	///</summary>
	private void onCancelled(PurchasableItem item)
	{
		GA.API.Design.NewEvent("Shop:Canceled");
		DebugMessages.Write("Purchase cancelled: " + item.Id);
	
		// Ends the buy without a message, unlike onFailed.
		BuyProcessCompleted();
	}

	///<summary>
	///Handler for failed purchases.
	///</summary>
	private void onFailed(PurchasableItem item)
	{
		GA.API.Design.NewEvent("Shop:Failed");
		DebugMessages.Write("Purchase failed: " + item.Id);
		BuyProcessCompleted();
		DebugMessages.Write("onFailed");
		ShowMessage(GameManager.Instance.GetTextmanager().GetText(TextIds.purchaseFailed_id.ToString()));
	}

	#endregion

	#region VIDEO_AD





	public void WatchVideo()
	{
		// OnAdViewed receives whether the video was watched to the end.
		GameManager.Instance.AdvertisementManagerAds.ShowRewardVideo(OnAdViewed);
	}
	
	void OnAdEnded()
	{
	}


	void OnAdViewed(bool result)
	{
		if(result)
		{
			int videoReward = 30;
			GA.API.Design.NewEvent("VideoAd:Completed");
			DebugMessages.Write("is complete");
			GameManager.Instance.GetGameStatus().ReceiveCoins(videoReward);
			GameManager.Instance.GetGameStatus().SaveGameStatus();
			MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);

			// Availability is checked again after each reward so the entry greys out once no
			// further video can be shown.
			if(!GameManager.Instance.AdvertisementManagerAds.AreRewardVideoAvailable())
			{
				watchVideoText.color = unavailableColor;
				watchVideoReward.color = unavailableColor;
			}
			DebugMessages.Write("OnAdViewed");
			ShowMessage(videoReward + " " + GameManager.Instance.GetTextmanager().GetText(TextIds.coinsReward_id.ToString()));
		}
		else
		{
			ShowMessage("Video not completed");
		}
	}

	#endregion


	#region FACEBOOK_GENERAL





	/// <summary>
	/// Only marks the share as started: it logs the event and shows the loading indicator, which
	/// ShareSuccess or ErrorOnFacebookCall hides again.
	/// </summary>
	public	void ShareOnFacebook()
	{
		if(gameStatus.savedProperties.fbShareAvailable)
		{
			GA.API.Design.NewEvent("FbShare:Started");
			GeneralFunctions.StartLoadingIndicator();
		}
	}
	
	/// <summary>
	/// Grants 100 coins and clears fbShareAvailable before the save, so the reward stays claimed
	/// until InitializeShop finds the replay bonus wait over and offers it again.
	/// </summary>
	void ShareSuccess()
	{
		GA.API.Design.NewEvent("FbShare:Success");
		GameManager.Instance.GetGameStatus().ReceiveCoins(100);
		gameStatus.savedProperties.fbShareAvailable = false;
		GameManager.Instance.GetGameStatus().SaveGameStatus();
		
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);
		GeneralFunctions.StopLoadingIndicator();
		fbShareText.color = unavailableColor;
		fbShareReward.color = unavailableColor;
		DebugMessages.Write("ShareSuccess");
		ShowMessage ("100 " + GameManager.Instance.GetTextmanager().GetText(TextIds.coinsReward_id.ToString()));
	}
	
	void ErrorOnFacebookCall(string message)
	{
		GA.API.Design.NewEvent("FbShare:Error");
		GeneralFunctions.StopLoadingIndicator();
	}

	/// <summary>
	/// A false result returns before any change; true grants 100 coins and clears fbLikeAvailable
	/// before saving, which greys the offer out now and on later visits.
	/// </summary>
	void IsPageLiked(bool isLiked)
	{
		if(!isLiked)
		{
			return;
		}
		GA.API.Design.NewEvent("FbLike:Success");
		GameManager.Instance.GetGameStatus().ReceiveCoins(100);
		gameStatus.savedProperties.fbLikeAvailable = false;
		GameManager.Instance.GetGameStatus().SaveGameStatus();
		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);
		fbLikeText.color = unavailableColor;
		fbLikeReward.color = unavailableColor;
		DebugMessages.Write("IsPageLiked");
		ShowMessage ("100 " + GameManager.Instance.GetTextmanager().GetText(TextIds.coinsReward_id.ToString()));
	}
#endregion



	#region FACEBOOK_LIKE




	/// <summary>
	/// Logs the start event only while the like reward is still available.
	/// </summary>
	public	void FbLike()
	{
		DebugMessages.Write("facebook like available " + gameStatus.savedProperties.fbLikeAvailable);
		if(gameStatus.savedProperties.fbLikeAvailable)
		{
			DebugMessages.Write("Add facebook like event FbLike");
			Debug.Log("fblike");

			GA.API.Design.NewEvent("FbLike:Started");
		}
	}
#endregion

	/// <summary>
	/// Loads the info popup under this object and then finds it by the name "Info_PopUp";
	/// GameObject.Find only sees active objects, so the loaded popup must carry that name and be
	/// active.
	/// </summary>
	void ShowMessage(string message)
	{
		DebugMessages.Write("ShowMessage " + message);
		LoadPopup(PopupNames.Info_PopUp.ToString(), gameObject);
		InfoPopUp infoPopUp = GameObject.Find("Info_PopUp").GetComponent<InfoPopUp>();
		infoPopUp.SetText(message);
	}

	/// <summary>
	/// Blocks joystick clicks and hides the hand for two seconds, then rebuilds the shared button
	/// list, replacing whatever another menu stored there. The list order is the index scheme
	/// MoveShop and JoyHandOK rely on: 0 back, 1 to 4 the packs, 5 upgrades, 6 skins, 7 store, 8
	/// next. Selection starts on the first pack.
	/// </summary>
	public IEnumerator InitBoxButtonList()
	{
		GameManager.curPanel = PanelType.Shop;
		GameManager.canClick = false;
		GameManager.Instance.joyHand.gameObject.SetActive(false);
		yield return new WaitForSeconds(2f);
		GameManager.boxButtonList.Clear();
		GameManager.boxButtonList.Add(BackButton);
		GameManager.boxButtonList.Add(Btn_Buy1);
		GameManager.boxButtonList.Add(Btn_Buy2);
		GameManager.boxButtonList.Add(Btn_Buy3);
		GameManager.boxButtonList.Add(Btn_Buy4);
		GameManager.boxButtonList.Add(Btn_Upgrade);
		GameManager.boxButtonList.Add(Btn_Color);
		GameManager.boxButtonList.Add(Btn_Shop);
		GameManager.boxButtonList.Add(Btn_Next);

		GameManager.buttonIndex = 1 ;
		this.UpdateHandPosition ();
		GameManager.canClick = true;
	}

	public void UpdateHandPosition()
	{
		GameManager.Instance.joyHand.gameObject.SetActive(true);
		// An index outside the list leaves the hand where it was, though it has already been made
		// visible.
		if(GameManager.buttonIndex < 0 || GameManager.buttonIndex >= GameManager.boxButtonList.Count) return ;
		Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex]; 
		if(GameManager.buttonIndex == 1){
			GameManager.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0f,0f,0f);
		}else{
			GameManager.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0f,0f,0f);
		}
	}
	
	/// <summary>
	/// isBack clicks the back button whatever is selected. Otherwise the selected index becomes a
	/// click on the object found by name; index 7, the store button, triggers nothing, and neither
	/// does an index past 8.
	/// </summary>
	public void JoyHandOK(bool isBack = false)
	{

		if (isBack) {
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
			return;
		}
		switch (GameManager.buttonIndex)
		{
		case 0:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
			break;
		case 1:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("pack1").gameObject);
			break;
		case 2:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("pack2").gameObject);
			break;
		case 3:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("pack3").gameObject);
			break;
		case 4:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("pack4").gameObject);
			break;
		case 5:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
			break;
		case 6:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
			break;
		case 7:
			break;
		case 8:
			gameObject.GetComponent<ShopView>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
			break;
		default:
			break;			
		}
	}
	/// <summary>
	/// Changes only GameManager.buttonIndex; the hand moves when UpdateHandPosition is next called.
	/// E.g. Right from pack 2 (2) jumps to Next (8), Down from pack 1 (1) goes to pack 3 (3), Left
	/// from pack 3 (3) goes to Upgrade (5), Up from Next (8) goes to pack 4 (4). Every result stays
	/// within 0..8, and a move off an edge keeps the index.
	/// </summary>
	public void MoveShop(GameManager.JoyHandType handType)
	{
		switch (handType)
		{
		case GameManager.JoyHandType.JoyHand_Left:
			switch (GameManager.buttonIndex)
			{
			case 0:
				break;
			case 1:
				GameManager.buttonIndex--;
				break;
			case 2:
				GameManager.buttonIndex--;
				break;
			case 3:
				GameManager.buttonIndex = 5;
				break;
			case 4:
				GameManager.buttonIndex--;
				break;
			case 5:
				break;
			case 6:
				GameManager.buttonIndex--;
				break;
			case 7:
				GameManager.buttonIndex--;
				break;
			case 8:
				GameManager.buttonIndex--;
				break;
			default:
				break;			
			}
			break;
		case GameManager.JoyHandType.JoyHand_Up:
			switch (GameManager.buttonIndex)
			{
			case 0:
				break;
			case 1:
				GameManager.buttonIndex--;
				break;
			case 2:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			case 3:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			case 4:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			case 5:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			case 6:
				GameManager.buttonIndex = GameManager.buttonIndex - 3;
				break;
			case 7:
				GameManager.buttonIndex = GameManager.buttonIndex - 3;
				break;
			case 8:
				GameManager.buttonIndex = GameManager.buttonIndex - 4;
				break;
			default:
				break;			
			}
			break;
		case GameManager.JoyHandType.JoyHand_Right:
			switch (GameManager.buttonIndex)
			{
			case 0:
				GameManager.buttonIndex++;
				break;
			case 1:
				GameManager.buttonIndex++;
				break;
			case 2:
				GameManager.buttonIndex = 8;
				break;
			case 3:
				GameManager.buttonIndex++;
				break;
			case 4:
				GameManager.buttonIndex = 8;
				break;
			case 5:
				GameManager.buttonIndex++;
				break;
			case 6:
				GameManager.buttonIndex++;
				break;
			case 7:
				GameManager.buttonIndex++;
				break;
			case 8:
				break;
			default:
				break;			
			}
			break;
		case GameManager.JoyHandType.JoyHand_Down:
			switch (GameManager.buttonIndex)
			{
			case 0:
				GameManager.buttonIndex++;
				break;
			case 1:
				GameManager.buttonIndex = GameManager.buttonIndex + 2;
				break;
			case 2:
				GameManager.buttonIndex = GameManager.buttonIndex + 2;
				break;
			case 3:
				GameManager.buttonIndex = GameManager.buttonIndex + 3;
				// Down from packs 3 and 4 lands on 6 and 7, the skins and store buttons.
				break;
			case 4:
				GameManager.buttonIndex = GameManager.buttonIndex + 3;
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			default:
				break;			
			}
			break;
		}
	}

}
