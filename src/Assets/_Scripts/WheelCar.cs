/*
 * Drives a four-wheeled physics car that is held to the Y–Z plane. Start launches
 * InitializeWheelCar, which waits frame by frame for the Wheels, LookAt and WheelColliders
 * children. It then pairs each wheel mesh with its WheelCollider by the FL/FR/RL/RR name fragments
 * and attaches a dust effect chosen by whichever level marker is present; only then does
 * carInitialized let Move run. Each Move runs WheelActions once per wheel to set torque, place the
 * mesh by raycast and scrub a suspension animation, then counts airborne wheels for mid-air tilt,
 * scores flips and clamps the pose. The static fields flip, carVelocity and
 * playAnimationSuspension are shared with other classes.
 */
using UnityEngine;
using System.Collections;

public abstract class WheelCar : GenericCar
{
	protected Wheel wheelFL;
	protected Wheel wheelFR;
	protected Wheel wheelRL;
	protected Wheel wheelRR;
	
	/// <summary>
	/// Must be assigned before Move runs: WheelActions reads its force and RPM limits, and Move
	/// writes the averaged rear-wheel RPM into it each frame.
	/// </summary>
	protected WheelCarProperties engine;
	bool auto;
	float newZrotation;
	/// <summary>
	/// Reset at the start of each Move and incremented by WheelActions for each wheel whose raycast
	/// misses, so it ranges from 0 to 4.
	/// </summary>
	int wheelsOnAir;
	/// <summary>
	/// Seconds the down input has been held, added once per frame on the front-left wheel's call
	/// and zeroed whenever down is released.
	/// </summary>
	float brakeTime;
	bool allowTilt;
	public static float carVelocity;
	bool carInitialized;

	/// <summary>
	/// Set when the car passes through the 210–220° window in CheckForFlips and cleared when a flip
	/// is scored, so a score requires passing that window first.
	/// </summary>
	public static bool flip;
	
	IntitializeWheels initializeWheelsWheelCar;
	Transform wheelsTransform;
	Transform pctRef;
	bool suspensionsReady;

	/// <summary>
	/// While false and the suspensions are ready, Move replays the four frozen suspension
	/// animations once and then sets it true.
	/// </summary>
	public static bool playAnimationSuspension;

	GameObject dustParticleSystem;

	GameObject desertDust;
	GameObject forestDust;
	GameObject vulcanDust;

	/// <summary>
	/// True from the end of initialization until the first Move without LevelController.stopCar,
	/// which then releases the down input once.
	/// </summary>
	bool gameStart;

	public override void Start()
	{
		// If all three child transforms already exist, the coroutine finishes within this call,
		// before base.Start runs.
		StartCoroutine(InitializeWheelCar());

		base.Start();
	}
	
