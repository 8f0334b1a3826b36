/*
 * Switches a vehicle between four animated body forms, each a child object with its own Animator,
 * and plays the matching transformation sounds. InitializeTransformController must run first,
 * because Update does nothing until it succeeds. StartNewTransform plays the current form's
 * reverse animation and records the target form. Update then waits for the old Animator to reach
 * Idle, shows the new form, starts its forward animation and raises the reverse-complete event.
 * When a forward animation finishes, Update raises the complete event and stops that Animator.
 */
using UnityEngine;

public delegate void CarAnimationReverseComplete(int currentTransform, int oldTransform);
public delegate void CarAnimationComplete(int currentTransform);

public class TransformController : MonoBehaviour
{
	public static event CarAnimationReverseComplete onCarAnimationReverseComplete;
	private void TriggerCarAnimationReverseCompleteEvent(int currentTransform, int oldTransform)
	{
		if (onCarAnimationReverseComplete != null)
			onCarAnimationReverseComplete(currentTransform, oldTransform);
	}

	
	public static event CarAnimationComplete onCarAnimationComplete;
	private void TriggerCarAnimationCompleteEvent(int currentTransform)
	{
		if (onCarAnimationComplete != null)
			onCarAnimationComplete(currentTransform);
	}

	private bool requestAnimChange = false;
	private float forwardSpeed = 1.0f;
	private float reverseSpeed = 1.0f;
	private int activeAnimator = 0;
	private int oldAnimator = 0;
	private bool animationComplete = false;
	private bool transformControllerInitialized = false;
	private bool disableTransform = false;
	public Animator[] possibleTransforms = new Animator[4];

	private SoundNames[] soundTransform = new SoundNames[]{SoundNames.Truck_Transformation_TruckIn,SoundNames.Truck_Transformation_GunIn,SoundNames.Truck_Transformation_DrillIn,SoundNames.Truck_Transformation_HeliIn};
	private SoundNames[] soundTransformReverse = new SoundNames[]{SoundNames.Truck_Transformation_TruckOut,SoundNames.Truck_Transformation_GunOut,SoundNames.Truck_Transformation_DrillOut,SoundNames.Truck_Transformation_HeliOut};

	private SoundNames[] soundTransformMenu = new SoundNames[]{SoundNames.Truck_MenuTransformation_TruckIn,SoundNames.Truck_MenuTransformation_GunIn,SoundNames.Truck_MenuTransformation_DrillIn,SoundNames.Truck_MenuTransformation_HeliIn};
	private SoundNames[] soundTransformReverseMenu = new SoundNames[]{SoundNames.Truck_MenuTransformation_TruckOut,SoundNames.Truck_MenuTransformation_GunOut,SoundNames.Truck_MenuTransformation_DrillOut,SoundNames.Truck_MenuTransformation_HeliOut};
	
