/*
 * Turns HUD button events and keyboard or joystick keys into pressed, released and clicked calls
 * on an IPlayerInput controller, and keeps the three transform buttons' names, icons and highlight
 * up to date. InitiatePlayerInput stores the controller and starts a coroutine that waits for the
 * input manager and the asset loader. That coroutine then subscribes to the loader's
 * interface-loaded event and to TransformController's animation events. When the interface loads,
 * press and release handling goes live. Transform clicks are accepted only after a car transform
 * animation completes and are switched off again by the next transform click, so one request goes
 * out per animation. After the reverse animation, ChangeButton relabels the buttons and picks
 * their sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

public class PlayerInputView : MonoBehaviour {
	//dynamic modifiable variables
	private IInput inputManager;

    private IPlayerInput playerInputController;
    private ILoader assetsLoader;
    private SliderPlayerController accelerationSlider;

	private bool playerInputViewIsActive;

    /// <summary>
    /// These inspector defaults are replaced by the arrays from InGameInterfaceController in
    /// InitializeButtonTransform.
    /// </summary>
    public GameObject[]buttons=new GameObject[3];
    public GameObject[]buttonIcons=new GameObject[3];
    public GameObject[]lightIcons=new GameObject[3];
	/// <summary>
	/// ChangeButton writes these names back to buttons 0 to 2 and loops over this array, so buttons
	/// needs at least three entries.
	/// </summary>
	string[] initialNames= new string[]{"GunButton","DrillButton","HelicopterButton"};
	public Sprite[] buttonSprites;
	public Sprite[] lightSprites;
	
	/// <summary>
	/// Last transform button clicked; ChangeButton does nothing while it is null.
	/// </summary>
	GameObject currentTransformButton;
	
	/// <summary>
	/// Static and shared by all instances; this class only writes it, in ActivateButtonSignal.
	/// </summary>
	public static Color32 iconColor;
	public static Color32 iconColorDefault;
	TransformController transformController;
	InGameInterfaceController  inGameInterfaceController;
	bool showFireTutorial = false;
	bool showChopperTutorial = false;
	/// <summary>
	/// Static; this class only reads it, to skip a number-key transform to the mode it already
	/// holds.
	/// </summary>
	public static int currentTransformTaste = 1;
	/// <summary>
	/// Keeps PerformButtonClickActions from being added to onButtonDown more than once.
	/// </summary>
	bool clickActionsActive = false;
	
	
	public void InitiatePlayerInput (IPlayerInput inputController) {
        playerInputController = inputController;
        StartCoroutine(InitializedScripts());

	}
	/// <summary>
	/// The first lookups happen before the loops, so values that are already ready cost no frame
	/// wait. The events are subscribed only after both services exist.
	/// </summary>
	IEnumerator InitializedScripts () {
		inputManager = Singleton<GameManager>.Instance.GetInputManager();
		assetsLoader = Singleton<GameManager>.Instance.GetAssetLoader ();
        // Fixed default icon colour, set once here.
        iconColorDefault=new Color32(0,250,232,255);
		while (inputManager == null) {
			inputManager = Singleton<GameManager>.Instance.GetInputManager();			
			yield return null;
		}
		while (assetsLoader == null) {
			assetsLoader = Singleton<GameManager>.Instance.GetAssetLoader ();			
			yield return null;
		}

		showFireTutorial = Singleton<GameManager>.Instance.GetGameStatus ().savedProperties.showFireTutorial;
		showChopperTutorial = Singleton<GameManager>.Instance.GetGameStatus ().savedProperties.showChopperTutorial;
		// new camera class
		inputManager.SetCamera (CameraManagerGlobal.guiCamera);
		transformController = Singleton<LevelController>.Instance.GetTransformController();
		assetsLoader.onInterfaceWasLoaded += AllWasLoaded;
		TransformController.onCarAnimationComplete += CarAnimation;
		TransformController.onCarAnimationReverseComplete += ChangeButton;
		
	}
	

	
	void AllWasLoaded (string currentInterface){
		// One-shot handler: it removes itself before enabling the interface, so a later interface
		// load does not enable it again.
		assetsLoader.onInterfaceWasLoaded -= AllWasLoaded;
		EnableInterface ();
	}
	
	public void InitializeButtonTransform () {
        // set buttons
        inGameInterfaceController = GameObject.Find("InGameInterface(Clone)").GetComponent<InGameInterfaceController>();
       buttons = GameObject.Find("InGameInterface(Clone)").GetComponent<InGameInterfaceController>().buttons;
	   buttonIcons = GameObject.Find("InGameInterface(Clone)").GetComponent<InGameInterfaceController>().buttonIcons;
	   buttonSprites = GameObject.Find("InGameInterface(Clone)").GetComponent<InGameInterfaceController>().buttonSprites;
	   lightIcons = GameObject.Find("InGameInterface(Clone)").GetComponent<InGameInterfaceController>().lightIcons;
	   lightSprites = GameObject.Find("InGameInterface(Clone)").GetComponent<InGameInterfaceController>().lightSprites;
        
	}
	
	
	
	void EnableInterface () {
		// The flag stops a repeat call from adding each handler twice.
		if (!playerInputViewIsActive) {
            playerInputViewIsActive = true;
            inputManager.onButtonPressed += PerformButtonPressedActions;
            inputManager.onButtonUp += PerformButtonUpActions;
            GenericCar.onNextTransform += ActivateButtonSignal;
		}
	}
	
	void DisableInterface ()
	{
		// Also drops both TransformController animation handlers and the click handler; OnDisable
		// calls this.
		if (playerInputViewIsActive) {
			playerInputViewIsActive = false;
			inputManager.onButtonPressed -= PerformButtonPressedActions;
			inputManager.onButtonUp -= PerformButtonUpActions;
			TransformController.onCarAnimationComplete -= CarAnimation;
			TransformController.onCarAnimationReverseComplete -= ChangeButton;
			GenericCar.onNextTransform -= ActivateButtonSignal;
		}
		RemoveClickActions ();
	}
	
	void ActivateButtonSignal (TransformMode transformMode)
	{
		// The button whose name contains the mode name gets that mode's icon colour and an enabled
		// ScaleTransformButton; every other button goes back to its default scale. For example,
		// Drill matches DrillButton, and Truck matches a button that ChangeButton renamed
		// TruckButton.
		for (int i=0; i<buttons.Length; i++) {
			if (buttons [i].name.Contains (transformMode.ToString ())) {
				if (transformMode.ToString () == "Gun")
				{
						iconColor = new Color32(255,16,0,255);		
				}
				if (transformMode.ToString () == "Drill")
				{
						iconColor = new Color32(255,150,0,255);		
				}
				if (transformMode.ToString () == "Helicopter")
					{
						iconColor = new Color32(0,60,255,255);		
					}
				if (transformMode.ToString () == "Truck")
					{
						iconColor = new Color32(73,255,0,255);		
					}
				
				buttons[i].GetComponent<ScaleTransformButton> ().enabled=true;
				
				
				
			}
			else
			{
				
				buttons[i].GetComponent<ScaleTransformButton> ().SetDefaultScale();
			}
			
		}
		
	}
	
	void CarAnimation (int currentTransform)
	{
		// Restores normal time and turns off slow motion before transform clicks are accepted
		// again.
		Time.timeScale = 1;
		GameManager.useSlowMotion = false;
		AddClickActions ();
	}
	
	void AddClickActions ()
	{
		if (!clickActionsActive) {
			DebugMessages.Write ("ADD perform click actions");
			clickActionsActive = true;
			inputManager.onButtonDown += PerformButtonClickActions;
		}
	}
	void RemoveClickActions ()
	{
		if (clickActionsActive) {
			DebugMessages.Write ("REMOVE perform click actions");
			clickActionsActive = false;
			inputManager.onButtonDown -= PerformButtonClickActions;
		}
	}
	
	void ChangeButton (int currentTransform, int oldTransform)
	{
		// Runs when the reverse animation completes, and only after a transform button has been
		// clicked.
		if (currentTransformButton != null) {
			currentTransformButton.GetComponent<ScaleTransformButton> ().SetDefaultScale ();
			// Clicking the truck button leaves noTruck false, so the name reset below gives it
			// back its initial name. Clicking any other button makes that button TruckButton, and
			// the others get their initial names back.
			bool noTruck=true;
			if(currentTransformButton.name.Contains(CarTransforms.Truck.ToString()))
			{
				noTruck=false;
				
			}
			//set names for all buttons
			for (int j=0; j<initialNames.Length; j++) {
				buttons [j].name = initialNames [j];
			}
			if (noTruck)
			{		
			string tmpName = "Truck";
			currentTransformButton.name = tmpName + "Button";
			}
			
			// Each button takes the icon and light sprite whose name appears inside the button
			// name; if several match, the last one wins.
			for (int i=0; i<buttons.Length; i++) {
				for (int j=0; j<buttonSprites.Length;j++)
				{
					if(buttons[i].name.Contains(buttonSprites[j].name))
					{
						buttonIcons[i].GetComponent<SpriteRenderer>().sprite = buttonSprites[j];
						lightIcons[i].GetComponent<SpriteRenderer>().sprite = lightSprites[j];
						buttons[i].GetComponent<ScaleTransformButton>().SetDefaultScale();
					}
				}
				
			}
			
			
			// The numbers follow the checks below: 3 shows the chopper icon, hides both arrows and
			// plays the chopper tutorial once by clearing the saved flag. 1 shows the fire icon
			// and the first-gun tutorial, once per PlayerPrefs flag. 2 and 0 clear the fire icon
			// and show the arrows.
			if (currentTransform == 3) {
				
				inGameInterfaceController.fireButtonIcon.sprite=inGameInterfaceController.chopperIcon;
				inGameInterfaceController.leftArrow.SetActive(false);
				inGameInterfaceController.rightArrow.SetActive(false);
				if (showChopperTutorial) {
					Debug.Log ("ShowTutorial");
					Singleton<LevelController>.Instance.ChopperTutorial ();
					showChopperTutorial = false;
					Singleton<GameManager>.Instance.GetGameStatus ().savedProperties.showChopperTutorial = showChopperTutorial;
				}
			}
			if (currentTransform == 1) {
				if (PlayerPrefs.GetInt ("FirstGun", 0) == 0) {
					PlayerPrefs.SetInt ("FirstGun", 1);
					PlayerPrefs.Save ();
					GameManager.canParse = false;
					StartCoroutine (Singleton<LevelController>.Instance.SlowDownForTutorial ("Tutorial_Fire"));
				}
			
				inGameInterfaceController.fireButtonIcon.sprite=inGameInterfaceController.fireIcon;
				inGameInterfaceController.leftArrow.SetActive(true);
				inGameInterfaceController.rightArrow.SetActive(true);
			}
			if (currentTransform == 2) {
				
				inGameInterfaceController.fireButtonIcon.sprite=null;
				inGameInterfaceController.leftArrow.SetActive(true);
				inGameInterfaceController.rightArrow.SetActive(true);
			}
			if (currentTransform == 0) {
				inGameInterfaceController.fireButtonIcon.sprite=null;
				inGameInterfaceController.leftArrow.SetActive(true);
				inGameInterfaceController.rightArrow.SetActive(true);
			}
			// Re-reading the saved value undoes the local clear made when the gun button was
			// clicked, since this class never writes the saved fire flag.
			showFireTutorial = Singleton<GameManager>.Instance.GetGameStatus ().savedProperties.showFireTutorial;
		}
	}
	
	
	void OnDisable () {
		
        DisableInterface();
	}

	void OnDestroy () {
		// Removes the animation and loader handlers again, covering a view destroyed before its
		// interface ever loaded.
		TransformController.onCarAnimationComplete -= CarAnimation;
		TransformController.onCarAnimationReverseComplete -= ChangeButton;
		if (assetsLoader != null) {
			assetsLoader.onInterfaceWasLoaded -= AllWasLoaded;
		}
	}
	
	
	
	void PerformButtonClickActions (GameObject button)
	{
		DebugMessages.Write ("PerformButtonClickActions" + button.name);
		
		// Every transform branch is skipped while a TimeCounter(Clone) object exists. Each
		// accepted click plays the transform sound, remembers the button for ChangeButton and
		// sends one transform key. It then removes click handling until the next animation
		// completes.
		if (button.name == TransformButtons.TruckButton.ToString ()
			&& !GameObject.Find ("TimeCounter(Clone)")) {
			Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.HUD_ButtonTransform, false);	
			currentTransformButton = button;
			playerInputController.TriggerScreenControllClickedEvent(Keys.transformTruck);
			RemoveClickActions();
		}
		if (button.name == TransformButtons.GunButton.ToString ()) {
			if (!GameObject.Find ("TimeCounter(Clone)")) {
				if (showFireTutorial) {
					Singleton<LevelController>.Instance.ShowFireArrow ();
					showFireTutorial = false;
				}
				Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.HUD_ButtonTransform, false);	
				currentTransformButton = button;
				playerInputController.TriggerScreenControllClickedEvent(Keys.transformGun);
				RemoveClickActions();
			}
		} else {
			// Any click that is not the gun button, the truck included, removes the fire tutorial
			// arrow.
			Singleton<LevelController>.Instance.tutorialManager.DestroyFireArrow ();
		}
	
		if (button.name == TransformButtons.DrillButton.ToString ()
			&& !GameObject.Find ("TimeCounter(Clone)")) {
			Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.HUD_ButtonTransform, false);	
			currentTransformButton = button;
			playerInputController.TriggerScreenControllClickedEvent(Keys.transformDrill);
			RemoveClickActions();
		}
		
		if (button.name == TransformButtons.HelicopterButton.ToString ()
			&& !GameObject.Find ("TimeCounter(Clone)")) {
			Singleton<GameManager>.Instance.GetSoundManager ().AddFxSound (SoundNames.HUD_ButtonTransform, false);	
			currentTransformButton = button;
			playerInputController.TriggerScreenControllClickedEvent(Keys.Helicopter);
			RemoveClickActions();
		}
	}
	
	
	public void PerformButtonPressedActions (UnityEngine.Object button)
	{
		DebugMessages.Write(" pressed action "+button.name);
        
		// Button names map to keys: acceleration to up, brake to down, back to left, front to
		// right, fire to fire. PerformButtonUpActions sends the matching release for each.
		if (button.name == AllButtons.AccelerationButton_InGameInterface.ToString ()) {
			playerInputController.TriggerScreenControllPressedEvent (Keys.up);
		}
		if (button.name == AllButtons.BrakeButton_InGameInterface.ToString ()) {
			playerInputController.TriggerScreenControllPressedEvent (Keys.down);	
		}
		if (button.name == AllButtons.BackButton_InGameInterface.ToString ()) {
            playerInputController.TriggerScreenControllPressedEvent(Keys.left);
		}
		if (button.name == AllButtons.FrontButton_InGameInterface.ToString ()) {
            playerInputController.TriggerScreenControllPressedEvent(Keys.right);
		}
        if (button.name == AllButtons.FireButton_InGameInterface.ToString()) {
			playerInputController.TriggerScreenControllPressedEvent(Keys.fire);
		}
		
	}
	
	public void PerformButtonUpActions (UnityEngine.Object button)
	{
		if (button.name == AllButtons.AccelerationButton_InGameInterface.ToString ()) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.up);
		}
		if (button.name == AllButtons.BrakeButton_InGameInterface.ToString ()) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.down);
		}
		if (button.name == AllButtons.BackButton_InGameInterface.ToString ()) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.left);
		}
		if (button.name == AllButtons.FrontButton_InGameInterface.ToString ()) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.right);
		}
        if (button.name == AllButtons.FireButton_InGameInterface.ToString())
        {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.fire);
        }
	}
	
	private void Update () {
		
		// Keys are read only while the in-game panel is active.
		if (GameManager.curPanel != PanelType.InGame) {
			return;
		}
		
		// A raw key code, checked together with Return and joystick button 0 as the fire key.
		KeyCode KeyReturn = (KeyCode)10;
		
		//shoot
		if (Input.GetKey (KeyCode.JoystickButton0) || Input.GetKey (KeyReturn) || Input.GetKey (KeyCode.Return)) {
            playerInputController.TriggerScreenControllPressedEvent(Keys.fire);
		}
		//brake
		if (Input.GetKey (KeyCode.LeftArrow)) {
            playerInputController.TriggerScreenControllPressedEvent(Keys.down);
		}
		//accelerete
		if (Input.GetKey (KeyCode.RightArrow)) {
            playerInputController.TriggerScreenControllPressedEvent(Keys.up);
		}
		
		if (Input.GetKey (KeyCode.Space)) {
            playerInputController.TriggerScreenControllPressedEvent(Keys.fire);
		}
		//transform
		if (Input.GetKeyDown (KeyCode.Alpha1)
			&& currentTransformTaste != 1) {
            playerInputController.TriggerScreenControllClickedEvent(Keys.transformTruck);
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha2)
			&& currentTransformTaste != 2) {
            playerInputController.TriggerScreenControllClickedEvent(Keys.transformGun);
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha3)
			&& currentTransformTaste != 3) {
            playerInputController.TriggerScreenControllClickedEvent(Keys.transformDrill);
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha4)
			&& currentTransformTaste != 4) {
            playerInputController.TriggerScreenControllClickedEvent(Keys.Helicopter);
		}
		
		if (Input.GetKeyUp (KeyCode.JoystickButton0) || Input.GetKeyUp (KeyReturn) || Input.GetKeyUp (KeyCode.Return)) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.fire);
		}
		//break
		if (Input.GetKeyUp (KeyCode.LeftArrow)) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.down);
		}
		//accelerete
		if (Input.GetKeyUp (KeyCode.RightArrow)) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.up);
		}
		if (Input.GetKeyUp (KeyCode.Space)) {
            playerInputController.TriggerScreenControllReleasedEvent(Keys.fire);
        }
		
	}
	
	//	joystick functions manipulation
    public void JoyHandHandlerOK()
    {
        // Indices 0 to 2 take the first BoxCollider under Button1 to Button3 and pass its
        // GameObject to PerformButtonClickActions directly, without going through onButtonDown.
        // Any other index does nothing.
        switch (GameManager.buttonIndex)
        {
            case 0:
                GameObject clickButton1 = InGameInterfaceView.Instance.Button1.GetComponentInChildren<BoxCollider>().gameObject;
                PerformButtonClickActions(clickButton1);
                break;
            case 1:
                GameObject clickButton2 = InGameInterfaceView.Instance.Button2.GetComponentInChildren<BoxCollider>().gameObject;
                PerformButtonClickActions(clickButton2);
                break;
            case 2:
                GameObject clickButton3 = InGameInterfaceView.Instance.Button3.GetComponentInChildren<BoxCollider>().gameObject;
                PerformButtonClickActions(clickButton3);
                break;
        }
    }
}