	/// <summary>
	/// Each required child is looked up again every frame, with an error logged, until it is found,
	/// so a missing child stalls initialization and Move stays idle.
	/// </summary>
	IEnumerator InitializeWheelCar()
	{
		flip = false;
		initializeWheelsWheelCar = transform.GetComponent<IntitializeWheels>();

		wheelsTransform = transform.FindChild ("Wheels");
		while (wheelsTransform == null)
		{
			wheelsTransform = transform.FindChild ("Wheels");
			Debug.LogError("Wheels Transform Not Found");
			yield return null;
		}
		
		pctRef = transform.FindChild ("LookAt");
		while (pctRef == null)
		{
			pctRef = transform.FindChild ("LookAt");
			Debug.LogError("LookAt Transform Not Found");
			yield return null;
		}
		
		Transform wheelsCollider = transform.FindChild ("WheelColliders");
		while (wheelsCollider == null)
		{
			wheelsCollider = transform.FindChild ("WheelColliders");
			Debug.LogError("Wheels Colliders Not Found");
			yield return null;
		}

		// Whichever of these level markers exists picks the dust prefab below; if several exist,
		// the later check overrides the earlier one, Vulcan over Forest over Desert.
		desertDust = GameObject.Find("Desert");
		forestDust = GameObject.Find("Forest");
		vulcanDust = GameObject.Find("Vulcan");
	
		for (int i = 0; i < wheelsTransform.childCount; i++) 
		{
			if (wheelsTransform.GetChild(i).name.Contains("FL"))
			{
				wheelFL = new Wheel();
				wheelFL.transform  = wheelsTransform.GetChild(i);

				GameObject wheelDust = null;
				if(desertDust != null)
				{
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustDesert")) as GameObject;
				}
				if(forestDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustForest")) as GameObject;
                }
				if(vulcanDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustVulcan")) as GameObject;
                }

				// If no marker was found, wheelDust stays null and the catch only logs, leaving
				// dustParticleSystem null; WheelActions wraps every later use in its own catches.
				try
                {
					wheelFL.dustParticleSystem = wheelDust.GetComponent<ParticleSystem>();
					wheelFL.dustParticleSystem.transform.parent = wheelsTransform.transform;
					// The dust sits at height 0 in the Wheels space and takes the wheel's x and z.
					wheelFL.dustParticleSystem.transform.localPosition = new Vector3(wheelFL.transform.localPosition.x,0,wheelFL.transform.localPosition.z);
				}
				catch
                {
					Debug.Log("AICI II O PROBLEMA");
                }
			}
			
			if (wheelsTransform.GetChild(i).name.Contains("FR"))
			{
				wheelFR = new Wheel();
				wheelFR.transform  = wheelsTransform.GetChild(i);

				GameObject wheelDust = null;
				if(desertDust != null)
				{
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustDesert")) as GameObject;
				}
				if(forestDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustForest")) as GameObject;
                }
				if(vulcanDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustVulcan")) as GameObject;
                }

				try
                {
					wheelFR.dustParticleSystem = wheelDust.GetComponent<ParticleSystem>();
					wheelFR.dustParticleSystem.transform.parent = wheelsTransform.transform;
					wheelFR.dustParticleSystem.transform.localPosition = new Vector3(wheelFR.transform.localPosition.x,0,wheelFR.transform.localPosition.z);

				}
				catch
                {
					Debug.Log("AICI II O PROBLEMA");
                }
			}
			
			if (wheelsTransform.GetChild(i).name.Contains("RL"))
			{
				wheelRL = new Wheel();
				wheelRL.transform  = wheelsTransform.GetChild(i);

				GameObject wheelDust = null;
				if(desertDust != null)
				{
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustDesert")) as GameObject;
				}
				if(forestDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustForest")) as GameObject;
                }
				if(vulcanDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustVulcan")) as GameObject;
                }

				try
                {
					wheelRL.dustParticleSystem = wheelDust.GetComponent<ParticleSystem>();
					wheelRL.dustParticleSystem.transform.parent = wheelsTransform.transform;
					wheelRL.dustParticleSystem.transform.localPosition = new Vector3(wheelRL.transform.localPosition.x,0,wheelRL.transform.localPosition.z);
				}
				catch
                {
					Debug.Log("AICI II O PROBLEMA");
                }
			}
			
			if (wheelsTransform.GetChild(i).name.Contains("RR"))
			{
				wheelRR = new Wheel();
				wheelRR.transform  = wheelsTransform.GetChild(i);

				GameObject wheelDust = null;

				if(desertDust != null)
				{
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustDesert")) as GameObject;
				}
				if(forestDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustForest")) as GameObject;
                }
				if(vulcanDust != null)
                {
					wheelDust = Instantiate(Resources.Load("Particles/WheelDustVulcan")) as GameObject;
                }

				try
                {
					wheelRR.dustParticleSystem = wheelDust.GetComponent<ParticleSystem>();
					wheelRR.dustParticleSystem.transform.parent = wheelsTransform.transform;
					wheelRR.dustParticleSystem.transform.localPosition = new Vector3(wheelRR.transform.localPosition.x,0,wheelRR.transform.localPosition.z);
				}
				catch
                {
					Debug.Log("AICI II O PROBLEMA");
                }
			}
		}
		
		
		
		// Colliders are matched by the same name fragments, so each collider child needs a wheel
		// with that fragment created in the loop above.
		for (int i = 0; i < wheelsCollider.childCount; i++) 
		{
			if (wheelsCollider.GetChild(i).name.Contains("FL"))
			{
				wheelFL.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
			}
			
			if (wheelsCollider.GetChild(i).name.Contains("FR"))
			{
				wheelFR.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
			}
			
			if (wheelsCollider.GetChild(i).name.Contains("RL"))
			{
				wheelRL.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
			}
			
			if (wheelsCollider.GetChild(i).name.Contains("RR"))
			{
				wheelRR.collider = wheelsCollider.GetChild(i).GetComponent<WheelCollider>();
			}
		}

		gameStart = true;

		// Move does nothing until this is set.
		carInitialized = true;
	}
	
