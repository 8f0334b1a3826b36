/*
 * Runs the in-game HUD. Once the level controller supplies a player controller and a time manager,
 * it caches the health, coin, time and XP text meshes and refreshes the clock, coins and XP every
 * frame. Car events for collectables and life changes feed the local counters, the health bar and
 * a short damage flash; the enable and disable overrides add and remove those subscriptions. It
 * also builds a joystick hand pointer that the up arrow cycles over three transform buttons. The
 * down arrow hands the selected index to PlayerInputView, which performs the click. Escape or the
 * menu button pauses the level and opens the in-game menu popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

public class InGameInterfaceView : GenericInterfaceView
{
	/// <summary>
	/// Set in Start, so it refers to the most recently started HUD;
	/// PlayerInputView.JoyHandHandlerOK reads Button1 to Button3 through it.
	/// </summary>
	public static InGameInterfaceView Instance;
	TextMesh lifeText;
	TextMesh coinsText;
	TextMesh timeText;
	TextMesh XPText;
	ICar playerController;
	TimeManager timeManager;
	/// <summary>
	/// Becomes true only at the end of InitializeInGameInterfaceView; until then Update skips the
	/// HUD refresh, since the text meshes and time manager are still null.
	/// </summary>
	bool loadingComplete;
	PlayerInputView playerInputView;
	InGameInterfaceController  inGameInterfaceController;
	GameObject healthBar;
	/// <summary>
	/// Saved coin total read once during initialization; the coin text shows this plus
	/// LevelController.coinsLocal.
	/// </summary>
	float totalCoins;
	
	public Transform Button1;
	public Transform Button2;
	public Transform Button3;
	
	/// <summary>
	/// A second list of the same three buttons, kept beside GameManager.boxButtonList;
	/// UpdateHandPosition places the hand from the GameManager list and the selection marker from
	/// this one.
	/// </summary>
	public static List<Transform> boxButtonList = new List<Transform>();//moving item list
   
	/// <summary>
	/// Stops a second RemoveDamageIndicator coroutine from starting while one is already running.
	/// </summary>
	bool damageIsActive = false;
	/// <summary>
	/// Seconds the damage indicator has left to stay visible; each hit resets it to 0.5.
	/// </summary>
	float timeTodestroy = 0;
	
	public override void Start ()
	{
		base.Start ();
		Instance = this;
		GameManager.curPanel = PanelType.InGame;
		LevelController.outOfTime = false;
		Debug.Log (GameManager.curPanel);
		// The coroutine may wait several frames, so the button lookups and InitGameJoyHand below
		// run before initialization finishes; InitBoxButtonList waits one second before it uses
		// the buttons.
		StartCoroutine (InitializeInGameInterfaceView ());
		
		Button1 = transform.Find ("TransformButtons/GunButton");
		Button2 = transform.Find ("TransformButtons/DrillButton");
		Button3 = transform.Find ("TransformButtons/HelicopterButton");
		
		InitGameJoyHand ();
		
	}
	
	void ShowMoveTutorial ()
	{
		// The PlayerPrefs flag is saved straight away, so the move tutorial appears only on the
		// first run; clearing canParse makes the Escape handler in Update return early.
		if (PlayerPrefs.GetInt ("FirstMoveGuide", 0) == 0) 
		{
			PlayerPrefs.SetInt ("FirstMoveGuide", 1);
			PlayerPrefs.Save ();
			GameManager.canParse = false;
			StartCoroutine (Singleton<LevelController>.Instance.SlowDownForTutorial ("Tutorial_Move"));
			
		}
	}
	
	IEnumerator InitializeInGameInterfaceView ()
	{
		playerController = Singleton<LevelController>.Instance.GetPlayerController ();
		// Polls once per frame until the level controller returns a controller; everything below
		// depends on it.
		while (playerController == null) {
			playerController = Singleton<LevelController>.Instance.GetPlayerController ();
			yield return null;
		}
		
		timeManager = Singleton<LevelController>.Instance.GetTimeManager ();
		while (timeManager == null) {
			timeManager = Singleton<LevelController>.Instance.GetTimeManager ();
			yield return null;
		}
		inGameInterfaceController = gameObject.GetComponent<InGameInterfaceController> ();
		totalCoins = Singleton<GameManager>.Instance.GetGameStatus ().GetTotalCoins ();
		// The per-level counters are reset before the texts show them, so a new level starts at 0
		// coins and 0 XP.
		LevelController.xpLocal = 0;
		LevelController.coinsLocal = 0;
		lifeText = GameObject.Find ("HealthText").GetComponent<TextMesh> ();
		coinsText = GameObject.Find ("CoinsText").GetComponent<TextMesh> ();
		timeText = GameObject.Find ("TimeText").GetComponent<TextMesh> ();
		XPText = GameObject.Find ("XPText").GetComponent<TextMesh> ();
		healthBar = GameObject.Find ("Health_Bar");
		coinsText.text = LevelController.coinsLocal.ToString ();
		XPText.text = LevelController.xpLocal.ToString ();
		
		playerController.InitializePositionForColectables ();
		playerInputView = GameObject.Find ("Truck").GetComponent<PlayerInputView> ();
		playerInputView.InitializeButtonTransform ();
		loadingComplete = true;
		
		//level name
		GameObject.Find ("LevelNameText").GetComponent<TextMesh> ().text = "Pack" + (Singleton<GameManager>.Instance.GetGameStatus ().GetCurretnLevelProperties ().currentPack + 1) + "_World" + (Singleton<GameManager>.Instance.GetGameStatus ().GetCurretnLevelProperties ().currentWorld + 1) + "_Level" + (Singleton<GameManager>.Instance.GetGameStatus ().GetCurretnLevelProperties ().currentLevel + 1);
	}
	
	/// <summary>
	/// Handler for LevelController.onCarScriptChanged. It moves the collectable subscription from
	/// the old controller to the new one, so pickups keep counting once and only once.
	/// </summary>
	void CarScriptChanged (GenericCar currentCar)
	{
		playerController.onObjectColected -= UpdateColectables;
		playerController = Singleton<LevelController>.Instance.GetPlayerController ();
		playerController.onObjectColected += UpdateColectables;
		playerController.InitializePositionForColectables ();
	}
	
	/// <summary>
	/// Gold adds one coin, Artefact adds 100 XP and plays a sound, and TimeBonus passes -10 to
	/// UpdateTime. Any other collectable changes nothing.
	/// </summary>
	void UpdateColectables (Colectables colectedObject)
	{
		if (colectedObject == Colectables.Gold) {
			LevelController.coinsLocal++;
		}
		if (colectedObject == Colectables.Artefact) {
			LevelController.xpLocal += 100;
			Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.Collect_Experience, false);
		}
		if (colectedObject == Colectables.TimeBonus) {
			Debug.Log ("de modificat timpul");
			timeManager.UpdateTime (-10f);     
			
		}
		
	}
	
	public override void Update ()
	{
		
		base.Update ();
		if (loadingComplete) {
			// At zero or below the clock shows 00:00 and OutOfTime is called on every frame it
			// stays there; at 5 or less the text is red.
			if (timeManager.GetFloatTime () <= 0) {
				timeText.text = "00:00";
				Singleton<LevelController>.Instance.OutOfTime ();
			} else if (timeManager.GetFloatTime () <= 5) {
				timeText.color = Color.red;
				timeText.text = timeManager.GetFormatedTime (-1);
			} else {
				timeText.text = timeManager.GetFormatedTime (-1);
			}
			// For example, 250 saved coins and 3 picked up shows 253.
			coinsText.text = (totalCoins + LevelController.coinsLocal).ToString ();
			XPText.text = LevelController.xpLocal.ToString ();
		
		}
		
		
		// Everything below is input handling and runs only on the in-game panel while clicks are
		// allowed.
		if (GameManager.curPanel != PanelType.InGame) {
			return;
		}
		
		if (GameManager.canClick == false) {
			return;    
		}
		
		//esc key for menu
		if (Input.GetKeyDown (KeyCode.Escape) && !GameObject.Find ("TimeCounter(Clone)")) {
			if (!GameManager.canParse) {
				return;    
			}
			Debug.Log ("Load popup");    
			Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.HUD_ButtonPause, false);
			Singleton<LevelController>.Instance.PauseGame ();
			correspondingController.LoadPopup (PopupNames.InGameMenu_Popup.ToString (), gameObject);
		}
		
		
		//update joy hand position
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			
			// Advances the index and wraps it: with three buttons it goes 0, 1, 2, 0, and an empty
			// list keeps it at 0.
			if (GameManager.boxButtonList.Count > 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count - 1) {
				GameManager.buttonIndex++;
				
			} else {
				
				GameManager.buttonIndex = 0;
			}
			
			UpdateHandPosition ();
		}
		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			
			// The down arrow confirms the current selection through PlayerInputView.
			playerInputView.JoyHandHandlerOK ();
		}
		
		
	}
	
	public override void EnableGenericInterfaceView ()
	{ 
		DebugMessages.Write ("EnableGenericInterfaceView" + gameObject.name);
		// The guard keeps the handlers from being added twice. The health bar's x scale is
		// life/100, so 75 life gives 0.75.
		if (!viewIsEnabled) {
			GenericCar.onLifeChanged += UpdateLife;
			playerController.onObjectColected += UpdateColectables;
			LevelController.onCarScriptChanged += CarScriptChanged;
			lifeText.text = Mathf.Round (LevelController.carLife).ToString ();
			
			healthBar.transform.localScale = new Vector3 (LevelController.carLife / 100, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
		}
		
		base.EnableGenericInterfaceView ();
		
	}
	
	public override void DisableGenericInterfaceView ()
	{
		DebugMessages.Write ("EnableGenericInterfaceView" + gameObject.name);
		// Runs without the guard; removing a handler that is not attached leaves a C# event
		// unchanged.
		GenericCar.onLifeChanged -= UpdateLife;
		playerController.onObjectColected -= UpdateColectables;
		LevelController.onCarScriptChanged -= CarScriptChanged;
		base.DisableGenericInterfaceView ();
	}
	
	
	
	public override void PerformClickActions (GameObject button)
	{
		
		base.PerformClickActions (button);
		if (button.name == AllButtons.MenuButton_InGameInterface.ToString () && !GameObject.Find ("TimeCounter(Clone)")) {
			Debug.Log ("Load popup");   
			Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.HUD_ButtonPause, false);
			Singleton<LevelController>.Instance.PauseGame ();
			correspondingController.LoadPopup (PopupNames.InGameMenu_Popup.ToString (), gameObject);
		}
	}
	
	void UpdateLife (float currentLife, bool up)
	{
		// Every hit restarts the 0.5 second timer, but only the first one starts the coroutine, so
		// steady damage keeps the indicator on until half a second after the last hit.
		if (!up) {
			timeTodestroy = 0.5f;
			if (!damageIsActive) {
				inGameInterfaceController.damageIndicator.SetActive (true);
				damageIsActive = true;
				StartCoroutine (RemoveDamageIndicator ());
			}
		}
		// Life at or below zero shows as 0 with a zero-width bar instead of a negative scale.
		if (currentLife > 0) {
			lifeText.text = Mathf.Round (currentLife).ToString ();
			healthBar.transform.localScale = new Vector3 (currentLife / 100, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
		} else {
			lifeText.text = "0";
			healthBar.transform.localScale = new Vector3 (0, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
			
		}
	}
	
	IEnumerator RemoveDamageIndicator ()
	{
		
		// Counts down by real frame time, so the indicator hides at most one frame after the timer
		// runs out.
		while (timeTodestroy > 0) {
			timeTodestroy -= Time.deltaTime;
			yield return null;
		}
		damageIsActive = false;
		inGameInterfaceController.damageIndicator.SetActive (false);
	}
	
	//move item between button
	
	public IEnumerator InitBoxButtonList ()
	{
		
		// Hides the hand and the selection marker for one second. It then fills both lists with
		// Gun, Drill and Helicopter in that order and selects index 0. Finally it shows the
		// pointer and the first-run move tutorial.
		GameManager.curPanel = PanelType.InGame;
		Singleton<GameManager>.Instance.joyHand.gameObject.SetActive (false);
		inGameInterfaceController.SelectItem.gameObject.SetActive (false);
		yield return new WaitForSeconds (1);
		
		GameManager.boxButtonList.Clear ();
		
		
		GameManager.boxButtonList.Add (Button1);
		GameManager.boxButtonList.Add (Button2);	
		GameManager.boxButtonList.Add (Button3);
		boxButtonList.Clear ();
		boxButtonList.Add (Button1);
		boxButtonList.Add (Button2);
		boxButtonList.Add (Button3);
		
		GameManager.buttonIndex = 0;
		
		Debug.Log ("count" + GameManager.boxButtonList.Count);
		
		UpdateHandPosition ();
		ShowMoveTutorial ();
	}    
	
	
	
	public void UpdateHandPosition ()
	{
		Singleton<GameManager>.Instance.joyHand.gameObject.SetActive (true);
		inGameInterfaceController.SelectItem.gameObject.SetActive (true);
		// Each list is bounds-checked on its own, so an index out of range leaves that object
		// where it is.
		if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count) {
			Transform button = GameManager.boxButtonList [GameManager.buttonIndex];
			
			if (GameManager.buttonIndex == 1) {
				Singleton<GameManager>.Instance.joyHand.transform.position = button.position + new Vector3 (0f, 0.0f, 0f);          
			} else {
				Singleton<GameManager>.Instance.joyHand.transform.position = button.position + new Vector3 (0f, 0f, 0);          
			}
			
		}
		if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < boxButtonList.Count) {
			Transform selectedButton = boxButtonList [GameManager.buttonIndex];
			// Index 0 snaps the marker into place; the other indices tween it there over 0.1
			// seconds.
			if (GameManager.buttonIndex == 0) {
				inGameInterfaceController.SelectItem.position = selectedButton.position + new Vector3 (0.03f, -0.01f, 0);
			} else {
				iTween.MoveTo (inGameInterfaceController.SelectItem.gameObject, selectedButton.position + new Vector3 (0.03f, -0.01f, 0), 0.1f);
			}
			
		}
		
		
	}
	
	
	
	//init joy shand
	
	public void InitGameJoyHand ()
	{
		// Any previous hand is destroyed before a new one is made from the prefab; the new hand is
		// parented to this HUD and put on layer 10.
		Destroy (Singleton<GameManager>.Instance.joyHand);
		
		Singleton<GameManager>.Instance.joyHand = Instantiate (Singleton<GameManager>.Instance.joyHandPre)as GameObject;
		Singleton<GameManager>.Instance.joyHand.transform.parent = transform;
		Singleton<GameManager>.Instance.joyHand.layer = 10;
		
		StartCoroutine (InitBoxButtonList ());    
			
	}
		
}
