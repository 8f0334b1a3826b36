/*
 * A horizontal slider whose knob is dragged by touch within a fixed local x range of -2.1 to 2.1.
 * It reports the knob's position as a 0 to 1 fraction through onSlideWasMoved. Start launches two
 * coroutines: one waits for the input manager, picks the camera and subscribes the grab and
 * release handlers, and the other sets the bounds after half a second. Grabbing the knob
 * subscribes the move handler, each touch then clamps the knob and reports its value, and ending
 * the touch unsubscribes the move handler. A static flag lets only one Slider be dragged at a
 * time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Slider controller which controls the button movement.
/// </summary>
public class Slider : MonoBehaviour 
{
	#region Delegates

	public delegate void SlideWasMoved(float value);
	#endregion

	#region Events

	public event SlideWasMoved onSlideWasMoved; 

	#endregion

	protected IInput inputManager;
	public GameObject slideButton;
	internal float valueSlide;
	private Vector3 mousePosition;
	private bool slidePressed;
	private float distanceMargins;
	private float distanceSliderMargin;
	private float leftSide;
	private float rightSide;
	private SettingsController settingsController;
	public bool isPopUp;
	private bool isDisable;
	internal bool isMoving;
	/// <summary>
	/// Shared by every Slider instance, so a second slider cannot be grabbed while one is held; a
	/// touch end on any instance clears it.
	/// </summary>
	internal static bool alreadyIsMoving;
	private Transform marginSlider;
	private Transform marginLeft;
	private Transform marginRight;
	private float defaultPosition;
	private Camera activeCamera;
	
	/// <summary>
	/// These flags stop AddTouchEvents and AddMoveSLiderEvents from subscribing the same handler
	/// twice.
	/// </summary>
	private bool touchEventsAdded;
	private bool moveSLiderEventAdded;

	/// <summary>
    /// Triggers the OnSlideWasMoved event of this slider. Should be used to notify observers of this slider about the event.
    /// </summary>
    public void TriggerSlideWasMovedEvent(float value)
	{
		if(onSlideWasMoved != null)
		{
			onSlideWasMoved(value);
		}
	}

	void Start()
	{
		StartCoroutine("InitializeSlider");
		StartCoroutine("InitializareValori");
	}
	
	/// <summary>
	/// Maps a 0 to 1 value onto the local range; for example, 0.25 gives -2.1 + 1.05 = -1.05, which
	/// CheckSlideValue turns back into 0.25.
	/// </summary>
	public void InitializareSlider(float value)
	{
			slideButton.transform.localPosition = new Vector3(-2.1f +value*4.2f, slideButton.transform.localPosition.y,slideButton.transform.localPosition.z);
	}

	private IEnumerator InitializareValori()
	{
		yield return new WaitForSeconds(0.5f);
		marginSlider = GameObject.Find("MarginSlider").transform;
		marginLeft = GameObject.Find("MarginSliderLeft").transform;
		marginRight = GameObject.Find("MarginSliderRight").transform;
		defaultPosition = marginSlider.transform.position.x;
		
		// Both bounds stay 0 until this runs half a second after Start, so moves made before then
		// clamp the knob to 0.
		leftSide = -2.1f;
		rightSide = 2.1f;
	}

	private IEnumerator InitializeSlider () 
	{
		inputManager = Singleton<GameManager>.Instance.GetInputManager();

		while(inputManager == null)
		{
			inputManager = Singleton<GameManager>.Instance.GetInputManager();
			yield return null; 
		}
		settingsController = GameObject.Find("Settings").GetComponent<SettingsController>();
		if(isPopUp)
		{
			activeCamera = CameraManagerGlobal.popupCamera;
		}
		else
		{
			activeCamera = CameraManagerGlobal.guiCamera;
		}
		
		AddTouchEvents();
	}
	
	private void AddTouchEvents()
	{
		if(!touchEventsAdded)
		{
			touchEventsAdded = true;
			inputManager.onScreenMoved += PerformClickActionsTouch;
			inputManager.onScreenTouchEnded += ReleaseSlidersTouch;
		}
	}
	
	private void RemoveTouchEvents()
	{
		touchEventsAdded = false;
		inputManager.onScreenMoved -= PerformClickActionsTouch;
		inputManager.onScreenTouchEnded -= ReleaseSlidersTouch;
	}
	
	private void AddMoveSLiderEvents()
	{
		if(!moveSLiderEventAdded)
		{
			moveSLiderEventAdded = true;
			inputManager.onScreenTouch += MoveSlider;
		}
	}
	
	private void RemoveMoveSliderEvents()
	{
		moveSLiderEventAdded = false;
		inputManager.onScreenTouch -= MoveSlider;
	}

	/// <summary>
	/// Only a hit on this knob while no other slider is held arms the drag, and only then is
	/// MoveSlider subscribed.
	/// </summary>
	private void PerformClickActionsTouch (Vector2 position, GameObject button)
	{
		if (button == slideButton && !alreadyIsMoving) 
		{
			AddMoveSLiderEvents();

			alreadyIsMoving = true;
			isMoving = true;
			slidePressed = true;					
			
		}
	}


	void Update()
	{

	}

	/// <summary>
	/// Any touch end clears the shared flag and unsubscribes MoveSlider, whichever slider was
	/// grabbed.
	/// </summary>
	private void ReleaseSlidersTouch (Vector2 position)
	{
		slidePressed = false;
		alreadyIsMoving = false;
		RemoveMoveSliderEvents();
	}

	    /// <summary>
	    /// Checks the margin, so the slider button can not move beyond, so it can not be too high or too low.
	    /// </summary>
	private void CheckMargin ()
	{
		if(slideButton.transform.localPosition.x>=rightSide)
		{
			
			slideButton.transform.localPosition = new Vector3 (rightSide,slideButton.transform.localPosition.y,slideButton.transform.localPosition.z);
		}
		if(slideButton.transform.localPosition.x<=leftSide)
		{
			
			slideButton.transform.localPosition = new Vector3 (leftSide,slideButton.transform.localPosition.y,slideButton.transform.localPosition.z);
		}
	}

	private void MoveSlider (Vector2 position)
	{
		if (slidePressed) 
		{
			mousePosition = GeneralFunctions.ScreenToWorld (position, activeCamera);
			// The touch sets the world x, while the clamping and the value below use local x.
			slideButton.transform.position = new Vector3(mousePosition.x, slideButton.transform.position.y, slideButton.transform.position.z);
		}

		// Clamping and reporting run on every touch while MoveSlider is subscribed, even when
		// slidePressed is false, so the event fires on each touch update during a grab.
		CheckMargin ();
		CheckSlideValue ();
		
	}

	    /// <summary>
	    /// Checks the slide value.
	    /// </summary>
	private void CheckSlideValue ()
	{
		distanceMargins = rightSide - leftSide;
		distanceSliderMargin = slideButton.transform.localPosition.x - leftSide;
		valueSlide = distanceSliderMargin/distanceMargins;
		TriggerSlideWasMovedEvent(valueSlide);
	}
	
	private void OnDestroy()
	{
		if(inputManager == null) return;
		// Releasing first clears the shared static flag, so other sliders are not left blocked
		// after this one is destroyed.
		if(slidePressed)
		{
			ReleaseSlidersTouch(Vector2.zero);
		}
		RemoveTouchEvents();
	}
}