	[System.Serializable]
	protected class Wheel
	{
		public Transform transform;
		public WheelCollider collider;
		/// <summary>
		/// Accumulated spin in degrees, applied as the x of the mesh's Euler rotation in
		/// WheelActions.
		/// </summary>
		public float rotationValue;
		public bool isOnAir;
		public Animation animation;

		public ParticleSystem dustParticleSystem;
	}

	public override void ChangeAnimation ()
	{	
		base.ChangeAnimation ();
	}

	/// <summary>
	/// Each suspension animation is looked up until found, started, and frozen at speed 0 so
	/// WheelActions can scrub its time directly; suspensionsReady is set only after all four are
	/// ready.
	/// </summary>
	IEnumerator ChangeSuspensionAnimation()
    {

		wheelFL.animation = GameObject.Find ("Truck_Suspension_FL").GetComponent<Animation> ();
		while (wheelFL.animation == null) 
		{
			wheelFL.animation = GameObject.Find ("Truck_Suspension_FL").GetComponent<Animation> ();
			yield return null;
		}
		wheelFL.animation.Play ();
		wheelFL.animation ["Suspension_Trucks"].speed = 0;
		
		wheelFR.animation = GameObject.Find ("Truck_Suspension_FR").GetComponent<Animation> ();
		while (wheelFR.animation == null) 
		{
			wheelFR.animation = GameObject.Find ("Truck_Suspension_FR").GetComponent<Animation> ();
			yield return null;
		}
		wheelFR.animation.Play ();
		wheelFR.animation ["Suspension_Trucks"].speed = 0;
		
		wheelRL.animation = GameObject.Find ("Truck_Suspension_BL").GetComponent<Animation> ();
		while (wheelRL.animation == null) 
		{
			wheelRL.animation = GameObject.Find ("Truck_Suspension_BL").GetComponent<Animation> ();
			yield return null;
		}
		wheelRL.animation.Play ();
		wheelRL.animation ["Suspension_Trucks"].speed = 0;
		
		wheelRR.animation = GameObject.Find ("Truck_Suspension_BR").GetComponent<Animation> ();
		while (wheelRR.animation == null) 
		{
			wheelRR.animation = GameObject.Find ("Truck_Suspension_BR").GetComponent<Animation> ();
			yield return null;
		}
		wheelRR.animation.Play ();
		wheelRR.animation ["Suspension_Trucks"].speed = 0;

		suspensionsReady = true;
	}
	
