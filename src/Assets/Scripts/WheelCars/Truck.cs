/*
 * Truck form of a WheelCar. After the base Start, a coroutine waits for the game status. It then
 * derives engine power from the saved form-0 upgrade and color, registers a muted engine sound,
 * and enables only the "Normal" damage points and body colliders. The wheel overrides add steps to
 * the base class's reparenting and drill transitions. Move raises engine volume and pitch with
 * RPM. OnEnable and OnDisable switch the wheel dust effects only after setup has finished, and
 * OnDisable also destroys the engine audio source.
 */
using UnityEngine;
using System.Collections;

public class Truck : WheelCar
{
	SpecialSounds truckEngine = new SpecialSounds (SoundNames.Truck_EngineTruck, null);
	/// <summary>
	/// Four-entry lookup tables, indexed by upgrade and color in InitializeTruck.
	/// </summary>
	float[] accelerationArray;
	float [] maxRPMArray;

	Transform rayCastDamageDestination;
	IntitializeWheels initializeWheels;
	Transform collidersForCar;
	ITweenAnimation tween;
	bool truckInitialized = false;
	
	public override void Start ()
	{
		base.Start ();
		StartCoroutine (InitializeTruck ());
	}
	
	IEnumerator InitializeTruck ()
	{
		gameStatus = Singleton<GameManager>.Instance.GetGameStatus ();
		while (gameStatus == null) {
			Debug.LogError ("gameStatus Not Found");
			gameStatus = Singleton<GameManager>.Instance.GetGameStatus ();
			yield return null;
		}

		//Car upgrade.
		carUpgrade = gameStatus.GetCarUpgrade (0);
		// Upgrade 0 gives 50 and 300. Upgrade 1 with color 2 gives acceleration 80 and RPM 300.
		// Upgrade 2 with color 1 gives 105 and 320. Color must be 0–3 to index these tables.
		accelerationArray = new float[]{50f,65,80,105};
		maxRPMArray = new float[]{300f,320,340,370};
		int accelerationIndex = 0;
		int rpmIndex = 0 ;
		if (carUpgrade.currentUpgrade == 1){
			accelerationIndex = carUpgrade.currentColor;
		}
		if (carUpgrade.currentUpgrade == 2){
			accelerationIndex = 3;
			rpmIndex = carUpgrade.currentColor;
		}
		engine = new WheelCarProperties (accelerationArray[accelerationIndex], 100f, maxRPMArray[rpmIndex]);
		// Starts silent; Move sets the real volume while driving.
		Singleton<GameManager>.Instance.GetSoundManager ().AddSpecialSound (truckEngine, true);
		truckEngine.audioSource.volume = 0f;
		SetDamagePoint ();
	}
	/// <summary>
	/// Keeps only children whose names contain "Normal" under both "RayCastDamageDestination" and
	/// "BodyCollider"; both children must exist.
	/// </summary>
	public override void SetDamagePoint ()
	{
		base.SetDamagePoint ();
		rayCastDamageDestination = transform.FindChild ("RayCastDamageDestination");
		for(int i =0 ;i < rayCastDamageDestination.childCount ; i++){
			if(rayCastDamageDestination.GetChild (i).name.Contains("Normal")){
				rayCastDamageDestination.GetChild (i).transform.gameObject.SetActive(true);
			}else {
				rayCastDamageDestination.GetChild (i).transform.gameObject.SetActive(false);
			}
		}
		
		
		collidersForCar = transform.FindChild ("BodyCollider");
		for (int i =0 ;i < collidersForCar.childCount ; i++){
			if((collidersForCar.GetChild (i).name.Contains ("Normal"))){
				collidersForCar.GetChild (i).transform.gameObject.SetActive(true);
			}else {
				collidersForCar.GetChild (i).transform.gameObject.SetActive(false);
			}
		}

		carRigidbody.centerOfMass = centerOfMass.localPosition;
		// Set last, so the enable and disable handlers touch the dust effects only once setup is
		// done.
		truckInitialized = true;
	}

