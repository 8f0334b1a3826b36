/*
 * Moves a slider knob along one axis and reports its offset through onSliderWasMoved. The knob is
 * moved either by dragging it or by tapping two step buttons, and it is clamped to one world unit
 * on either side of where it started. Start records the start position and bounds, then a
 * coroutine waits for the input manager and subscribes the press, touch and touch-end handlers. A
 * press on the knob arms a drag and a touch moves it. Ending the touch fires onSliderWasReleased
 * and snaps the knob back to its start, so the reported offset only holds while the knob is
 * touched.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Slider controller which controls the button movement.
/// </summary>
public class SliderPlayerController : MonoBehaviour 
{
	#region Delegates

	/// <summary>
	/// Receives the knob's offset from its start, which ranges from -1 to 1 after clamping.
	/// </summary>
	public delegate void SliderWasMoved(float value);
	public delegate void SliderWasReleased();
	#endregion

	#region Events

	public event SliderWasMoved onSliderWasMoved; 
	public event SliderWasReleased onSliderWasReleased; 

	#endregion

	protected IInput inputManager;
	public GameObject rightButton;
	public GameObject leftButton;
	public GameObject slideButton;
	/// <summary>
	/// Last offset sent through onSliderWasMoved: -1 at leftSide, 0 at the start and 1 at
	/// rightSide.
	/// </summary>
	internal float valueSlide;
	private Vector3 mousePosition;
	/// <summary>
	/// Set by a press on the knob, and cleared after one drag step or by a press on any other
	/// button.
	/// </summary>
	private bool slidePressed;
	private float distanceMargins;
	private float distanceSliderMargin;
	/// <summary>
	/// leftSide and rightSide are the lower and upper bounds on the chosen axis, one unit on either
	/// side of the start; for vertical sliders they are the bottom and the top.
	/// </summary>
	private float leftSide;
	private float rightSide;
	/// <summary>
	/// Start coordinate on the chosen axis, where a release snaps the knob back.
	/// </summary>
	private float defaultPosition;
	public bool isVertical;
	public bool isPopUp;
	private Camera activeCamera;
	/// <summary>
	/// Guards DoReleaseSliderAction so that a touch end fires the release event and the snap-back
	/// only once per grab.
	/// </summary>
	private bool sliderIsReleased;

	/// <summary>
    /// Triggers the OnSliderWasMoved event of this slider. Should be used to notify observers of this slider about the event.
    /// </summary>
    public void TriggerSliderWasMovedEvent(float value)
	{
		if(onSliderWasMoved != null)
		{
			onSliderWasMoved(value);
		}
	}
	
	/// <summary>
    /// Triggers the OnSliderWasReleased event of this slider. Should be used to notify observers of this slider about the event.
    /// </summary>
    public void TriggerSliderWasReleasedEvent()
	{
		if(onSliderWasReleased != null)
		{
			onSliderWasReleased();
		}
	}

	void Start()
	{
		// Bounds come from the knob's world position at Start, so it must already sit at its rest
		// point; for example, x 3 gives bounds 2 and 4.
		if(!isVertical)
		{
			defaultPosition = slideButton.transform.position.x;
			leftSide = slideButton.transform.position.x - 1.0f;
			rightSide = slideButton.transform.position.x + 1.0f;
		}
		else
		{
			defaultPosition = slideButton.transform.position.y;
			leftSide = slideButton.transform.position.y - 1.0f;
			rightSide = slideButton.transform.position.y + 1.0f;
		}
		StartCoroutine("InitializeSlider");
	}

	private IEnumerator InitializeSlider () 
	{
		inputManager = Singleton<GameManager>.Instance.GetInputManager();

		// Polls once per frame until GameManager supplies an input manager, and only then
		// subscribes the handlers.
		while(inputManager == null)
		{
			inputManager = Singleton<GameManager>.Instance.GetInputManager();
			yield return null; 
		}
		
		if(isPopUp)
		{
			activeCamera = CameraManagerGlobal.popupCamera;
		}
		else
		{
			activeCamera = CameraManagerGlobal.guiCamera;
		}
		// The first subscription happens here because OnEnable runs before Start, while
		// inputManager is still null.
		inputManager.onButtonPressed += PerformClickActions;
		inputManager.onScreenTouchEnded += ReleaseSlider;
		inputManager.onScreenTouch += MoveSlider;
		
		// Set last so that touches ending before the knob is first pressed fire no release.
		sliderIsReleased = true;
	}

	private void OnEnable()
	{
		// inputManager is null until InitializeSlider finishes; later re-enables restore the
		// handlers that OnDisable removed, so each handler stays subscribed once.
		if(inputManager == null) return;
		inputManager.onButtonPressed += PerformClickActions;
		inputManager.onScreenTouchEnded += ReleaseSlider;
		inputManager.onScreenTouch += MoveSlider;
	}

	private void OnDisable()
	{
		if(inputManager == null) return;
		inputManager.onButtonPressed -= PerformClickActions;
		inputManager.onScreenTouchEnded -= ReleaseSlider;
		inputManager.onScreenTouch -= MoveSlider;
	}

	/// <summary>
	/// Every move made by the step buttons goes through clamping and then value recomputation,
	/// which also fires onSliderWasMoved.
	/// </summary>
	private void TransformPosition (float  x, float y, float z)
	{
		slideButton.transform.position = new Vector3 (x, y, z);
			CheckMargin();
			CheckSlideValue();
	}

	private void PerformClickActions (GameObject button)
	{
		// Any press first disarms the drag, so only a press that lands on the knob itself re-arms
		// it.
		slidePressed = false;
		if(!isVertical)
		{
		if (button == rightButton) {
				// The right or up button steps 0.1 world units; for example, a step from 3.95 to
				// 4.05 is clamped back to a rightSide of 4.
				TransformPosition (slideButton.transform.position.x + 0.1f, slideButton.transform.position.y,  slideButton.transform.position.z);
		}
				if (button == leftButton) {			
				TransformPosition (slideButton.transform.position.x - 0.1f, slideButton.transform.position.y,  slideButton.transform.position.z);
		}
				if (button == slideButton) {
				slidePressed = true;
				sliderIsReleased = false;
		}
		}
		else
		{
				if (button == rightButton) {
				TransformPosition (slideButton.transform.position.x, slideButton.transform.position.y + 0.1f,  slideButton.transform.position.z);
		}
				if (button == leftButton) {			
				TransformPosition (slideButton.transform.position.x, slideButton.transform.position.y - 0.1f, slideButton.transform.position.z);
		}
				if (button == slideButton) {
						slidePressed = true;
						sliderIsReleased = false;
				}
		}
		
	}
	
	/// <summary>
	/// The touch position is ignored, so any touch end counts as a release.
	/// </summary>
	private void ReleaseSlider (Vector2 position)
	{
		DoReleaseSliderAction();  
	}
	
	private void DoReleaseSliderAction()
	{
		if(!sliderIsReleased)
		{
			Debug.Log("DoReleaseSliderAction"+gameObject);
			TriggerSliderWasReleasedEvent();
			// Listeners run before the snap, while the knob is still where it was let go.
			if(!isVertical)
			{
				slideButton.transform.position = new Vector3 (defaultPosition, slideButton.transform.position.y,  slideButton.transform.position.z);
			}
			else
			{
				slideButton.transform.position = new Vector3 (slideButton.transform.position.x, defaultPosition,  slideButton.transform.position.z);
			}
			sliderIsReleased = true;
		}
	}

	    /// <summary>
	    /// Checks the margin, so the slider button can not move beyond, so it can not be too high or too low.
	    /// </summary>
	private void CheckMargin ()
	{
		
			if (!isVertical) {
		// A position at or past a bound is set exactly to that bound, which keeps the knob within
		// leftSide and rightSide.
		if(slideButton.transform.position.x>=rightSide)
		{
			
			slideButton.transform.position = new Vector3 (rightSide,slideButton.transform.position.y,slideButton.transform.position.z);
		}
		if(slideButton.transform.position.x<=leftSide)
		{
			
			slideButton.transform.position = new Vector3 (leftSide,slideButton.transform.position.y,slideButton.transform.position.z);
		}
			} else {
				if(slideButton.transform.position.y>rightSide)
						{
							slideButton.transform.position = new Vector3 (slideButton.transform.position.x, rightSide,slideButton.transform.position.z);
						}
				if(slideButton.transform.position.y<leftSide)
						{
							slideButton.transform.position = new Vector3 (slideButton.transform.position.x, leftSide,slideButton.transform.position.z);
						}
			}
	}

	private void MoveSlider (Vector2 position)
	{
		if (slidePressed) {
			// Only the coordinate on the slider's axis follows the touch; the other two
			// coordinates are kept.
			mousePosition = GeneralFunctions.ScreenToWorld (position, activeCamera);
			if (!isVertical) {
						slideButton.transform.position = new Vector3(mousePosition.x, slideButton.transform.position.y, slideButton.transform.position.z);
			} else {
						slideButton.transform.position = new Vector3(slideButton.transform.position.x, mousePosition.y, slideButton.transform.position.z);
			}
				CheckMargin ();
				CheckSlideValue ();
				// Cleared after one step, so each further step needs the knob to be pressed again
				// through PerformClickActions.
				slidePressed = false;
		}
		
	}

	    /// <summary>
	    /// Checks the slide value.
	    /// </summary>
	private void CheckSlideValue ()
	{
		distanceMargins = rightSide - leftSide;

		
		if (!isVertical) {
				// leftSide is the start minus 1, so subtracting both gives the offset from the
				// start; for example, start 3 and knob 3.5 give 3.5 - 2 - 1 = 0.5.
				distanceSliderMargin = slideButton.transform.position.x - leftSide - 1;
		} else {
				distanceSliderMargin = slideButton.transform.position.y - leftSide-1;
		}
		valueSlide = distanceSliderMargin;
		TriggerSliderWasMovedEvent(valueSlide);
		Debug.Log(valueSlide);
	}
}