	public override void Move(UserInput _inputReader)
	{
		if(carInitialized && !LevelController.carDead)
		{
			// Starts the coroutine on every frame until suspensionsReady becomes true.
			if(!suspensionsReady)
			{
				StartCoroutine(ChangeSuspensionAnimation());
			}
			if(!playAnimationSuspension && suspensionsReady)
			{
				playAnimationSuspension = true;
				wheelFL.animation.Play ();
				wheelFL.animation ["Suspension_Trucks"].speed = 0;
				
				wheelFR.animation.Play ();
				wheelFR.animation ["Suspension_Trucks"].speed = 0;
				
				wheelRL.animation.Play ();
				wheelRL.animation ["Suspension_Trucks"].speed = 0;
				
				wheelRR.animation.Play ();
				wheelRR.animation ["Suspension_Trucks"].speed = 0;
			}

			base.Move (_inputReader);

			// Counted afresh each frame by the four WheelActions calls below.
			wheelsOnAir = 0;
			
			WheelActions(wheelFL);
			WheelActions(wheelFR);
			WheelActions(wheelRL);
			WheelActions(wheelRR);
			
			// A forced stop holds down and zeroes brakeTime after the wheels have run, so the 3 s
			// reverse threshold in WheelActions is never reached and the car keeps braking.
			if(LevelController.stopCar)
			{
				inputReader.down = true;
				brakeTime = 0;
			}
			else if(gameStart)
			{
				gameStart = false;
				inputReader.down = false;
			}
			CheckForFlips ();
			
			// Tilt input applies only with three or four wheels airborne, turning the body about
			// its x axis with a fixed torque in either direction.
			if (wheelsOnAir>2)
			{
				allowTilt = true;
				if(allowTilt)
				{
					
					if (inputReader.left)
					{
						carRigidbody.AddTorque(-100000,0,0);
					}
					if (inputReader.right)
					{
						carRigidbody.AddTorque(100000,0,0);
					}
				}
			}
			else
			{
				allowTilt = false;
			}
			carVelocity = carRigidbody.velocity.magnitude;
			
			engine.RPM = CalcEngineRPM();
			
			// Clamps the z component of the rotation quaternion, not an angle, to ±0.5; for a pure
			// z rotation that limits roll to 60°, and the y component is zeroed below.
			if(transform.rotation.z > 0.5f)
			{
				newZrotation = 0.5f;
			}
			else if(transform.rotation.z < -0.5f)
			{
				newZrotation = -0.5f;
			}
			else
			{
				newZrotation = transform.rotation.z;
			}
			
			// Keeps the car on x = 0, so it moves only along y and z.
			transform.position = new Vector3(0,transform.position.y,transform.position.z);
			transform.rotation = new Quaternion(transform.rotation.x,0,newZrotation,transform.rotation.w);
		}
	}

	/// <summary>
	/// Measures the car's offset from the LookAt point in the Y–Z plane, in degrees wrapped to
	/// 0–360. For example, dif = (0, -1, -0.7) gives atan2(-0.7, -1) ≈ -145°, stored as 215°, which
	/// arms flip. Then going above 320° scores a front flip worth 150 XP, and going below 30°
	/// scores a back flip worth 100 XP.
	/// </summary>
	void CheckForFlips()
	{
		Vector3 dif = transform.position - pctRef.position;
		float angle = Mathf.Atan2(dif.z,dif.y) * 180 / Mathf.PI;
		if(angle < 0) 
		{
			angle += 360;  
		}

		if(angle>210 && angle < 220 )
		{
			flip = true;
		}

		if(angle>320 && flip)
		{
			flip = false;
			print ("Front FLIP");
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Collect_Experience, false);
			LevelController.xpLocal += 150;
		}
		
