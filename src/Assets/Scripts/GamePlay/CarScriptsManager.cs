/*
 * Adds four car behaviours to this GameObject, keeps one of them enabled, and switches which one
 * is enabled each time TransformController reports that a reverse car animation has finished.
 * Setup runs as a coroutine that waits frame by frame until LevelController returns a transform
 * controller and both targeting child objects are found. Only after that does it subscribe
 * ChangeScript. The transform index passed in by the event picks the array slot to enable and also
 * which targeting child is shown.
 */
using UnityEngine;
using System.Collections;

public class CarScriptsManager : MonoBehaviour
{	
	/// <summary>
	/// Indexed by transform number: 0 Truck, 1 FireTruck, 2 Drill, 3 Chopper; ChangeScript uses
	/// these indices directly.
	/// </summary>
	GenericCar[] carScripts = new GenericCar[4];

	TransformController transformController;

	int oldScript;

	protected Transform findTargetGun;
	protected Transform findTargetDrill;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(InitializeCarScriptsManager());
	}

	IEnumerator InitializeCarScriptsManager()
	{
		carScripts[0] = gameObject.AddComponent<Truck>();
		carScripts[2] = gameObject.AddComponent<Drill>();
		carScripts[1] = gameObject.AddComponent<FireTruck>();
		carScripts[3] = gameObject.AddComponent<Chopper>();

		// Starts at 1, so only the Truck in slot 0 stays enabled as the starting car.
		for(int i = 1; i < carScripts.Length; i++) {
		    carScripts[i].enabled = false;
		}
		
		oldScript = 0;
		
		Singleton<LevelController>.Instance.SetCurrentCar(carScripts[oldScript]);

		transformController = Singleton<LevelController>.Instance.GetTransformController();
		
		while (transformController == null) 
		{
			transformController = Singleton<LevelController>.Instance.GetTransformController();

			yield return null;
		}

		// FindChild looks only at direct children; while the child is missing, an error is logged
		// every frame.
		findTargetGun  = transform.FindChild("FindTargetGun");
		
		while (findTargetGun == null) 
		{
			findTargetGun  = transform.FindChild("FindTargetGun");

			Debug.LogError("findTargetGun Not Found");

			yield return null;
		}

		findTargetDrill  = transform.FindChild("FindTargetDrill");
		
		while (findTargetDrill == null) 
		{
			findTargetDrill  = transform.FindChild("FindTargetDrill");

			Debug.LogError("findTargetDrill Not Found");

			yield return null;
		}

		// Both targeting children start hidden because the starting Truck (slot 0) uses neither.
		findTargetDrill.gameObject.SetActive(false);
		findTargetGun.gameObject.SetActive(false);

		// Subscribing last means ChangeScript cannot run before findTargetGun and findTargetDrill
		// are assigned.
		TransformController.onCarAnimationReverseComplete += ChangeScript;
	}

	void OnDestroy()
	{
		TransformController.onCarAnimationReverseComplete -= ChangeScript;
	}

	void ChangeScript(int currentTransform, int oldTransform)
	{
		// Disabling comes before enabling, so if currentTransform equals oldScript the component
		// is left enabled.
		carScripts[oldScript].enabled = false;
		carScripts[currentTransform].enabled = true;
		oldScript = currentTransform;

		Singleton<LevelController>.Instance.TriggerCarScriptChangedEvent(carScripts[currentTransform]);

		carScripts[currentTransform].SetDamagePoint();
		
		// While the car is dead, damage points are still set but wheel and animation setup is
		// skipped.
		if (!LevelController.carDead) 
		{
			carScripts[currentTransform].SetWheelsParent();
			carScripts[currentTransform].SetWheelsDrill();
			carScripts[currentTransform].ChangeAnimation();
		}

		// For example, index 2 (Drill) shows only FindTargetDrill and index 1 (FireTruck) shows
		// only FindTargetGun.
		if (currentTransform == 2) {
			findTargetDrill.gameObject.SetActive(true);
			findTargetGun.gameObject.SetActive(false);
		}

		if (currentTransform == 1) {
			findTargetDrill.gameObject.SetActive(false);
			findTargetGun.gameObject.SetActive(true);
		}

		if (currentTransform == 3 || currentTransform == 0) {
			findTargetDrill.gameObject.SetActive(false);
			findTargetGun.gameObject.SetActive(false);
			}
	}
}
