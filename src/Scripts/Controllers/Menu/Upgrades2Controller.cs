/*
 * Runs the second upgrades screen, where the player previews and buys either an upgrade or a skin
 * for the truck picked by MenuCarTransformManager.currentTransform. A tap on an upgrade or skin
 * replays the truck transform or plays a panel animation, and Invoke or TransformController events
 * finish each step about a second later. At that point the truck preview is applied and a
 * confirmation panel appears, from which the player pays with coins, cancels or opens the shop.
 * The current* fields hold the choice being previewed, and the old* fields hold the saved values
 * put back on cancel. Whether skinesPrefabManager is null decides whether a buy or cancel is
 * handled as an upgrade or as a skin. For cursor control, the InitBoxButtonList coroutines fill
 * GameManager.boxButtonList, the Move methods change GameManager.buttonIndex, UpdateHandPosition
 * places the hand, and the JoyHandOK methods turn the index into a click through
 * Upgrades2View.PerformClickActions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

/// <summary>
/// Start, correspondingView, menuController and LoadPopup are not declared in this class, so they
/// come from GenericMenuInterfaceController. Most delayed steps are scheduled with
/// MonoBehaviour.Invoke by method name, so renaming BuyDone, ActivateSkins or the other invoked
/// private methods would break their scheduling without any compile error.
/// </summary>
public class Upgrades2Controller : GenericMenuInterfaceController
{
	/// <summary>
	/// Variabila flag care indica la start faptul ca trebuie incarcat panoul cu upgrade-uri sau direct cel cu skinuri
	/// </summary>
	public static bool showSkinsPrefab;
	
	/// <summary>
	/// Assigned in Start, so it points to the most recently started instance of this menu.
	/// </summary>
	public static Upgrades2Controller Instance;
	
	/// <summary>
	/// One entry per truck transform index. ActivateCover turns on only the entry at
	/// MenuCarTransformManager.currentTransform and turns every other entry off.
	/// </summary>
	public GameObject[] coverGo;
	
	/// <summary>
	/// Parsed from the button's parent name in UpgradeTruck. A value of 1 selects the first upgrade
	/// group, and any other value is handled as the second group, both for the selection outline
	/// and for the analytics item id.
	/// </summary>
	internal int currentUpgrade;
	
	/// <summary>
	/// Parsed from the tapped button's own name in UpgradeTruck. It is added to a per-truck base
	/// number in BuyUpgrade to build the item id.
	/// </summary>
	internal int currentColor;
	
	/// <summary>
	/// Index of the skin being previewed, taken from SetSkin. It indexes the GetAvailableSkins
	/// array and is passed to GetSkinPrice and GetSkinName.
	/// </summary>
	internal int currentSkin;
	/// <summary>
	/// The oldUpgrade, oldColor and oldSkin fields hold the car state read from GameStatus before a
	/// preview. PerformReverseUpgrade, SkinBuyCancel, LoadShopFromBuyMenu and ShopButtonPressed
	/// write them back when the purchase does not happen.
	/// </summary>
	private int oldSkin;
	private int oldUpgrade;

	private int oldColor;

	private ITweenAnimation tween;

	private bool firstAnimation;
	
	#region Manager
	
	/// <summary>
	/// Added at runtime in Start to the PrefabUpgrades child under AlignRight/RightSide. It owns
	/// the selection outlines, the colliders and the refresh done by InitializePrefab.
	/// </summary>
	private UpgradesPrefabManager upgradesPrefabManager;

    /// <summary>
    /// Null until ActivateSkins runs. Unity's overloaded == also reports a destroyed component as
    /// null, so after ActivateUpgrades destroys skinsPrefab, BuyUpgrade and CancelUpgrade take
    /// their upgrade branch again.
    /// </summary>
    private SkinsPrefabManager skinesPrefabManager;

    #endregion

    /// <summary>
    /// Referinta catre interfata in care se confirma cumpararea upgrade-ului
    /// </summary>
    public GameObject buyConfirmation;

	/// <summary>
	/// Body-ul camiolului pentru care se face upgrade-ul. Este retinut in aceasta variabila pentru a putea fi resetat in caz ca se
	/// anuleaza upgrade-ul
	/// </summary>
	private CarUpgrade carUpgradeForPrice;
	
	/// <summary>
	/// Recheama functia cu update-tire
	/// </summary>
	private bool requestUpdateWheel;

    /// <summary>
    /// Referinta catre prefab-ul de skin-uri
    /// </summary>
    private GameObject skinsPrefab;

    private GameObject storePrefab;

	
	#region Skinuri
	/// <summary>
	/// Cached in Start from GameManager. It is used for prices, names and coin totals, and
	/// BuyWithCoins deducts coins through it.
	/// </summary>
	private GameStatus gameStatus;
	
	// De unde se citeste pretul skin-ului
	private int upgradePrice;

    #endregion
	
    #region BackButton

    #region Menu

    /// <summary>
    /// These navigation transforms are looked up by hierarchy path in InitUpdate1, InitUpdate2 and
    /// ActivateUpgrades, which overwrites any inspector value. They form the entries of
    /// GameManager.boxButtonList.
    /// </summary>
    public Transform BackButton;
    public Transform Upgrades_1;
    public Transform Upgrades_2;

    public Transform Btn_Left;

    public Transform Btn_Right;

    public Transform Btn_Upgrade;

    public Transform Btn_Color;

    public Transform Btn_Shop;

    public Transform Btn_Next;

    #endregion

    #region Skins

    /// <summary>
    /// C1 to C9 are set in InitUpdate2 to Texture_0 through Texture_8 button holders under the
    /// skins prefab. They take list indexes 1 to 9, matching SkinButton_0 to SkinButton_8 in
    /// JoyHandOK2 and JoyHandOK4.
    /// </summary>
    public Transform C1;

    public Transform C2;

    public Transform C3;

    public Transform C4;

    public Transform C5;

    public Transform C6;

    public Transform C7;

    public Transform C8;

    public Transform C9;

    /// <summary>
    /// C_Left and C_Right sit at list indexes 10 and 11 of both skin lists, which MoveSkin and
    /// MoveSkinBuy treat as the left and right edges of the 3x3 skin grid.
    /// </summary>
    public Transform C_Left;

    public Transform C_Right;


    #endregion

    #region Buy

    /// <summary>
    /// Btn_Buy and Btn_CancelBuy are looked up after each confirmation panel is created, because
    /// the panel is a fresh instance from Resources every time.
    /// </summary>
    public Transform Btn_Buy;

    public Transform Btn_CancelBuy;

    /// <summary>
    /// The lock overlays under the upgrades prefab are found in InitBoxButtonList1. Their
    /// activeInHierarchy states decide which upgrade entry is added to the cursor list and which
    /// index layout JoyHandOK1 uses, so JoyHandOK1 needs them assigned first.
    /// </summary>
    public GameObject loc1;
    public GameObject loc2;
    public bool isShopToSkin;

    /// <summary>
    /// Set to true when the price is greater than the coin total. JoyHandOK3 and JoyHandOK4 then
    /// send the Buy slot to the shop button instead of the buy button, and clear the flag after
    /// use.
    /// </summary>
    public bool isBuyShop;

    #endregion

    #endregion
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start ()
    {
		Instance = this;

		// The base Start runs after Instance is set and before the view, cover and managers below
		// are created.
		base.Start();

        // Upgrades2View is added at runtime. Every JoyHandOK method fetches it with GetComponent
        // to forward clicks, so it has to exist before any cursor confirm.
        gameObject.AddComponent<Upgrades2View>();

		// Uses the truck index already held in MenuCarTransformManager.currentTransform when the
		// menu opens.
		ActivateCover();

		Debug.Log("Add UpgradesPrefabManager");

        // Transform.Find returns null when the path does not match, so renaming any object in
        // AlignRight/RightSide/PrefabUpgrades makes the gameObject access throw here.
        upgradesPrefabManager = transform.Find("AlignRight/RightSide/PrefabUpgrades").gameObject.AddComponent<UpgradesPrefabManager>();

        #region Music

        Singleton<GameManager>.Instance.GetSoundManager().AddLoopSound(SoundNames.U2_Music, true, true);

        #endregion

        // Cached once here and reused by the pricing and purchase methods.
        gameStatus = Singleton<GameManager>.Instance.GetGameStatus();

		carUpgradeForPrice = gameStatus.GetCarUpgrade(MenuCarTransformManager.currentTransform);
		
		// Setarea titlului
		Singleton<MenuController>.Instance.navigationBar.GetComponent<NavigationBarScript>().ChangeInterfaceName(TextIds.nameUpgrades_id,false);

		#region Animatii

        // With the flag set, the upgrades prefab is hidden and ShowSkins starts the car animation
        // and the skins panel. Otherwise, InitUpdate1 sets up the upgrades cursor 0.2 s later.
        if (showSkinsPrefab)
        {
            // Cleared before ShowSkins so the flag applies to this opening only.
            showSkinsPrefab = false;

            upgradesPrefabManager.gameObject.SetActive(false);

            ShowSkins();
        }
        else
        {
            // Invoke finds the method by its string name, so this string must match InitUpdate1
            // exactly.
            Invoke("InitUpdate1", 0.2f);
        }

        #endregion

    }
    /// <summary>
    /// Collects the transforms the upgrades cursor list needs, mostly through GameObject.Find,
    /// which finds only active objects. It then creates a new joy hand from joyHandPre under this
    /// menu, parks it at (20, 20, 0) and starts InitBoxButtonList1, which places the hand on a
    /// button after its 1.25 s wait.
    /// </summary>
    public void InitUpdate1()
    {
        Debug.Log("lalala");
        // Both holders are found by global name, so they must be active and unique in the scene
        // when this runs.
        Upgrades_1 = GameObject.Find("Upgrades_1_Holder").transform;
        Upgrades_2 = GameObject.Find("Upgrades_2_Holder").transform;

        BackButton = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;
        Btn_Left = transform.Find("AlignLeft/LeftSide/PreviousCarUpgrades");
        Btn_Right = transform.Find("AlignRight/RightSide/NextCarUpgrades");
        // The center buttons are looked up under the menu clone's CenterElements, and each Find
        // returns null if its child name changes.
        Transform holder = GameObject.Find("Upgrades2_Menu(Clone)/CenterElements").transform;
        Btn_Upgrade = holder.Find("UpgradeSecondUpgrades");
        Btn_Color = holder.Find("Skins_Button");
        Btn_Shop = holder.Find("Store_Button");
        Btn_Next = holder.Find("NextSecondUpgrades");

        // The new hand replaces GameManager.joyHand, and the UpdateHandPosition calls later in
        // this class move and show it.
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;
        Singleton<GameManager>.Instance.joyHand.transform.position = new Vector3(20, 20, 0);

        StartCoroutine(InitBoxButtonList1());
    }
    /// <summary>
    /// Does the skins counterpart of InitUpdate1. It refreshes the shared navigation transforms,
    /// replaces the joy hand and looks up the nine skin holders and the two car arrows inside the
    /// Skins(Clone) instance that ActivateSkins has just created. It then starts
    /// InitBoxButtonList2.
    /// </summary>
    public void InitUpdate2()
    {
        Debug.Log("InitUpdate2");
        BackButton = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;
        Btn_Left = transform.Find("AlignLeft/LeftSide/PreviousCarUpgrades");
        Btn_Right = transform.Find("AlignRight/RightSide/NextCarUpgrades");
        Transform holder = GameObject.Find("Upgrades2_Menu(Clone)/CenterElements").transform;
        Btn_Upgrade = holder.Find("UpgradeSecondUpgrades");
        Btn_Color = holder.Find("Skins_Button");
        Btn_Shop = holder.Find("Store_Button");
        Btn_Next = holder.Find("NextSecondUpgrades");
        // The hand from the upgrades panel is destroyed before a new one is created, so
        // GameManager.joyHand again refers to a single hand under this menu.
        Destroy(Singleton<GameManager>.Instance.joyHand.gameObject);

        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = transform;
        Singleton<GameManager>.Instance.joyHand.transform.position = new Vector3(20, 20, 0);


        // The skin holders are named Texture_0 to Texture_8 under the skins prefab, and their
        // order here fixes their list indexes 1 to 9.
        Transform holderS = GameObject.Find("Skins(Clone)/AlignRight/RightSide").transform;
        C1 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_0_ButtonHolder");
        C2 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_1_ButtonHolder");
        C3 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_2_ButtonHolder");
        C4 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_3_ButtonHolder");
        C5 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_4_ButtonHolder");
        C6 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_5_ButtonHolder");
        C7 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_6_ButtonHolder");
        C8 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_7_ButtonHolder");
        C9 = holderS.Find("PrefabUpgrades/Upgrades_1_Holder/Texture_8_ButtonHolder");
        // C_Left is found by global path and C_Right under holderS. Both must exist in the freshly
        // created skins prefab.
        C_Left = GameObject.Find("Skins(Clone)/AlignLeft/LeftSide/PreviousCarUpgrades").transform;
        C_Right = holderS.Find("NextCarUpgrades");
        // Started last, so the list it builds after 1.25 s uses the transforms just assigned.
        StartCoroutine(InitBoxButtonList2());
    }

	/// <summary>
	/// Este apelat atunci cand un buton de upgrade este atins
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="parentName">Parent name.</param>
	public void UpgradeTruck (string name, string parentName)
    {
        Debug.Log("Name " + name + "parent name" + parentName);
        
        // Tells PerformUpgrade to fire the wheel update event once the preview has been applied.
        requestUpdateWheel = true;

		// The parent name selects the upgrade group, and the next branch selects the matching
		// outline.
		int.TryParse(parentName.Split ('_')[1], out currentUpgrade);
		
		if (currentUpgrade == -1)
        {
			Debug.LogError("Redenumeste butonul de currentUpgrade");
		}
		
		if (currentUpgrade == 1)
        {
			upgradesPrefabManager.ActivateSelect1();
		}
        else
        {
			upgradesPrefabManager.ActivateSelect2();
		}
		
		// The button's own name gives the colour or variant index within the group.
		int.TryParse(name.Split ('_')[1],out currentColor);
		
		if (currentColor == -1)
        {
			Debug.LogError("Redenumeste butonul de currentColor");
		}
		
		// The saved upgrade, colour and skin are captured before anything changes. A cancel, or a
		// trip to the shop, puts the truck back with these values.
		oldUpgrade = Singleton<GameManager>.Instance.GetGameStatus().GetCarUpgrade(MenuCarTransformManager.currentTransform).currentUpgrade;
		
		oldColor = Singleton<GameManager>.Instance.GetGameStatus().GetCarUpgrade(MenuCarTransformManager.currentTransform).currentColor;

		oldSkin = Singleton<GameManager>.Instance.GetGameStatus().GetCarUpgrade(MenuCarTransformManager.currentTransform).currentSkin;
		
		print ("CurrentCar " + MenuCarTransformManager.currentTransform + " currentUpgrade  " + currentUpgrade + " old " +
			oldUpgrade + " currentColour " + currentColor + " old " + oldColor);
		
		// Subscribed before StartTransform so the reverse-complete event cannot fire without this
		// handler attached. PerformUpgrade removes itself on its first call.
		TransformController.onCarAnimationReverseComplete += PerformUpgrade;
		
		// Replays the transform of the same truck index, which raises
		// onCarAnimationReverseComplete when it finishes.
		Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);
		
		// The null test lets the method run when no upgrades menu object is registered.
		if (Singleton<MenuController>.Instance.upgradesMenu)
        {
			Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("ReverseAnimation");
		}
		
		// Colliders are turned off so no other upgrade button can be tapped while the preview and
		// confirmation panel are on their way.
		upgradesPrefabManager.DisableColliders();

		// The confirmation panel is created one second later, after the reverse animation started
		// above.
		Invoke("InstantiateUpgradePrefab", 1f);
	}
	
	/// <summary>
	/// Perfom-eaza upgrade-ul de deasupra camioanelul, in intermediu fiind aratata interfata in panoul lateral
	/// </summary>
	private void PerformUpgrade(int currentTransform, int oldTransform)
    {
		// The handler removes itself first, so one tap applies one preview even though the event
		// fires on every later transform.
		TransformController.onCarAnimationReverseComplete -= PerformUpgrade;
		
		// Daca a fost cumparat upgrade-ul se seteaza acesta
		Singleton<MenuController>.Instance.truckUpgradesCheck.SetCarUpgrades(false, MenuCarTransformManager.currentTransform, currentUpgrade, currentColor, -1);
		
		// The flag ensures the wheel update fires once per request, and it is cleared before the
		// event is raised.
		if (requestUpdateWheel)
        {
			requestUpdateWheel = false;
			WheelComponentMenu.TriggerUpdateWheelEvent();
		}
	}
	
	/// <summary>
	/// Instantiaza prefab-ul pentru upgrade
	/// </summary>
	private void InstantiateUpgradePrefab()
    {
        // The prefab is loaded by path each time. The "as GameObject" cast gives null if the asset
        // is missing, and the AddComponent call below then throws.
        buyConfirmation = Instantiate(Resources.Load("MenuInterfaces/" + MenuInterfaces.Upgrades2_Preview)) as GameObject;
		// Pretul va fi recitit in upgradePrice
        upgradePrice = gameStatus.getUpgradePrice(MenuCarTransformManager.currentTransform, this.currentUpgrade, this.currentColor);

        string upgradeName=gameStatus.GetUpgradeText(MenuCarTransformManager.currentTransform, this.currentUpgrade, this.currentColor);


		// Only a price strictly above the coin total shows the store variant. For example, price
		// 500 with 300 coins gives true and isBuyShop true, while price 300 with exactly 300 coins
		// stays buyable.
		if (upgradePrice > gameStatus.GetTotalCoins())
        {
			// Jucatorul nu are atatia bani cat costa upgrade-ul, deci instantiez cu store
            buyConfirmation.AddComponent<UpgradesConfirmation>().InstantiateConfirmationPrefab(upgradePrice.ToString(), upgradeName, true);
            Btn_Buy = GameObject.Find("Upgrades2_Preview(Clone)/AlignRight/RightSide/Buy").transform;
            isBuyShop = true;
        }
		else
        {
			// Jucatorul are destui bani
            buyConfirmation.AddComponent<UpgradesConfirmation>().InstantiateConfirmationPrefab(upgradePrice.ToString(), upgradeName, false);
            Btn_Buy = GameObject.Find("Upgrades2_Preview(Clone)/AlignRight/RightSide/Buy").transform;
            isBuyShop = false;
        }

        // Cancel is looked up in the new panel so InitBoxButtonList1Buy can put it at index 1.
        Btn_CancelBuy = GameObject.Find("Upgrades2_Preview(Clone)/AlignLeft/LeftSide/Cancel").transform;
        // The cursor moves to the buy panel with Buy focused, and the coroutine also hides the car
        // arrows.
        StartCoroutine(InitBoxButtonList1Buy());
    }
	
	/// <summary>
	/// Este apelat atunci cand upgrade-ul este cumparat
	/// </summary>
	public void BuyUpgrade()
    {
        // A null manager means the skins panel is not open, or was destroyed by ActivateUpgrades,
        // so the purchase is an upgrade.
        if (skinesPrefabManager == null)
        {
            // Recitesc datele pentru save data pentru a vedea unde a ajuns cu joc
            CurrentLevelProperties lastLevel = gameStatus.DetermineLastPlayableLevel();

            buyConfirmation.GetComponent<UpgradesConfirmation>().DestroyArrow();

            Debug.Log("buy upgrades" + currentUpgrade + " " + currentColor);

            Debug.Log(((CarTransforms)MenuCarTransformManager.currentTransform) + "_Upgrade" + currentUpgrade + "." + currentColor +
                ":Pack" + lastLevel.currentPack + "_World" + lastLevel.currentWorld + "_Level" + lastLevel.currentLevel);

            // The enum ToString gives the member name, so the stock truck with upgrade 1, colour
            // 2, pack 0, world 1 and level 3 gives "stock_Upgrade1.2:Pack0_World1_Level3". Each
            // distinct combination therefore logs its event at most once.
            string key = ((CarTransforms)MenuCarTransformManager.currentTransform) + "_Upgrade" + currentUpgrade + "." + currentColor +
                ":Pack" + lastLevel.currentPack + "_World" + lastLevel.currentWorld + "_Level" + lastLevel.currentLevel;

            int itemid = 0;

            // Utilizatorul a facut postul upgrade
            int curTran = MenuCarTransformManager.currentTransform;
            Debug.Log("curTran" + curTran);

            // Each truck has one base number for upgrade 1 and another for any other group, and
            // currentColor is added to it. For example, monster with upgrade 2 and colour 3 gives
            // 83 + 3 = 86. A transform outside the four cases keeps itemid 0, so no event is sent.
            switch (curTran)
            {
                case (int) CarTransforms.stock:
                    if (currentUpgrade == 1)
                    {
                        itemid = 98 + currentColor;
                    }
                        
                    else
                    {
                        itemid = 103 + currentColor;
                    }
					
                    break;
                case (int) CarTransforms.monster:
                    if (currentUpgrade == 1)
                    {
                        itemid = 78 + currentColor;
                    }
                        
                    else
                    {
                        itemid = 83 + currentColor;
                    }
					
                    break;
                case (int) CarTransforms.polycarbonate:
                    if (currentUpgrade == 1)
                    {
                        itemid = 88 + currentColor;
                    }
                        
                    else
                    {
                        itemid = 93 + currentColor;
                    }
					
                    break;
                case (int) CarTransforms.speedster:
                    if (currentUpgrade == 1)
                    {
                        itemid = 108 + currentColor;
                    }
                        
                    else
                    {
                        itemid = 113 + currentColor;
                    }
					
                    break;
            }

            // The event is sent only when the key has not been stored yet and an id was found.
            // Save writes the flag to disk at once.
            if ((PlayerPrefs.GetInt(key, 0) == 0) && (itemid != 0))
            {
                PlayerPrefs.SetInt(key, 1);

                PlayerPrefs.Save();

                Singleton<GameManager>.Instance.sendUmengEvent(itemid, string.Empty, string.Empty, string.Empty);
            }

            // The panel plays its closing animation, and BuyDone destroys it one second later.
            buyConfirmation.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            Invoke("BuyDone", 1f);

            // Dezactivez outline-ul camioanelui
            upgradesPrefabManager.DeactivateSelect();

            // In caz ca are 0 sa nu se treaca in unity.category.consumableitems
            if (upgradePrice == -1)
            {
                upgradePrice = 0;
            }

            // The coins are taken at the moment of purchase. The upgrade itself is saved to
            // GameStatus only when BuyDone runs one second later.
            gameStatus.BuyWithCoins(upgradePrice);

            Singleton<MenuController>.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);
        }
        else
        {
            // The skin path reuses upgradePrice, which SetSkin or InstantiateSkinsUpgradePrefab
            // read from GetSkinPrice for currentSkin.
            Debug.Log("buyskin");
            Invoke("SkinBuyDone", 1f);
            // The FirstBuySkin flag makes this event fire only for the first skin bought on the
            // device.
            if ((PlayerPrefs.GetInt("FirstBuySkin", 0) == 0))
            {
                PlayerPrefs.SetInt("FirstBuySkin", 1);
                PlayerPrefs.Save();
                Singleton<GameManager>.Instance.sendUmengEvent(118, string.Empty, string.Empty, string.Empty);
            }

            buyConfirmation.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            // The skin is set in GameStatus here and written to storage by SaveGameStatus in
            // SkinBuyDone.
            Singleton<GameManager>.Instance.GetGameStatus().SetCurrentSkin(currentSkin);


            skinesPrefabManager.ChankeSkinButtonStates(true);
            // The price is deducted before the navigation bar refresh, so the refresh happens
            // after the coin change.
            gameStatus.BuyWithCoins(upgradePrice);

            Singleton<MenuController>.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);

        }

    }

	/// <summary>
	/// Este apelat atunci cand upgrade-ul nu este cumparat
	/// </summary>
	public void CancelUpgrade()
    {
        // The same null test as BuyUpgrade decides whether an upgrade or a skin purchase is being
        // cancelled.
        if(skinesPrefabManager == null)
        {
            // Makes PerformReverseUpgrade fire the wheel update once it has restored the old
            // upgrade.
            requestUpdateWheel = true;

            Debug.Log("Cancel upgrades");

            buyConfirmation.GetComponent<UpgradesConfirmation>().DestroyArrow();

            buyConfirmation.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            // Se executa animatie de reverse pentru a trensofma camioanelul inapoi in ce era
            TransformController.onCarAnimationReverseComplete += PerformReverseUpgrade;
            // The handler is subscribed before the transform starts, so the restore runs when the
            // reverse animation finishes.
            Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);

            // BuyCancel destroys the panel after the one-second closing animation started above.
            Invoke("BuyCancel", 1f);

            // Dezactivez outline-ul camioanelui
            upgradesPrefabManager.DeactivateSelect();

            // Rebuilds the upgrades cursor list, whose 1.25 s wait runs past the panel's removal.
            StartCoroutine(InitBoxButtonList1());
        }
        else
        {
            // SkinBuyCancel restores oldSkin on the truck and destroys the panel.
            Invoke("SkinBuyCancel", 1f);

            buyConfirmation.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            skinesPrefabManager.ChankeSkinButtonStates(true);

            StartCoroutine(InitBoxButtonList2());
        }

    }

	/// <summary>
	/// Perfom-eaza upgrade-ul de deasupra camioanelul, in intermediu fiind aratata interfata in panoul lateral
	/// </summary>
	private void PerformReverseUpgrade(int currentTransform, int oldTransform)
    {
		TransformController.onCarAnimationReverseComplete -= PerformReverseUpgrade;
		
		// Resetez upgrade-ul la cel de la inceput deoarece nu a fost cumparat upgrade-ul
		Singleton<MenuController>.Instance.truckUpgradesCheck.SetCarUpgrades(false, MenuCarTransformManager.currentTransform, oldUpgrade, oldColor, -1);
		
		// Dezactivez outline-ul pentru ce urmeaza
		upgradesPrefabManager.InitializePrefab(MenuCarTransformManager.currentTransform);

	    if (requestUpdateWheel)
        {
            requestUpdateWheel = false;
	        WheelComponentMenu.TriggerUpdateWheelEvent();
	    }
	}
	
	/// <summary>
	/// Este apelat atunci cand a fost cumparat upgradeul
	/// </summary>
	private void BuyDone()
    {
		// EnableClick ignores its argument. It is called directly here to turn the interface
		// clicks back on.
		EnableClick(0);

        Singleton<GameManager>.Instance.GetGameStatus().SetCarUpgrade(MenuCarTransformManager.currentTransform, currentUpgrade, currentColor);

        upgradesPrefabManager.InitializePrefab(MenuCarTransformManager.currentTransform);

        Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("StartAnimation");

        Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.U2_UpgradeConfirmation, false);

        Destroy(buyConfirmation);

	}
	
	/// <summary>
	/// Este apelat atunci cand upgrade-ul a fost anulat
	/// </summary>
	private void BuyCancel()
    {
		EnableClick(0);
		
		Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("StartAnimation");
		
		Destroy(buyConfirmation);
	}

	/// <summary>
	/// Sets the skin.
	/// </summary>
	/// <param name="skinClicked">Skin clicked.</param>
	public void SetSkin(int skinClicked)
    {

        // The snapshot is taken only when no panel is open. Tapping a second skin while the panel
        // is up therefore keeps the values from before the first preview, so a later cancel goes
        // back to the skin the truck really had.
        if (buyConfirmation == null)
        {
            #region Memorare update-uri pentru restore eventual
            oldUpgrade = Singleton<GameManager>.Instance.GetGameStatus().GetCarUpgrade(MenuCarTransformManager.currentTransform).currentUpgrade;

            oldColor = Singleton<GameManager>.Instance.GetGameStatus().GetCarUpgrade(MenuCarTransformManager.currentTransform).currentColor;

            oldSkin = Singleton<GameManager>.Instance.GetGameStatus().GetCarUpgrade(MenuCarTransformManager.currentTransform).currentSkin;
            #endregion
        }
        currentSkin = skinClicked;
        // The array is indexed by skin number, so a skinClicked past its length throws. An entry
        // of 0 is handled as an available skin.
        int[] skins = Singleton<GameManager>.Instance.GetGameStatus().GetAvailableSkins();
        // The preview is applied before the ownership test, so even an unowned skin appears on the
        // truck while its price is shown.
        skinesPrefabManager.ChangeCurrentSkin(currentSkin);
        Singleton<MenuController>.Instance.truckUpgradesCheck.SetCarUpgrades(false, MenuCarTransformManager.currentTransform, oldUpgrade, oldColor, currentSkin);
        if (skins[currentSkin] == 0)
        {
            #region skin disponibil
            {
                // oldSkin is updated, so a later cancel or shop trip keeps this owned skin instead
                // of going back.
                oldSkin = currentSkin;

                Singleton<GameManager>.Instance.GetGameStatus().SetCurrentSkin(currentSkin);
                if(buyConfirmation != null)
                {
                    // Choosing an owned skin while a panel is open goes through the skin branch of
                    // CancelUpgrade. SkinBuyCancel then restores oldSkin, which now equals this
                    // skin, and closes the panel.
                    CancelUpgrade();
                }
                else
                {
                    Debug.Log("enable interface clicks");
                    EnableClick(0);
                }
            }
            #endregion
        }
        else if(buyConfirmation==null)
        {
            // The menu clone is found by name and reversed, and the confirmation panel is created
            // one second later.
            GameObject.Find("Upgrades2_Menu(Clone)").GetComponent<Animator>().SetTrigger("ReverseAnimation");

            Invoke("InstantiateSkinsUpgradePrefab", 1f);

        }
        #region Cumpara skin
        else
        {
            #region skin indisponibil
            #region instantierea locurilor cu bani

            // The existing panel's UpgradesConfirmation is reused through GetComponent, and
            // InstantiateConfirmationPrefab is called again with the new skin's price and name.
            upgradePrice = gameStatus.GetSkinPrice(currentSkin);
            string name = gameStatus.GetSkinName(currentSkin);


            if (upgradePrice > gameStatus.GetTotalCoins())
            {
                // As for upgrades, the store variant is used only when the price is strictly above
                // the coin total.
                buyConfirmation.GetComponent<UpgradesConfirmation>().InstantiateConfirmationPrefab(upgradePrice.ToString(), name, true);
                Btn_Buy = GameObject.Find("Upgrades2_Preview(Clone)/AlignRight/RightSide/Buy").transform;
                isBuyShop = true;
            }
            else
            {
                buyConfirmation.GetComponent<UpgradesConfirmation>().InstantiateConfirmationPrefab(upgradePrice.ToString(), name, false);
                Btn_Buy = GameObject.Find("Upgrades2_Preview(Clone)/AlignRight/RightSide/Buy").transform;
                isBuyShop = false;
            }
            // No transition runs on this path, so clicks are turned back on at once and the cursor
            // goes to Buy.
            EnableClick(0);
            StartCoroutine(InitBoxButtonList2Buy());
            #endregion
            #endregion
        }
        #endregion
    }
	

    /// <summary>
    /// Does the skin counterpart of InstantiateUpgradePrefab. It creates the panel, reads the skin
    /// price into upgradePrice for BuyUpgrade, picks the store or buy variant and focuses the buy
    /// cursor list.
    /// </summary>
    private void InstantiateSkinsUpgradePrefab()
    {
        buyConfirmation = Instantiate(Resources.Load("MenuInterfaces/" + MenuInterfaces.Upgrades2_Preview)) as GameObject;
        // Pretul va fi recitit in upgradePrice
        upgradePrice = gameStatus.GetSkinPrice(currentSkin);
        string name = gameStatus.GetSkinName(currentSkin);


        if (upgradePrice > gameStatus.GetTotalCoins())
        {
            // Jucatorul nu are atatia bani cat costa upgrade-ul, deci instantiez cu store
            buyConfirmation.AddComponent<UpgradesConfirmation>().InstantiateConfirmationPrefab(upgradePrice.ToString(), name, true);
            Btn_Buy = GameObject.Find("Upgrades2_Preview(Clone)/AlignRight/RightSide/Buy").transform;
            isBuyShop = true;
        }
        else
        {
            // Jucatorul are destui bani
            buyConfirmation.AddComponent<UpgradesConfirmation>().InstantiateConfirmationPrefab(upgradePrice.ToString(), name, false);
            isBuyShop = false;
            Btn_Buy = GameObject.Find("Upgrades2_Preview(Clone)/AlignRight/RightSide/Buy").transform;
        }
        
        Btn_CancelBuy = GameObject.Find("Upgrades2_Preview(Clone)/AlignLeft/LeftSide/Cancel").transform;
        StartCoroutine(InitBoxButtonList2Buy());
        // Clicks are turned back on here, because SetSkin took this path without calling
        // EnableClick.
        EnableClick(0);
    }

    /// <summary>
    /// Runs one second after a skin purchase. It saves the game status, rebuilds the skin buttons
    /// from the updated availability array, replays the menu's entry animation and sound, and
    /// removes the panel.
    /// </summary>
    private void SkinBuyDone()
    {

        EnableClick(0);

        // Saving here stores the skin set by SetCurrentSkin and the coins taken by BuyWithCoins in
        // BuyUpgrade.
        Singleton<GameManager>.Instance.GetGameStatus().SaveGameStatus();

        // The availability array is read again so the bought skin appears as owned.
        skinesPrefabManager.InitializeSkinsPrefab(currentSkin, Singleton<GameManager>.Instance.GetGameStatus().GetAvailableSkins());

        Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("StartAnimation");

        
        Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Skins_SkinConfirmation, false);
        
        Destroy(buyConfirmation);

    }
    /// <summary>
    /// Restores the preview of the skin the truck had before the cancelled purchase, passing
    /// oldUpgrade and oldColor with it, and removes the panel.
    /// </summary>
    private void SkinBuyCancel()
    {
        EnableClick(0);

        Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("StartAnimation");

        skinesPrefabManager.ChangeCurrentSkin(oldSkin);
        Singleton<MenuController>.Instance.truckUpgradesCheck.SetCarUpgrades(false, MenuCarTransformManager.currentTransform, oldUpgrade, oldColor, oldSkin);
        Destroy(buyConfirmation);
    }
	/// <summary>
	/// Activeaza prefab-ul cu skinuri
	/// </summary>
	public void ShowSkins()
    {
		if (skinsPrefab == null)
        {
			if (correspondingView)
            {
				correspondingView.DisableGenericInterfaceClicks();
			}
			

			gameObject.GetComponent<Animator>().SetTrigger("ChangeCarTrigger");
			
			// Gives the ChangeCarTrigger animation one second before the skins prefab appears.
			Invoke("ActivateSkins", 1f);
		}
	}
	
	/// <summary>
	/// Activeaza prefab-ul cu skinuri
	/// </summary>
	private void ActivateSkins()
    {
		correspondingView.EnableGenericInterfaceClicks();
		
		skinsPrefab = Instantiate(Resources.Load("MenuInterfaces/" + MenuInterfaces.Skins)) as GameObject;
        // The SkinsPrefabManager must sit on the root of the Skins prefab, and from here on this
        // non-null reference routes buys and cancels to the skin branch.
        skinesPrefabManager = skinsPrefab.GetComponent<SkinsPrefabManager>();
        InitUpdate2();
	}
	
	/// <summary>
	/// Activate Upgrades
	/// </summary>
	public void ShowUpgrades()
    {
		if (skinsPrefab != null)
        {
			correspondingView.DisableGenericInterfaceClicks();
			
			// Dezactivez interfata cu skinuri
			skinesPrefabManager.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            // The skins animator is reversed through the manager's GameObject, and
            // ActivateUpgrades swaps the panels back one second later.
            Invoke("ActivateUpgrades", 1f);
		}
	}

    /// <summary>
    /// Shows the upgrades prefab again, plays ReturnCarTrigger and destroys the skins panel. After
    /// the destroy, skinsPrefab and skinesPrefabManager compare equal to null. It then looks up the
    /// upgrades navigation transforms again and rebuilds that cursor list. Btn_Shop is not
    /// reassigned here and keeps its earlier value.
    /// </summary>
    private void ActivateUpgrades()
    {
        correspondingView.EnableGenericInterfaceClicks();
        // Activez interfata cu upgrade-uri
        upgradesPrefabManager.gameObject.SetActive(true);

        gameObject.GetComponent<Animator>().SetTrigger("ReturnCarTrigger");

        Destroy(skinsPrefab);


        BackButton = GameObject.Find("NavigationBar(Clone)/AlignLeft/NavigationLeft/BackButtonHolder").transform;
        // The UpgradesPrefabManager object was reactivated above, which lets
        // GetComponentInChildren find it again.
        Upgrades_1 = transform.Find("AlignRight/RightSide").GetComponentInChildren<UpgradesPrefabManager>().transform.Find("Upgrades_1_Holder").transform;
        Upgrades_2 = GameObject.Find("Upgrades_2_Holder").transform;
        Btn_Left = transform.Find("AlignLeft/LeftSide/PreviousCarUpgrades");
        Btn_Right = transform.Find("AlignRight/RightSide/NextCarUpgrades");
        Transform holder = GameObject.Find("Upgrades2_Menu(Clone)/CenterElements").transform;
        Btn_Upgrade = holder.Find("UpgradeSecondUpgrades");
        Btn_Color = holder.Find("Skins_Button");
        Btn_Next = holder.Find("NextSecondUpgrades");
        StartCoroutine(InitBoxButtonList1());
    }
	
	/// <summary>
	/// Este apasat back buton-ul
	/// </summary>
	public void BackButtonPressed()
    {
        Debug.Log("BACK"+buyConfirmation);
		if (buyConfirmation == null)
        {
			if (Singleton<MenuController>.Instance.upgradesMenu)
            {
				Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("ReverseAnimation");
			}
			
            if(skinsPrefab)
            {
                skinsPrefab.GetComponent<Animator>().SetTrigger("ReverseAnimation");

                // The one-second delay lets the reverse animation play before the skins panel is
                // removed.
                Destroy(skinsPrefab, 1f);
            }

			correspondingView.DisableGenericInterfaceView();
			
			menuController.LoadMenu(MenuInterfaces.Upgrades1, gameObject, 1f);
		}
        else
        {
			// The skin or upgrade branch of CancelUpgrade is chosen by skinesPrefabManager.
			CancelUpgrade();
		}
	}

    /// <summary>
    /// Opens the shop from any state. With no panel open, it loads the shop at once. With a panel
    /// over skins, it restores the old skin preview before loading. With a panel over upgrades, it
    /// waits for the truck's reverse transform and lets LoadShopFromBuyMenu restore the old upgrade
    /// and load the shop.
    /// </summary>
    public void ShopButtonPressed()
    {
        Debug.Log("SHOP PRESSED");
        correspondingView.DisableGenericInterfaceView();

        // Destroy with a delay does not destroy the object right away, so skinsPrefab still tests
        // true at the check further down during this call.
        if (skinsPrefab)
        {
            Debug.Log("skins prefab");
            skinsPrefab.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            Destroy(skinsPrefab, 1f);
        }

        // The panel is reversed and destroyed after one second, and the upgrades menu plays its
        // entry animation.
        if (buyConfirmation)
        {
            Debug.Log("buy confirmation");
            buyConfirmation.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("StartAnimation");

            Destroy(buyConfirmation, 1f);
            // Still true while the skins panel waits for its one-second destroy, so a panel opened
            // over skins takes this path.
            if (skinsPrefab)
            {

                skinesPrefabManager.ChangeCurrentSkin(oldSkin);
                Singleton<MenuController>.Instance.truckUpgradesCheck.SetCarUpgrades(false, MenuCarTransformManager.currentTransform, oldUpgrade, oldColor, oldSkin);
                
                menuController.LoadMenu(MenuInterfaces.Shop, gameObject, 1f);
            }
            else
            {
                Debug.Log("NOOOOOO!");
                requestUpdateWheel = true;
				// The shop is loaded only after the old upgrade is put back, which happens when
				// the reverse transform completes.
				TransformController.onCarAnimationReverseComplete += LoadShopFromBuyMenu;
				
				Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);
            }
        }
        else
        {
            menuController.LoadMenu(MenuInterfaces.Shop, gameObject, 1f);
        }
    }

	/// <summary>
	/// Runs once after the reverse transform. It restores oldUpgrade and oldColor with no skin
	/// change (-1), fires the wheel update requested by ShopButtonPressed and then loads the shop.
	/// </summary>
	private void LoadShopFromBuyMenu(int currentTransform, int oldTransform)
    {
		TransformController.onCarAnimationReverseComplete -= LoadShopFromBuyMenu;
		
		Singleton<MenuController>.Instance.truckUpgradesCheck.SetCarUpgrades(false, MenuCarTransformManager.currentTransform, oldUpgrade, oldColor, -1);
		
		if (requestUpdateWheel)
        {
			requestUpdateWheel = false;
			WheelComponentMenu.TriggerUpdateWheelEvent();
		}
		
		menuController.LoadMenu(MenuInterfaces.Shop, gameObject, 1f);
	}

	/// <summary>
	/// Este apasat next buton-ul
	/// </summary>
	public void NextButtonPressed()
    {
		if (Singleton<MenuController>.Instance.upgradesMenu)
        {
			Singleton<MenuController>.Instance.upgradesMenu.GetComponent<Animator>().SetTrigger("ReverseAnimation");
		}
		
        if (skinsPrefab)
        {
            skinsPrefab.GetComponent<Animator>().SetTrigger("ReverseAnimation");

            Destroy(skinsPrefab, 1f);
        }

		// Resetez camioanelul
		Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(0, false);
		
		// The LoadMenu call comes before the view is turned off, and both steps run in this same
		// call.
		menuController.LoadMenu(MenuInterfaces.LevelSelect, gameObject, 1f);
		
		correspondingView.DisableGenericInterfaceView();
	}
	
	/// <summary>
	/// Schimba camioanelul
	/// </summary>
	/// <param name="direction">Direction.</param>
	public void ChangeTruck(int direction)
    {
        // Trucks can be changed when no panel is open, or while the skins panel is showing.
        if (buyConfirmation == null || skinsPrefab)
        {
            correspondingView.DisableGenericInterfaceClicks();

            MenuCarTransformManager.currentTransform += direction;

            if (MenuCarTransformManager.currentTransform > (int)CarTransforms.speedster)
            {
                MenuCarTransformManager.currentTransform = (int)CarTransforms.stock;
            }

            if (MenuCarTransformManager.currentTransform < (int)CarTransforms.stock)
            {
                MenuCarTransformManager.currentTransform = (int)CarTransforms.speedster;
            }

            Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);

            // ReturnUpgradesPanel rebuilds the upgrade buttons for the new truck when the reverse
            // part of the transform completes, and then removes itself.
            TransformController.onCarAnimationReverseComplete += ReturnUpgradesPanel;

            Singleton<MenuController>.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);

            // Activez cover-ul
            ActivateCover();

            // EnableClick removes itself on its first call, so each truck change turns clicks back
            // on once.
            TransformController.onCarAnimationComplete += EnableClick;
        }

	}
	
	/// <summary>
	/// Activeaza butoanele genericInterface la terminarea tranzitiei
	/// </summary>
	/// <param name="currentTransform">Current transform.</param>
	private void EnableClick(int currentTransform)
    {
		TransformController.onCarAnimationComplete -= EnableClick;
		
		correspondingView.EnableGenericInterfaceClicks();
	}
	
	/// <summary>
	/// Apelata la finalul tranzitie de schimbare a camioanelor
	/// </summary>
	private void ReturnUpgradesPanel(int currentTransform, int oldTransform)
    {
		TransformController.onCarAnimationReverseComplete -= ReturnUpgradesPanel;
		
		upgradesPrefabManager.InitializePrefab(MenuCarTransformManager.currentTransform);
	}

    public void TruckButtonClicked(string name)
    {
        if (buyConfirmation == null || skinsPrefab)
        {
            int i = -1;
            // The second '_' piece of the button name gives the truck index, so a name like
            // "Truck_2" selects index 2.
            int.TryParse(name.Split('_')[1], out i);
            if (i == -1)
            {
                Debug.LogError("Redenumeste butonul de currentCar");
            }

            correspondingView.DisableGenericInterfaceClicks();
            // The index is used without a range check, and ActivateCover then shows only the
            // matching entry of coverGo.
            MenuCarTransformManager.currentTransform = i;
            Singleton<MenuController>.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);
            TransformController.onCarAnimationReverseComplete += ReturnUpgradesPanel;
            Singleton<MenuController>.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);

            // Activez cover-ul
            ActivateCover();

            TransformController.onCarAnimationComplete += EnableClick;
        }
	}

	/// <summary>
	/// Activeaza cover-ul pentru camioanelul curent
	/// </summary>
	private void ActivateCover()
    {
		for (int i = 0; i < this.coverGo.Length; i++)
        {
			if (i != MenuCarTransformManager.currentTransform)
            {
				coverGo[i].SetActive(false);
			}
			else
            {
				coverGo[i].SetActive(true);
			}
		}
	}


    #region Tutorial

    /// <summary>
    /// Turns off the view and opens the free-upgrade popup three seconds later. It also moves to
    /// the next truck through ChangeTruck, which changes trucks only when no panel is open or the
    /// skins panel is showing.
    /// </summary>
    public void ShowUpgradeTutorial()
    {
        correspondingView.DisableGenericInterfaceView();

        Invoke("LoadFreeUpdatePopup", 3f);

        // ChangeTruck turns clicks off and leaves EnableClick subscribed, so clicks come back when
        // the transform completes.
        ChangeTruck(1);
    }

    /// <summary>
    /// Turns off the view and opens the free-skin popup after three seconds, without changing the
    /// truck.
    /// </summary>
    public void ShowSkinTutorial()
    {
        correspondingView.DisableGenericInterfaceView();

        Invoke("LoadFreeSkinPopup", 3f);
    }

    private void LoadFreeSkinPopup()
    {
        LoadPopup(PopupNames.FreeSkin_Popup.ToString(), gameObject);
    }

    private void LoadFreeUpdatePopup()
    {
        LoadPopup(PopupNames.FreeUpgrade_Popup.ToString(), gameObject);
    }

    /// <summary>
    /// Clears both tutorial flags on Upgrades2View and turns the view back on.
    /// </summary>
    public void ReturnFromTutorial()
    {
        Upgrades2View.showUpgradesTutorial = false;
        Upgrades2View.showSkinsTutorial = false;
        correspondingView.EnableGenericInterfaceView();
    }

    #endregion


    //Joyhand Controll

    #region joyHandOKActions

    public IEnumerator InitBoxButtonList1()
    {
        // Builds the upgrades cursor list, with Back at index 0 and then Left, Right, Upgrade,
        // Color, Shop and Next. At most one upgrade entry goes in at index 1, depending on the
        // lock overlays, so the list has 7 or 8 entries. JoyHandOK1 uses the same states to map
        // indexes to buttons.
        if (showSkinsPrefab == false)
        {
            loc1 = transform.Find("AlignRight/RightSide").transform.GetComponentInChildren<UpgradesPrefabManager>().transform.Find("Upgrades_1_Locked").gameObject;
            loc2 = transform.Find("AlignRight/RightSide").transform.GetComponentInChildren<UpgradesPrefabManager>().transform.Find("Upgrades_2_Locked").gameObject;
        }
        // Clicks are blocked and the hand is hidden until the list has been rebuilt after the
        // wait.
        GameManager.curPanel = PanelType.UpGrade2;
        GameManager.canClick = false;

        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        // The 1.25 s wait is longer than the one-second panel and truck transitions, so the
        // lookups below run after those transitions finish.
        yield return new WaitForSeconds(1.25f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(BackButton);
        // For example, with loc1 hidden and loc2 shown, Upgrades_1 becomes index 1 and the list
        // has 8 entries. With both locks hidden, Upgrades_2 is added only while its Upgrade_3
        // child is inactive.
        if (showSkinsPrefab == false)
        {
            if (loc1.activeInHierarchy == false && loc2.activeInHierarchy == true)
            {
                Debug.Log("11");
                GameManager.boxButtonList.Add(Upgrades_1);
            }
            else if (loc1.activeInHierarchy == false && loc2.activeInHierarchy == false)
            {
                Debug.Log("22");
                if (Upgrades_2.Find("ChangingObjects_2/Upgrade_3").gameObject.activeInHierarchy == false)
                {
                    GameManager.boxButtonList.Add(Upgrades_2);
                }

            }
        }
        // Left and Right come right after the optional entry, so their indexes move by one
        // depending on whether it was added.
        GameManager.boxButtonList.Add(Btn_Left);
        GameManager.boxButtonList.Add(Btn_Right);


        GameManager.boxButtonList.Add(Btn_Upgrade);
        GameManager.boxButtonList.Add(Btn_Color);
        GameManager.boxButtonList.Add(Btn_Shop);
        GameManager.boxButtonList.Add(Btn_Next);



        // The cursor starts on index 1, which is the unlocked upgrade entry when present and
        // otherwise the Left arrow.
        GameManager.buttonIndex = 1;
        UpdateHandPosition();
        GameManager.canClick = true;

        // The arrows are shown again because InitBoxButtonList1Buy hides them while a panel is
        // open.
        Btn_Left.gameObject.SetActive(true);
        Btn_Right.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the 16-entry skins list: Back at 0, the nine skin holders at 1 to 9 in rows of three,
    /// C_Left and C_Right at 10 and 11, and Upgrade, Color, Shop and Next at 12 to 15. MoveSkin and
    /// JoyHandOK2 depend on this exact order.
    /// </summary>
    public IEnumerator InitBoxButtonList2()
    {
        GameManager.curPanel = PanelType.Skin;
        GameManager.canClick = false;

        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.25f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(BackButton);
        GameManager.boxButtonList.Add(C1);
        GameManager.boxButtonList.Add(C2);
        GameManager.boxButtonList.Add(C3);
        GameManager.boxButtonList.Add(C4);
        GameManager.boxButtonList.Add(C5);
        GameManager.boxButtonList.Add(C6);
        GameManager.boxButtonList.Add(C7);
        GameManager.boxButtonList.Add(C8);
        GameManager.boxButtonList.Add(C9);
        GameManager.boxButtonList.Add(C_Left);
        GameManager.boxButtonList.Add(C_Right);

        GameManager.boxButtonList.Add(Btn_Upgrade);
        GameManager.boxButtonList.Add(Btn_Color);
        GameManager.boxButtonList.Add(Btn_Shop);
        GameManager.boxButtonList.Add(Btn_Next);



        // The cursor starts on the first skin holder once the list is complete.
        GameManager.buttonIndex = 1;
        UpdateHandPosition();
        GameManager.canClick = true;
    }

    /// <summary>
    /// Builds the three-entry upgrade buy list (Back, Cancel, Buy) after the usual 1.25 s wait, and
    /// sends a one-time guide event.
    /// </summary>
    private IEnumerator InitBoxButtonList1Buy()
    {
        // The FirstBuyGuide flag makes event 10 fire only the first time any buy panel opens.
        if (PlayerPrefs.GetInt("FirstBuyGuide", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstBuyGuide", 1);
            PlayerPrefs.Save();
            Singleton<GameManager>.Instance.sendUmengEvent(10, string.Empty, string.Empty, string.Empty);
        }

        GameManager.curPanel = PanelType.UpGrade2Buy;
        GameManager.canClick = false;

        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.25f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(BackButton);
        GameManager.boxButtonList.Add(Btn_CancelBuy);
        GameManager.boxButtonList.Add(Btn_Buy);
        // Index 2 puts the hand on Buy first. In the store variant, JoyHandOK3 sends that slot to
        // the shop button.
        GameManager.buttonIndex = 2;
        UpdateHandPosition();
        GameManager.canClick = true;

        // The car arrows are hidden so the truck cannot be changed while the upgrade panel is
        // open.
        Btn_Left.gameObject.SetActive(false);
        Btn_Right.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the 14-entry skin buy list. The first 12 entries match InitBoxButtonList2, and Cancel
    /// and Buy replace the bottom row at 12 and 13, as JoyHandOK4 and MoveSkinBuy expect.
    /// </summary>
    private IEnumerator InitBoxButtonList2Buy()
    {
        GameManager.curPanel = PanelType.SkinBuy;
        GameManager.canClick = false;

        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.25f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(BackButton);
        GameManager.boxButtonList.Add(C1);
        GameManager.boxButtonList.Add(C2);
        GameManager.boxButtonList.Add(C3);
        GameManager.boxButtonList.Add(C4);
        GameManager.boxButtonList.Add(C5);
        GameManager.boxButtonList.Add(C6);
        GameManager.boxButtonList.Add(C7);
        GameManager.boxButtonList.Add(C8);
        GameManager.boxButtonList.Add(C9);
        GameManager.boxButtonList.Add(C_Left);
        GameManager.boxButtonList.Add(C_Right);
        GameManager.boxButtonList.Add(Btn_CancelBuy);
        GameManager.boxButtonList.Add(Btn_Buy);

        // Index 13 puts the hand on Buy first.
        GameManager.buttonIndex = 13;
        UpdateHandPosition();
        GameManager.canClick = true;


    }

    /// <summary>
    /// Shows the hand and moves it to the button at GameManager.buttonIndex, offset by (-0.15,
    /// 0.15, 0) in world units. Both branches use the same offset.
    /// </summary>
    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        Debug.Log(GameManager.boxButtonList.Count);
        // An index outside the list leaves the hand where it was instead of throwing.
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform choosedTran = GameManager.boxButtonList[GameManager.buttonIndex];

            Debug.Log("joyHand" + Singleton<GameManager>.Instance.joyHand.transform.position);
            Debug.Log("ChoosedT" + Singleton<GameManager>.Instance.joyHand.transform.position);

            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = choosedTran.position + new Vector3(-0.15f, 0.15f, 0);
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = choosedTran.position + new Vector3(-0.15f, 0.15f, 0);
            }
        }
    }
    /// <summary>
    /// Turns a cursor confirm on the upgrades panel into a click on a named object. The lock
    /// overlay states, and then the list size, choose among the same layouts that
    /// InitBoxButtonList1 builds. It needs loc1 and loc2 assigned, which InitBoxButtonList1 does.
    /// </summary>
    public void JoyHandOK1(bool isBack = false)
    {
        if (isBack)
        {
            gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
            return;
        }

        // Both locks shown means no upgrade entry was added, so index 1 is the Previous car
        // button.
        if (loc1.activeInHierarchy == true && loc2.activeInHierarchy == true)
        {
            switch (GameManager.buttonIndex)
            {
                case 0:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                    break;
                // After a car arrow, the list is rebuilt so it matches the lock state of the newly
                // shown truck.
                case 1:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 2:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 3:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
                    break;
                case 4:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
                    break;
                case 5:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                    break;
                case 6:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
                    break;
                default: break;
            }
            return;
        }
        // With loc1 hidden and loc2 shown, index 1 is the Upgrades_1 entry and every later index
        // moves up by one.
        if (loc1.activeInHierarchy == false && loc2.activeInHierarchy == true)
        {
            switch (GameManager.buttonIndex)
            {
                case 0:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                    break;
                case 1:
                    // Takes the name of the first Collider under ChangingObjects_1 and finds that
                    // object again by global name to click it.
                    string namec = GameObject.Find("ChangingObjects_1").transform.GetComponentInChildren<Collider>().transform.name;
                    Debug.Log("name:" + namec);
                    // If GameObject.Find returns null, the gameObject access throws, and the empty
                    // catch turns that into a confirm that does nothing.
                    try
                    {
                        gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find(namec).gameObject);
                    }
                    catch (Exception)
                    { }
                    break;
                case 2:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 3:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 4:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
                    break;
                case 5:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
                    break;
                case 6:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                    break;
                case 7:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
                    break;
                default: break;
            }
            return;
        }

        // In this layout, index 1 is sent to the object named UpgradeButton.
        if (loc1.activeInHierarchy == true && loc2.activeInHierarchy == false)
        {
            switch (GameManager.buttonIndex)
            {
                case 0:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                    break;
                case 1:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradeButton").gameObject);
                    break;
                case 2:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 3:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 4:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
                    break;
                case 5:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
                    break;
                case 6:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                    break;
                case 7:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
                    break;
                default: break;
            }
            return;
        }
        
        // Both locks hidden with 8 entries means Upgrades_2 was added at index 1, so the clicked
        // object is found through ChangingObjects_2.
        if (GameManager.boxButtonList.Count == 8)
        {
            switch (GameManager.buttonIndex)
            {
                case 0:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                    break;
                case 1:
                    // Same lookup as the ChangingObjects_1 case, applied to the second upgrade
                    // group.
                    string name = GameObject.Find("ChangingObjects_2").transform.GetComponentInChildren<Collider>().transform.name;
                    Debug.Log("name:" + name);
                    try
                    {
                        gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find(name).gameObject);
                    }
                    catch (Exception)
                    { }
                    break;
                case 2:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 3:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                    break;
                case 4:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
                    break;
                case 5:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
                    break;
                case 6:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                    break;
                case 7:
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
                    break;
                default: break;
            }
            return;
        }

        // This covers the remaining 7-entry list, where no upgrade entry was added.
        switch (GameManager.buttonIndex)
        {
            case 0:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                break;
            case 1:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                StartCoroutine(InitBoxButtonList1());
                break;
            case 2:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                StartCoroutine(InitBoxButtonList1());
                break;
            case 3:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
                break;
            case 4:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
                break;
            case 5:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                break;
            case 6:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
                break;
            default: break;
        }
    }
    /// <summary>
    /// Maps the 16 indexes of InitBoxButtonList2 to named objects, with SkinButton_0 to
    /// SkinButton_8 for indexes 1 to 9. The car arrows do not rebuild the list here.
    /// </summary>
    public void JoyHandOK2(bool isBack = false)
    {
        if (isBack)
        {
            gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
            return;
        }

        switch (GameManager.buttonIndex)
        {
            case 0:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                break;
            case 1:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_0").gameObject);
                break;
            case 2:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_1").gameObject);
                break;
            case 3:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_2").gameObject);
                break;
            case 4:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_3").gameObject);
                break;
            case 5:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_4").gameObject);
                break;
            case 6:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_5").gameObject);
                break;
            case 7:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_6").gameObject);
                break;
            case 8:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_7").gameObject);
                break;
            case 9:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_8").gameObject);
                break;
            // Indexes 10 and 11 use the same Previous and Next car buttons as the upgrades panel.
            case 10:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                break;
            case 11:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                break;
            case 12:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("UpgradesButton_Upgrades2").gameObject);
                break;
            case 13:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinsButton_Upgrades2").gameObject);
                break;
            case 14:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                break;
            case 15:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextButton_Upgrades2").gameObject);
                break;
            default: break;
        }
    }
    /// <summary>
    /// Maps the three entries of InitBoxButtonList1Buy. Index 1 cancels, and index 2 buys or opens
    /// the shop, depending on isBuyShop.
    /// </summary>
    public void JoyHandOK3(bool isBack = false)
    {
        if (isBack)
        {
            gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
            return;
        }

        switch (GameManager.buttonIndex)
        {
            case 0:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                break;
            case 1:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("CancelButton_BG").gameObject);
                break;
            case 2:
                // In the store variant, the slot clicks ShopButton_Upgrades2. Otherwise it clicks
                // BuyButton_BG and rebuilds the upgrades list for after the panel closes.
                if (isBuyShop)
                {
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                }
                else
                {
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BuyButton_BG").gameObject);
                    StartCoroutine(InitBoxButtonList1());
                }
                isBuyShop = false;
                break;
            default: break;
        }
    }
    /// <summary>
    /// Maps the 14 entries of InitBoxButtonList2Buy. Indexes 0 to 11 are the same as in JoyHandOK2,
    /// 12 cancels, and 13 buys or opens the shop.
    /// </summary>
    public void JoyHandOK4(bool isBack = false)
    {
        if (isBack)
        {
            gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
            return;
        }

        switch (GameManager.buttonIndex)
        {
            case 0:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BackButton_Menu").gameObject);
                break;
            case 1:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_0").gameObject);
                break;
            case 2:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_1").gameObject);
                break;
            case 3:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_2").gameObject);
                break;
            case 4:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_3").gameObject);
                break;
            case 5:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_4").gameObject);
                break;
            case 6:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_5").gameObject);
                break;
            case 7:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_6").gameObject);
                break;
            case 8:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_7").gameObject);
                break;
            case 9:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("SkinButton_8").gameObject);
                break;
            case 10:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("PreviousCarButton_Upgrades").gameObject);
                break;
            case 11:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("NextCarButton_Upgrades").gameObject);
                break;
            case 12:
                gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("CancelButton_BG").gameObject);
                break;
            // The flag is cleared after each Buy-slot confirm, so the next panel sets it again
            // from its own price.
            case 13:
                if (isBuyShop)
                {
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("ShopButton_Upgrades2").gameObject);
                }
                else
                {
                    gameObject.GetComponent<Upgrades2View>().PerformClickActions(GameObject.Find("BuyButton_BG").gameObject);
                    StartCoroutine(InitBoxButtonList2());
                }
                isBuyShop = false;
                break;
            default: break;
        }
    }
    #endregion

    #region joyHand Move
    /// <summary>
    /// Moves GameManager.buttonIndex on the upgrades panel through a fixed table, and does not move
    /// the hand itself. Indexes with no listed case stay where they are. For example, Right from 1
    /// gives 3, and Down from 1 gives 6.
    /// </summary>
    public void MoveUpgrade1(GameManager.JoyHandType handType)
    {
        switch (handType)
        {
            // Left from 1 goes to 2, from 3 back to 1, and from 5, 6 or 7 one step down.
            case GameManager.JoyHandType.JoyHand_Left:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex += 1;
                        break;
                    case 2:
                        break;
                    case 3:
                        GameManager.buttonIndex -= 2;
                        break;
                    case 4:
                        break;
                    case 5:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 6:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 7:
                        GameManager.buttonIndex -= 1;
                        break;


                }
                break;
            case GameManager.JoyHandType.JoyHand_Up:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 2:
                        GameManager.buttonIndex -= 2;
                        break;
                    case 3:
                        GameManager.buttonIndex = 1;
                        break;
                    case 4:
                        GameManager.buttonIndex -= 2;
                        break;
                    case 5:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 6:
                        GameManager.buttonIndex = 1;
                        break;
                    case 7:
                        GameManager.buttonIndex = 3;
                        break;


                }
                break;
            case GameManager.JoyHandType.JoyHand_Right:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex += 1;
                        break;
                    case 1:
                        GameManager.buttonIndex += 2;
                        break;
                    case 2:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 3:
                        break;
                    case 4:
                        GameManager.buttonIndex += 1;
                        break;
                    case 5:
                        GameManager.buttonIndex += 1;
                        break;
                    case 6:
                        GameManager.buttonIndex += 1;
                        break;
                    case 7:
                        break;
                }
                break;
            // Down is defined only for indexes 0 to 3. For example, 0 goes to 2 and 3 goes to 7.
            case GameManager.JoyHandType.JoyHand_Down:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex += 2;
                        break;
                    case 1:
                        GameManager.buttonIndex = 6;
                        break;
                    case 2:
                        GameManager.buttonIndex += 2;
                        break;
                    case 3:
                        GameManager.buttonIndex += 4;
                        break;

                }
                break;
        }
    }
    /// <summary>
    /// Moves within the Back, Cancel, Buy list. From Back, Right reaches Buy (2) and Down reaches
    /// Cancel (1). From Cancel, Right reaches Buy. From Buy, Left reaches Cancel and Up reaches
    /// Back.
    /// </summary>
    public void MoveUpgrade1Buy(GameManager.JoyHandType handType)
    {
        switch (handType)
        {
            case GameManager.JoyHandType.JoyHand_Left:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        GameManager.buttonIndex -= 1;
                        break;

                }
                break;
            case GameManager.JoyHandType.JoyHand_Up:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 2:
                        GameManager.buttonIndex -= 2;
                        break;


                }
                break;
            case GameManager.JoyHandType.JoyHand_Right:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex += 2;
                        break;
                    case 1:
                        GameManager.buttonIndex += 1;
                        break;
                    case 2:
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Down:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex += 1;
                        break;
                    case 1:
                        break;
                    case 2:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Moves over the 16-entry skins layout. The skins form a 3x3 grid at 1 to 9, C_Left (10) and
    /// C_Right (11) sit beside it, and the bottom row is 12 to 15. Up and Down move by 3 inside the
    /// grid.
    /// </summary>
    public void MoveSkin(GameManager.JoyHandType handType)
    {
        switch (handType)
        {
            // Left from the first column (1, 4, 7) goes to C_Left at 10, and Left from C_Right at
            // 11 goes to the middle row's last skin, 6.
            case GameManager.JoyHandType.JoyHand_Left:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 10;
                        break;
                    case 2:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 3:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 4:
                        GameManager.buttonIndex = 10;
                        break;
                    case 5:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 6:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 7:
                        GameManager.buttonIndex = 10;
                        break;
                    case 8:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 9:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 10:
                        break;
                    case 11:
                        GameManager.buttonIndex = 6;
                        break;
                    case 12:
                        break;
                    case 13:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 14:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 15:
                        GameManager.buttonIndex -= 1;
                        break;

                }
                break;
            // Up from the top row or either arrow goes to Back. From 12 or 13 it goes to C_Left,
            // and from 14 and 15 it goes to skins 7 and 9.
            case GameManager.JoyHandType.JoyHand_Up:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 0;
                        break;
                    case 2:
                        GameManager.buttonIndex = 0;
                        break;
                    case 3:
                        GameManager.buttonIndex = 0;
                        break;
                    case 4:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 5:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 6:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 7:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 8:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 9:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 10:
                        GameManager.buttonIndex = 0;
                        break;
                    case 11:
                        GameManager.buttonIndex = 0;
                        break;
                    case 12:
                        GameManager.buttonIndex = 10;
                        break;
                    case 13:
                        GameManager.buttonIndex = 10;
                        break;
                    case 14:
                        GameManager.buttonIndex = 7;
                        break;
                    case 15:
                        GameManager.buttonIndex = 9;
                        break;
                }
                break;
            // Right from the last column (3, 6, 9) goes to C_Right at 11, and Right from C_Left
            // goes to the middle row's first skin, 4.
            case GameManager.JoyHandType.JoyHand_Right:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex += 1;
                        break;
                    case 1:
                        GameManager.buttonIndex += 1;
                        break;
                    case 2:
                        GameManager.buttonIndex += 1;
                        break;
                    case 3:
                        GameManager.buttonIndex = 11;
                        break;
                    case 4:
                        GameManager.buttonIndex += 1;
                        break;
                    case 5:
                        GameManager.buttonIndex += 1;
                        break;
                    case 6:
                        GameManager.buttonIndex = 11;
                        break;
                    case 7:
                        GameManager.buttonIndex += 1;
                        break;
                    case 8:
                        GameManager.buttonIndex += 1;
                        break;
                    case 9:
                        GameManager.buttonIndex = 11;
                        break;
                    case 10:
                        GameManager.buttonIndex = 4;
                        break;
                    case 11:
                        break;
                    case 12:
                        GameManager.buttonIndex += 1;
                        break;
                    case 13:
                        GameManager.buttonIndex += 1;
                        break;
                    case 14:
                        GameManager.buttonIndex += 1;
                        break;
                    case 15:
                        break;
                }
                break;
            // Down from the bottom skin row goes to 14 or 15, from C_Left to 12 and from C_Right
            // to 15. The bottom row does not move further down.
            case GameManager.JoyHandType.JoyHand_Down:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex = 10;
                        break;
                    case 1:
                        GameManager.buttonIndex += 3;
                        break;
                    case 2:
                        GameManager.buttonIndex += 3;
                        break;
                    case 3:
                        GameManager.buttonIndex += 3;
                        break;
                    case 4:
                        GameManager.buttonIndex += 3;
                        break;
                    case 5:
                        GameManager.buttonIndex += 3;
                        break;
                    case 6:
                        GameManager.buttonIndex += 3;
                        break;
                    case 7:
                        GameManager.buttonIndex = 14;
                        break;
                    case 8:
                        GameManager.buttonIndex = 14;
                        break;
                    case 9:
                        GameManager.buttonIndex = 15;
                        break;
                    case 10:
                        GameManager.buttonIndex = 12;
                        break;
                    case 11:
                        GameManager.buttonIndex = 15;
                        break;
                    case 12:
                        break;
                    case 13:
                        break;
                    case 14:
                        break;
                    case 15:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Does the same as MoveSkin for the 14-entry buy list, where the bottom row has only Cancel
    /// (12) and Buy (13).
    /// </summary>
    public void MoveSkinBuy(GameManager.JoyHandType handType)
    {
        switch (handType)
        {
            case GameManager.JoyHandType.JoyHand_Left:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 10;
                        break;
                    case 2:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 3:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 4:
                        GameManager.buttonIndex = 10;
                        break;
                    case 5:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 6:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 7:
                        GameManager.buttonIndex = 10;
                        break;
                    case 8:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 9:
                        GameManager.buttonIndex -= 1;
                        break;
                    case 10:
                        break;
                    case 11:
                        GameManager.buttonIndex = 6;
                        break;
                    case 12:
                        break;
                    case 13:
                        GameManager.buttonIndex -= 1;
                        break;

                }
                break;
            case GameManager.JoyHandType.JoyHand_Up:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        break;
                    case 1:
                        GameManager.buttonIndex = 0;
                        break;
                    case 2:
                        GameManager.buttonIndex = 0;
                        break;
                    case 3:
                        GameManager.buttonIndex = 0;
                        break;
                    case 4:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 5:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 6:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 7:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 8:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 9:
                        GameManager.buttonIndex -= 3;
                        break;
                    case 10:
                        GameManager.buttonIndex = 0;
                        break;
                    case 11:
                        GameManager.buttonIndex = 0;
                        break;
                    case 12:
                        GameManager.buttonIndex = 10;
                        break;
                    case 13:
                        GameManager.buttonIndex = 9;
                        break;
                }
                break;
            case GameManager.JoyHandType.JoyHand_Right:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex += 1;
                        break;
                    case 1:
                        GameManager.buttonIndex += 1;
                        break;
                    case 2:
                        GameManager.buttonIndex += 1;
                        break;
                    case 3:
                        GameManager.buttonIndex = 11;
                        break;
                    case 4:
                        GameManager.buttonIndex += 1;
                        break;
                    case 5:
                        GameManager.buttonIndex += 1;
                        break;
                    case 6:
                        GameManager.buttonIndex = 11;
                        break;
                    case 7:
                        GameManager.buttonIndex += 1;
                        break;
                    case 8:
                        GameManager.buttonIndex += 1;
                        break;
                    case 9:
                        GameManager.buttonIndex = 11;
                        break;
                    case 10:
                        GameManager.buttonIndex = 4;
                        break;
                    case 11:
                        break;
                    case 12:
                        GameManager.buttonIndex += 1;
                        break;
                    case 13:
                        break;
                }
                break;
            // Down from skins 7 and 8 stays put, while 9 and C_Right go to Buy at 13.
            case GameManager.JoyHandType.JoyHand_Down:
                switch (GameManager.buttonIndex)
                {
                    case 0:
                        GameManager.buttonIndex = 10;
                        break;
                    case 1:
                        GameManager.buttonIndex += 3;
                        break;
                    case 2:
                        GameManager.buttonIndex += 3;
                        break;
                    case 3:
                        GameManager.buttonIndex += 3;
                        break;
                    case 4:
                        GameManager.buttonIndex += 3;
                        break;
                    case 5:
                        GameManager.buttonIndex += 3;
                        break;
                    case 6:
                        GameManager.buttonIndex += 3;
                        break;
                    case 7:
                        break;
                    case 8:
                        break;
                    case 9:
                        GameManager.buttonIndex = 13;
                        break;
                    case 10:
                        GameManager.buttonIndex = 12;
                        break;
                    case 11:
                        GameManager.buttonIndex = 13;
                        break;
                    case 12:
                        break;
                    case 13:
                        break;
                }
                break;
        }
    }
    #endregion
}