	public override void SetWheelsParent ()
	{
		base.SetWheelsParent ();
		initializeWheels = transform.GetComponent<IntitializeWheels> ();
		// After moving the four wheels under wheelsParent, their scale is reset to 1.
		initializeWheels.wheelsFL.parent = initializeWheels.wheelsParent;
		initializeWheels.wheelsFR.parent = initializeWheels.wheelsParent;
		initializeWheels.wheelsRL.parent = initializeWheels.wheelsParent;
		initializeWheels.wheelsRR.parent = initializeWheels.wheelsParent;
		initializeWheels.wheelsFL.localScale = new Vector3(1,1,1);
		initializeWheels.wheelsFR.localScale = new Vector3(1,1,1);
		initializeWheels.wheelsRL.localScale = new Vector3(1,1,1);
		initializeWheels.wheelsRR.localScale = new Vector3(1,1,1);
		
		gameStatus = Singleton<GameManager>.Instance.GetGameStatus ();
		carUpgrade = gameStatus.GetCarUpgrade (0);
		// With upgrade 2, every wheel sub-object whose name contains "Heli" is hidden.
		if (carUpgrade.currentUpgrade == 2){
			for (int i=0 ; i < initializeWheels.wheelsParent.childCount; i ++){
				for (int j =0 ; j< initializeWheels.wheelsParent.GetChild(i).childCount ; j ++){
					if(initializeWheels.wheelsParent.GetChild(i).GetChild(j).name.Contains("Heli")){
						initializeWheels.wheelsParent.GetChild(i).GetChild(j).gameObject.SetActive(false);
					}
				}	
			}
		}
		Singleton<GameManager>.Instance.GetSoundManager ().AddSpecialSound (truckEngine, true);
	}

	/// <summary>
	/// Moves each wheel collider linearly to its stored GenericCar position at a shared speed,
	/// sending "TweenDone" to this object when finished.
	/// </summary>
	public override void SetWheelsDrill ()
	{
		base.SetWheelsDrill ();
		initializeWheels = transform.GetComponent<IntitializeWheels> ();
		tween = Singleton<GameManager>.Instance.GetTweenAnimationManager ();
		tween.MakeTween (MoveTween.MoveTo, initializeWheels.wheelsFLCollider.gameObject, GenericCar.wheelFLPos.x, GenericCar.wheelFLPos.y, GenericCar.wheelFLPos.z, GenericCar.SpeedForTweenRoti, iTween.EaseType.linear, true, "TweenDone", gameObject, 0f, string.Empty);
		tween.MakeTween (MoveTween.MoveTo, initializeWheels.wheelsFRCollider.gameObject, GenericCar.wheelFRPos.x, GenericCar.wheelFRPos.y, GenericCar.wheelFRPos.z, GenericCar.SpeedForTweenRoti, iTween.EaseType.linear, true, "TweenDone", gameObject, 0f, string.Empty);
		tween.MakeTween (MoveTween.MoveTo, initializeWheels.wheelsRLCollider.gameObject, GenericCar.wheelRLPos.x, GenericCar.wheelRLPos.y, GenericCar.wheelRLPos.z, GenericCar.SpeedForTweenRoti, iTween.EaseType.linear, true, "TweenDone", gameObject, 0f, string.Empty);
		tween.MakeTween (MoveTween.MoveTo, initializeWheels.wheelsRRCollider.gameObject, GenericCar.wheelRRPos.x, GenericCar.wheelRRPos.y, GenericCar.wheelRRPos.z, GenericCar.SpeedForTweenRoti, iTween.EaseType.linear, true, "TweenDone", gameObject, 0f, string.Empty);
	}

	void OnDisable(){
		if (truckInitialized){
			wheelFL.dustParticleSystem.gameObject.SetActive(false);
			wheelFR.dustParticleSystem.gameObject.SetActive(false);
			wheelRL.dustParticleSystem.gameObject.SetActive(false);
			wheelRR.dustParticleSystem.gameObject.SetActive(false);
		}
	// Runs even before setup finishes, so Move checks the audio source for null.
	Destroy (truckEngine.audioSource);
	}
	void OnEnable(){
		if (truckInitialized){
			wheelFL.dustParticleSystem.gameObject.SetActive(true);
			wheelFR.dustParticleSystem.gameObject.SetActive(true);
			wheelRL.dustParticleSystem.gameObject.SetActive(true);
			wheelRR.dustParticleSystem.gameObject.SetActive (true);
		}
	}

	public override void Move (UserInput _inputReader)
	{
		base.Move (_inputReader);
		if (truckEngine.audioSource != null){
			// A kinematic body leaves the sound unchanged.
			if (!transform.rigidbody.isKinematic){
				float volume = Singleton<GameManager>.Instance.GetSoundManager ().GetFxVolume ();
				if (volume > 0){
					// With fx volume 0.5, RPM 150 and maxRPM 300, volume is 0.55 and pitch is 1.0.
					// At full RPM, pitch is 1.2. Abs keeps reverse RPM from lowering either value.
					truckEngine.audioSource.volume = volume + Mathf.Abs ((0.1f/engine.maxRPM)* engine.RPM);
					truckEngine.audioSource.pitch = .8f + Mathf.Abs ((0.4f/engine.maxRPM)* engine.RPM);
				}
			}
		}
	}
}
