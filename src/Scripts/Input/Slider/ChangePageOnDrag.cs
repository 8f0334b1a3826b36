/*
 * Drags a knob vertically with eased motion while it is held and stores its height as a fraction
 * in valueSlide. The knob is kept within offsetMargin of its start height. Start fixes the bounds,
 * and a coroutine waits for the input manager before subscribing the press, button-up and touch
 * handlers. Pressing the knob arms dragging, each touch eases the knob toward the touch height,
 * and releasing any button disarms it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Slider controller which controls the button movement.
/// </summary>
public class ChangePageOnDrag : MonoBehaviour 
{
	protected IInput inputManager;
	public GameObject slideButton;
	/// <summary>
	/// Knob height as a fraction of the range, 0 at the bottom bound and 1 at the top; it is only
	/// stored, and no event is raised.
	/// </summary>
	internal float valueSlide;
	private Vector3 mousePosition;
	private bool slidePressed;
	private float distanceMargins;
	private float distanceSliderMargin;
	private float leftSide;
	private float rightSide;
	/// <summary>
	/// Half the travel range in world units, applied above and below the start height.
	/// </summary>
	private float offsetMargin = 1.0f;
	public bool isPopUp;
	private Camera activeCamera;
	private Transform thisTransform;
	public float smoothTime = 0.3f;

	/// <summary>
	/// Carries SmoothDamp's speed from one touch call to the next; only the y component is used.
	/// </summary>
	private Vector2 velocity;
	private float keepPosition;

	void Start()
	{
		leftSide = slideButton.transform.position.y - offsetMargin;
		rightSide = slideButton.transform.position.y + offsetMargin;
		StartCoroutine("InitializeSlider");
	}

	private IEnumerator InitializeSlider ()
		{
				Debug.Log ("initialize");
				inputManager = Singleton<GameManager>.Instance.GetInputManager ();
		
				while (inputManager == null) {
						inputManager = Singleton<GameManager>.Instance.GetInputManager ();
						yield return null;
				}
				if (isPopUp) {
						activeCamera = CameraManagerGlobal.popupCamera;
				} else {
						activeCamera = CameraManagerGlobal.guiCamera;
			print ("activeCamera"+activeCamera);
				}
				inputManager.onButtonPressed += PerformClickActions;
				inputManager.onButtonUp += ReleaseSlider;
				inputManager.onScreenTouch += MoveSliderTouch;
print ("intru aici dupa ce imi activez camera");
		}

	private void OnEnable ()
		{
				// inputManager is null on the first enable because Start has not run yet; the
				// coroutine subscribes the handlers then.
				if (inputManager == null) return;
				inputManager.onButtonPressed += PerformClickActions;
				inputManager.onButtonUp += ReleaseSlider;
				inputManager.onScreenTouch += MoveSliderTouch;
		}

	private void OnDisable ()
		{
				if (inputManager == null) return;
				inputManager.onButtonPressed -= PerformClickActions;
				inputManager.onScreenTouch -= MoveSliderTouch;
				inputManager.onButtonUp -= ReleaseSlider;
		}

	private void TransformPosition (float  x, float y, float z)
	{
		slideButton.transform.position = new Vector3 (x, y, z);
			CheckMargin();
			CheckSlideValue();
	}

	private void PerformClickActions (GameObject button)
	{
		print("facccc ceva sau nu fac nimic?");

		if (button == slideButton) {
				slidePressed = true;
		}
		
	}
	
	/// <summary>
	/// Any button-up ends the drag, not only a button-up on the knob.
	/// </summary>
	private void ReleaseSlider (GameObject button)
		{
				slidePressed = false;
		}


	    /// <summary>
	    /// Checks the margin, so the slider button can not move beyond, so it can not be too high or too low.
	    /// </summary>
	private void CheckMargin ()
		{
					print("slideButton.transform.position.y"+slideButton.transform.position.y);
		if(slideButton.transform.position.y > rightSide)
						{
						print("intru in rightSide");
							slideButton.transform.position = new Vector3 (slideButton.transform.position.x, rightSide,slideButton.transform.position.z);
						}
					
		if(slideButton.transform.position.y < leftSide)
						{
						print("intru in leftside");
							slideButton.transform.position = new Vector3 (slideButton.transform.position.x, leftSide,slideButton.transform.position.z);
						}

		}
	private void MoveSliderTouch (Vector2 position)
	{
		if (slidePressed) 
		{
			mousePosition = GeneralFunctions.ScreenToWorld (position, activeCamera);
			keepPosition = mousePosition.y;
			Vector3 temp = slideButton.transform.position;
			// Moves the knob part of the way toward the touch height on each call instead of
			// jumping, reaching it over roughly smoothTime seconds of touch updates.
			temp.y = Mathf.SmoothDamp(slideButton.transform.position.y, keepPosition, ref velocity.y, smoothTime);
			TransformPosition(temp.x, temp.y, temp.z);
		
		}
		
	}

	/// <summary>
	/// Checks the slide value.
	/// </summary>
	 private void CheckSlideValue ()
	{
		distanceMargins = rightSide - leftSide;
		distanceSliderMargin = slideButton.transform.position.y - leftSide;
		// For example, a start height of 0 gives bounds of -1 and 1, and a knob at 0.5 gives 1.5 /
		// 2 = 0.75.
		valueSlide = distanceSliderMargin / distanceMargins;
	}
}