	/// <summary>
	/// Looks for children named Body_Transformation0 followed by an index from 0 to 3. Returns true
	/// only if at least one form other than the default was found and hidden, and only then is the
	/// controller marked initialized. Example: defaultTransform 2 with all four children present
	/// hides forms 0, 1 and 3 and starts form 2.
	/// </summary>
	public bool InitializeTransformController(int defaultTransform)
	{
		bool result = false;
		activeAnimator = defaultTransform;
		oldAnimator = activeAnimator;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < transform.childCount; j++)
			{
				if (transform.GetChild(j).name == "Body_Transformation0"+i.ToString())
				{
					possibleTransforms[i] = transform.GetChild(j).GetComponent<Animator>();
					if (i != activeAnimator)
					{
						result = true;
						possibleTransforms[i].gameObject.SetActive(false);
					}
				}
			}
		}
		if (result)
		{
			possibleTransforms[activeAnimator].SetTrigger("StartTransform");
			transformControllerInitialized = true;
		}
		return result;
	}

	void Update()
	{
		if (transformControllerInitialized)
		{
			if (!animationComplete)
			{
				// A normalizedTime above 1 means the forward CarTransform state has played through
				// once. The animationComplete flag keeps the event from firing again on later
				// frames.
				if (possibleTransforms[oldAnimator].GetCurrentAnimatorStateInfo(0).IsName("Base Layer.CarTransform"))
				{
					if (possibleTransforms[oldAnimator].GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
					{
						TriggerCarAnimationCompleteEvent(oldAnimator);
						animationComplete = true;
						// Disabling the Animator holds the finished pose. StartNewTransform
						// enables it again before triggering the reverse animation.
						possibleTransforms[oldAnimator].enabled = false;
					}
				}
			}
			if (requestAnimChange)//из StartNewTransform
			{
				// Here oldAnimator still holds the form that is reversing, so the switch waits
				// until its reverse animation has returned to Idle.
				if (possibleTransforms[oldAnimator].GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
				{
					animationComplete = false;
					if(disableTransform)
						possibleTransforms[oldAnimator].gameObject.SetActive(false);
					// The event is raised before oldAnimator is overwritten, so listeners receive
					// both the new index and the previous one.
					TriggerCarAnimationReverseCompleteEvent(activeAnimator, oldAnimator);
					oldAnimator = activeAnimator;
					ActivateNextTransform(activeAnimator);
					possibleTransforms[activeAnimator].SetTrigger("StartTransform");
					// The playback speed follows Time.timeScale as it is when the trigger is set.
					possibleTransforms[activeAnimator].speed = Time.timeScale;
					// A scene name containing "Pack" selects the in-race sound set, and any other
					// scene uses the menu set. Both arrays are indexed by form, 0 to 3.
					if(Application.loadedLevelName.Contains("Pack"))
					{
						Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(soundTransform[activeAnimator],false);
					}
					else
					{
						Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(soundTransformMenu[activeAnimator],false);
					}

					// The stored value is the form index plus one, so form 0 is stored as 1.
					PlayerInputView.currentTransformTaste = activeAnimator+1;

					if(activeAnimator == 3) // положить на землю
					{
						GameObject.Find("Truck_Suspension_FL").GetComponent<Animator>().SetTrigger("StartSuspension");
						GameObject.Find("Truck_Suspension_FR").GetComponent<Animator>().SetTrigger("StartSuspension");
						GameObject.Find("Truck_Suspension_BL").GetComponent<Animator>().SetTrigger("StartSuspension");
						GameObject.Find("Truck_Suspension_BR").GetComponent<Animator>().SetTrigger("StartSuspension");
					}
					
					requestAnimChange = false;
				}
			}
		}
	}

	public void StartNewTransform(int carTransform, bool disable = false)
	{
		disableTransform = disable;
		// Even after this message is logged, the next line still dereferences the array entry.
		if(possibleTransforms[activeAnimator] == null)
		{
			Debug.LogError("You should initialize properly TransformController -> call InitializeTransformController");
		}
		possibleTransforms[activeAnimator].enabled = true;
	
		possibleTransforms[activeAnimator].SetTrigger("ReverseTransform");
		possibleTransforms[activeAnimator].speed = Time.timeScale;

		if(Application.loadedLevelName.Contains("Pack"))
		{
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(soundTransformReverse[activeAnimator],false);
		}
		else
		{
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(soundTransformReverseMenu[activeAnimator],false);
		}

		if(activeAnimator == 3) // взлететь на воздух
		{
			GameObject.Find("Truck_Suspension_FL").GetComponent<Animator>().SetTrigger("ReverseSuspension");
			GameObject.Find("Truck_Suspension_FR").GetComponent<Animator>().SetTrigger("ReverseSuspension");
			GameObject.Find("Truck_Suspension_BL").GetComponent<Animator>().SetTrigger("ReverseSuspension");
			GameObject.Find("Truck_Suspension_BR").GetComponent<Animator>().SetTrigger("ReverseSuspension");
		}
		// The renamed object stays visible until Update hides it, once the reverse animation has
		// reached Idle.
		if(disableTransform)
		{
			possibleTransforms[activeAnimator].gameObject.name += "_old";
		}
		// From here until Update handles the request, activeAnimator holds the target form and
		// oldAnimator still holds the form that is reversing.
		activeAnimator = carTransform;
		requestAnimChange = true;
	}
	
	/// <summary>
	/// Activates only the form at keyNumber and deactivates every other entry, so every slot in
	/// possibleTransforms must be filled.
	/// </summary>
	private void ActivateNextTransform(int keyNumber)//вызывается выше
	{
		if (keyNumber <= possibleTransforms.Length)
		{
			for (int i = 0; i < possibleTransforms.Length; i++)
			{
				if (i == keyNumber)
				{
					possibleTransforms[i].gameObject.SetActive(true);
				}
				else
				{
					possibleTransforms[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
