/*
 * Drives the Upgrades screen's view layer by turning button clicks into sound effects and calls on
 * the Upgrades2Controller found on the same GameObject. Two static tutorial flags are shared
 * state: they decide which tutorials open once loading finishes, and while either is set the
 * generic view and clicks stay disabled. Each click is matched by button name against AllButtons
 * values, or by substring for upgrade and skin buttons. Start must run before any click or load
 * callback, because it fetches the controller those paths use.
 */
using UnityEngine;

public class Upgrades2View : GenericMenuInterfaceView
{	
	
	public static bool showSkinsTutorial = false;

	/// <summary>
	/// Works with showSkinsTutorial: while either is true, the two Enable overrides below skip the
	/// base behaviour.
	/// </summary>
	public static bool showUpgradesTutorial;
	
	//Script that defines the logic of the Upgrades interface
	Upgrades2Controller upgradesController;
	
	#region Overridden Methods

	public override void Start()
	{
		base.Start();
		
		// Fetched from this same GameObject; if no Upgrades2Controller is attached this stays null
		// and every later controller call throws.
		upgradesController = gameObject.GetComponent<Upgrades2Controller>();
		
	}

	public override void AllWasLoaded(string currentInterface)
	{
		// Runs the base load handling first. The two checks below are independent, so if both
		// flags are true both tutorials are asked to show, skins first.
		base.AllWasLoaded(currentInterface);

		if (showSkinsTutorial) 
		{
			upgradesController.ShowSkinTutorial();			
		}

		if (showUpgradesTutorial)
		{
			upgradesController.ShowUpgradeTutorial();
		}
	}

	public override void EnableGenericInterfaceView()
	{
		// Keeps the view inactive while a tutorial is pending so the player can't bypass it.
		if (!showSkinsTutorial && !showUpgradesTutorial) 
		{
			base.EnableGenericInterfaceView ();
		}
	}
	
	
	public override void EnableGenericInterfaceClicks()
	{
		if (!showSkinsTutorial && !showUpgradesTutorial) 
		{
			base.EnableGenericInterfaceClicks();
		}
	}
	#endregion
	
	#region PerformClickActions

	public override void PerformClickActions(GameObject button)
	{
		// The base handler runs before these checks. The checks form no else chain, so a name that
		// matched several would fire several actions.
		base.PerformClickActions( button);
		
		if(button.name == AllButtons.BackButton_Menu.ToString()){

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);
			upgradesController.BackButtonPressed();
		}
		
		if(button.name == AllButtons.NextButton_Upgrades2.ToString()){

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
			upgradesController.NextButtonPressed();
		}

		if(button.name == AllButtons.ShopButton_Upgrades2.ToString()){

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
			upgradesController.ShopButtonPressed();
		}

		if(button.name == AllButtons.SkinsButton_Upgrades2.ToString()){
		
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
			upgradesController.ShowSkins();
		}

		if(button.name == AllButtons.StoreButton_Upgrades2.ToString())
		{
			Debug.Log("store");
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
			upgradesController.ShopButtonPressed();
		}

		if(button.name == AllButtons.UpgradesButton_Upgrades2.ToString())
		{
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Small, false);
			upgradesController.ShowUpgrades();
		}

		if(button.name.Contains("UpgradeButton")){
				
			// The grandparent's name is passed along, so an upgrade button must sit two levels
			// below a named object; otherwise the parent access throws.
			upgradesController.UpgradeTruck(button.name, button.transform.parent.parent.name);
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.U2_ButtonPlus_Click, false);
		}

		if(button.name == AllButtons.NextCarButton_Upgrades.ToString()){
				
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Arrow, false);
			// The argument is a step through the trucks: 1 moves forward, -1 back.
			upgradesController.ChangeTruck(1);
		}
		if(button.name == AllButtons.PreviousCarButton_Upgrades.ToString()){
				
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Arrow, false);
			upgradesController.ChangeTruck(-1);
		}

		if(button.name == AllButtons.CancelButton_BG.ToString()){

			upgradesController.CancelUpgrade();
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.U2_ButtonSmallCancel_Click, false);
		}

		if(button.name == AllButtons.BuyButton_BG.ToString()){
			
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.U2_ButtonSmallBuy_Click, false);
			upgradesController.BuyUpgrade();
		}

		if(button.name.Contains("SkinButton")){

			// Clicks are disabled before the skin is set. The Enable override stays blocked while
			// a tutorial flag is set.
			DisableGenericInterfaceClicks();

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Skins_SelectSkin, false);

			int skinNumber;

			// Reads the text after the first underscore, so "SkinButton_3" gives 3. If that text
			// is not a number, TryParse leaves 0. If the name has no underscore, indexing [1]
			// throws.
			int.TryParse(button.name.Split('_')[1], out skinNumber);
			
			upgradesController.SetSkin(skinNumber);
		}

		if(button.name == AllButtons.Normal_0_Trans_Button.ToString()){

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
			// The full button name goes to the controller, which tells the four truck buttons
			// apart.
			upgradesController.TruckButtonClicked(button.name);
		}

		if(button.name == AllButtons.Helicopter_3_Trans_Button.ToString()){
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
			upgradesController.TruckButtonClicked(button.name);
		}

		if(button.name == AllButtons.Drill_2_Trans_Button.ToString()){

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
			upgradesController.TruckButtonClicked(button.name);
		}

		if(button.name == AllButtons.Gun_1_Trans_Button.ToString()){

			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Square, false);
			upgradesController.TruckButtonClicked(button.name);
		}
	}

	#endregion
}