		if(angle<30 && flip)
		{
			flip = false;
			print ("Back FLIP");
			LevelController.xpLocal += 100;
			Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Collect_Experience, false);
		}
	}

	/// <summary>
	/// Averages the rear colliders' rpm; 200 and 300 give 250.
	/// </summary>
	float CalcEngineRPM ()
	{
		return (wheelRL.collider.rpm + wheelRR.collider.rpm)*0.5f;
	}
	
	/// <summary>
	/// Empty hook called once per wheel in each WheelActions, before braking is worked out;
	/// subclasses may override it.
	/// </summary>
	public virtual void SlowDownCar()
	{
	}
	
	/// <summary>
	/// Runs per wheel, per frame: sets drive and brake torque from input, places the mesh on the
	/// ground or at full suspension drop, drives dust emission, counts airborne wheels, and poses
	/// the mesh with spin and steer.
	/// </summary>
	void WheelActions(Wheel wheel)
	{
		float engineTorque = 0;
		float brakeTorque = 0;
		float chassisRotationDif = 0;
		
		// Drive torque is dragForce only below maxRPM, so at the limit the wheel coasts.
		if (inputReader.up && engine.RPM < engine.maxRPM)
		{
			engineTorque = engine.dragForce;
		}
		else
		{
			engineTorque = 0;
		}
		
		SlowDownCar ();
		
		if (inputReader.down)
		{
			if (wheel == wheelFL)
			{
				brakeTime += Time.deltaTime;
			}
			
			// After more than 3 s of holding down, braking gives way to reverse torque of a
			// quarter of dragForce while RPM stays above -maxRPM/4; with maxRPM 1000, reverse
			// torque stops at -250 rpm.
			if(brakeTime > 3)
			{
				if(engine.RPM > -engine.maxRPM/4)
				{
					engineTorque =-engine.dragForce/4;
				}
			}
			else
			{
				brakeTorque = engine.brakeForce;
			}
		}
		else
		{
			brakeTime = 0;
		}	
		
		wheel.collider.motorTorque = engineTorque;
		wheel.collider.brakeTorque = brakeTorque;
		
		RaycastHit hit;
		Vector3 colliderCenterPoint = wheel.collider.transform.TransformPoint(wheel.collider.center);

		// The ray covers full suspension travel plus the radius, so a hit means the tire reaches
		// the ground; the mesh center is then set one radius above the hit point.
		if ( Physics.Raycast(colliderCenterPoint, -wheel.collider.transform.up, out hit, (wheel.collider.suspensionDistance + wheel.collider.radius)))
		{
			wheel.transform.position = hit.point + (wheel.collider.transform.up * wheel.collider.radius);
			Debug.DrawLine (wheel.collider.transform.position, (hit.point + (wheel.collider.transform.up * wheel.collider.radius)), Color.red);
			chassisRotationDif = Vector3.Distance(colliderCenterPoint, hit.point + (wheel.collider.transform.up * wheel.collider.radius));

			// Dust emits at 60 only when the wheel turns faster than 150 rpm and the body moves
			// along +z faster than 10; otherwise it is off.
			if(wheel.collider.rpm > 150)
            {
				if(carRigidbody.velocity.z > 10)
                {
					try
					{
						wheel.dustParticleSystem.emissionRate = 60;
					}
					catch
                    {
						Debug.Log("de odificat asta");
                    }
                }
                else
                {
					try
					{
						wheel.dustParticleSystem.emissionRate = 0;
					}
					catch
                    {
						Debug.Log("de odificat asta");
                    }
                }
            }
            else
            {
				try
				{
					wheel.dustParticleSystem.emissionRate = 0;
				}
				catch
                {
					Debug.Log("de odificat asta");
                }
            }
			wheel.isOnAir = false;
		}
		else
		{
			// With no ground, the mesh hangs at full suspension drop, so chassisRotationDif equals
			// suspensionDistance.
			wheel.transform.position = colliderCenterPoint - (wheel.collider.transform.up * (wheel.collider.suspensionDistance));
			Debug.DrawLine (colliderCenterPoint, colliderCenterPoint - (wheel.collider.transform.up * (wheel.collider.suspensionDistance)), Color.red);
			chassisRotationDif = Vector3.Distance(colliderCenterPoint, colliderCenterPoint - (wheel.collider.transform.up * (wheel.collider.suspensionDistance)));
			wheel.isOnAir  = true;
		
			try
			{
				wheel.dustParticleSystem.emissionRate = 0;
			}
			catch
            {
            }
			wheelsOnAir++;
		}

		if(suspensionsReady)
		{
			// Maps suspension travel to 0–10. For example, suspensionDistance 0.4 and a distance
			// of 0.1 give 10 - 2.5 = 7.5, so the time is 75% of the clip; full drop gives 0 and no
			// gap gives 10, the clip's end.
			float normalizedRotationValue = (10 - ((chassisRotationDif * 10) / wheel.collider.suspensionDistance));
			wheel.animation ["Suspension_Trucks"].time = wheel.animation ["Suspension_Trucks"].length / 10 * normalizedRotationValue;	
		}
		wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler(wheel.rotationValue, wheel.collider.steerAngle, 0);
		// rpm × 6 is degrees per second (360/60), so 100 rpm adds 600° of spin per second.
		wheel.rotationValue += wheel.collider.rpm * 6 * Time.deltaTime;
	}
}

/// <summary>
/// Holds a wheel car's torque and brake forces, its RPM limit and its current RPM; the constructor
/// leaves RPM at 0 until Move writes it.
/// </summary>
public class WheelCarProperties
{
	public float dragForce;
	public float brakeForce;
	public float maxRPM;
	public float RPM;
	public WheelCarProperties (float _dragForce, float _brakeForce, float _maxRPM)
	{
		dragForce = _dragForce;
		brakeForce = _brakeForce;
		maxRPM = _maxRPM;
	}
}
