/*
 * Places a chase camera on its own transform each frame, offset from a target by a distance,
 * height, z offset and rotation. The distance follows car speed, and the other three are blended
 * between per-camera minimum and maximum presets. A startup coroutine waits for the level's
 * services, then tweens the working limits to preset 0 and subscribes to the car-animation event,
 * which turns on camera switching from player input. A switch tweens the limits over one second
 * through a tween manager that calls methods named by string. In slow motion it first tweens to
 * separate presets and plays a holder animation before applying the chosen camera. A downward
 * raycast against the "T4MObj" layer lifts the camera off terrain, and the game-wide slow-motion
 * flag picks whether the camera moves in Update or LateUpdate.
 */
using System.Collections;
using UnityEngine;

public class InGameCameraManager : MonoBehaviour
{
	public static bool cameraAnimationComplete;

	/// <summary>
	/// Followed transform; Update and LateUpdate do nothing while it is null.
	/// </summary>
	public Transform target;

	/// <summary>
	/// Its Camera's fieldOfView is tweened on every switch, and its AlignCamera is turned off while
	/// the holder animation plays.
	/// </summary>
	public Transform cameraRef;

	/// <summary>
	/// Holds the Animator and AlignCamera that the slow-motion sequence switches between.
	/// </summary>
	public Transform cameraHolder;

	private Vector3 wantedPosition;

	public bool isTesting;

	/// <summary>
	/// Current offset along world X, eased toward a speed-based target and clamped to [minDistance,
	/// maxDistance] each frame; in test mode it is read as set.
	/// </summary>
	public float distance;

	/// <summary>
	/// Added to the target's Y, less pointOfCollision, to place the camera.
	/// </summary>
	public float height;

	/// <summary>
	/// Added to the target's Z; despite the name it is not an X offset.
	/// </summary>
	public float xPoz;

	/// <summary>
	/// Only x and y are recomputed by the blending code; z keeps whatever value it was given.
	/// </summary>
	public Vector3 rotation;

	/// <summary>
	/// Where distance sits between its limits, 0 at minDistance and 1 at maxDistance, used to blend
	/// height, xPoz and rotation.
	/// </summary>
	private float percent;

	private float frames;

	private float maxFrames;

	/// <summary>
	/// Working limits that the movement methods read, moved toward a preset by the one-second
	/// tweens.
	/// </summary>
	private float maxDistance;

	private float maxHeight;

	private float maxXPoz;

	private Vector3 maxRotation;

	private float minDistance;

	private float minHeight;

	private float minXPoz;

	private Vector3 minRotation;

	/// <summary>
	/// Per-camera presets indexed by camera number 0 to 3, the range ChangeCamera can produce, so
	/// each array needs at least four entries.
	/// </summary>
	public float[] FieldOfView;

	public float[] MinDistance;

	public float[] MaxDistance;

	public float[] MinHeight;

	public float[] MaxHeight;

	public float[] MinXpoz;

	public float[] MaxXpoz;

	public Vector3[] MaxRotation;

	public Vector3[] MinRotation;

	/// <summary>
	/// Presets tweened to during the slow-motion step, before the chosen camera's own presets are
	/// applied.
	/// </summary>
	public float FieldOfViewSlowMotion;

	public float MinDistanceSlowMotion;

	public float MaxDistanceSlowMotion;

	public float MinHeightSlowMotion;

	public float MaxHeightSlowMotion;

	public float MinXpozSlowMotion;

	public float MaxXpozSlowMotion;

	public Vector3 MaxRotationSlowMotion;

	public Vector3 MinRotationSlowMotion;

	/// <summary>
	/// Car velocity that maps to maxDistance; set to 20 during initialization.
	/// </summary>
	private float maxSpeed;

	/// <summary>
	/// Multiplier on Time.deltaTime for every Lerp here; Mathf.Lerp clamps t to 1, so at the
	/// transition value of 155 and a 60 fps frame (155 × 0.0167 ≈ 2.6) values snap to their target
	/// each frame.
	/// </summary>
	private float cameraSpeed;

	/// <summary>
	/// Speed tweened to during a switch: 25 if slow motion was on at initialization, else 155.
	/// </summary>
	private float cameraSpeedInTransition;

	/// <summary>
	/// Speed to restore when a switch completes.
	/// </summary>
	private float oldCameraSpeed;

	/// <summary>
	/// Selects the movement method: 0 truck, 1 drill, 2 armed truck, any other value chopper.
	/// </summary>
	internal int activeCamera;

	/// <summary>
	/// While true, the frame update only eases toward the minimum limits instead of running the
	/// per-camera movement.
	/// </summary>
	private bool transitionIsActive;

	private ITweenAnimation tween;

	private IPlayerInput playerInputController;

	private TransformController transformController;

	private ICar playerController;

	private bool cameraManagerInitialized;

	private float rotateSteps;

	private float timeToRevert;

	private Transform cameraRotate;

	private Transform objForCameraRotate;

	private Vector3 newAngle;

	private Vector3 newPosition;

	/// <summary>
	/// Zero or negative; subtracted from the camera height, so a negative value lifts the camera
	/// clear of terrain.
	/// </summary>
	private float pointOfCollision;

	private float pointOfCollisionTemp;

	private bool setCameraFinish;

	private Vector3 initialPoz
	{
		get;
		set;
	}

	private void Start()
	{
		base.StartCoroutine(InitializeInGameCameraManager());
	}

	/// <summary>
	/// Each wait loop polls once per frame until its service exists, so initialization can take
	/// several frames; the logs for missing scene objects repeat every frame until the object
	/// appears. cameraManagerInitialized is set last, so the update methods stay idle until
	/// everything here is ready.
	/// </summary>
	private IEnumerator InitializeInGameCameraManager()
	{
		setCameraFinish = false;
		transformController = Singleton<LevelController>.Instance.GetTransformController();
		while (transformController == null)
		{
			transformController = Singleton<LevelController>.Instance.GetTransformController();
			yield return null;
		}
		tween = Singleton<GameManager>.Instance.GetTweenAnimationManager();
		while (tween == null)
		{
			tween = Singleton<GameManager>.Instance.GetTweenAnimationManager();
			yield return null;
		}
		playerInputController = Singleton<LevelController>.Instance.GetPlayerInputController();
		while (playerInputController == null)
		{
			playerInputController = Singleton<LevelController>.Instance.GetPlayerInputController();
			yield return null;
		}
		while (playerController == null)
		{
			playerController = Singleton<LevelController>.Instance.GetPlayerController();
			yield return null;
		}
		cameraRotate = GameObject.Find("Main Camera")?.transform;
		while (cameraRotate == null)
		{
			cameraRotate = GameObject.Find("Main Camera")?.transform;
			Debug.LogError("cameraRotate Not Found");
			yield return null;
		}
		objForCameraRotate = GameObject.Find("ObjForRaycastCamera")?.transform;
		while (objForCameraRotate == null)
		{
			objForCameraRotate = GameObject.Find("ObjForRaycastCamera")?.transform;
			Debug.LogError("ObjForRaycastCamera Not Found");
			yield return null;
		}
		// cameraSpeedInTransition is fixed here from the slow-motion flag at startup; later
		// changes to that flag do not update it.
		maxFrames = 5f;
		maxSpeed = 20f;
		cameraSpeed = 1f;
		if (GameManager.useSlowMotion)
		{
			cameraSpeedInTransition = 25f;
		}
		else
		{
			cameraSpeedInTransition = 155f;
		}
		SetInitialCameraPosition();
		// Tweens from the current values to preset 0; the speed tween ends in
		// CameraTransitionComplete, which restores cameraSpeed to 1.
		SetCameraValues(0);
		initialPoz = cameraHolder.transform.position;
		// Camera switching is not enabled here; it waits for this event, and OnDestroy removes the
		// handler.
		TransformController.onCarAnimationComplete += AnimationComplete;
		cameraManagerInitialized = true;
	}

	private void EnableInGameCameraManager()
	{
		// ChangeCamera removes this handler again, so only one switch is accepted per
		// car-animation completion.
		playerInputController.onScreenControllClicked += ChangeCamera;
	}

	private void DIsableInGameCameraManager()
	{
		playerInputController.onScreenControllClicked -= ChangeCamera;
	}

	private void OnDestroy()
	{
		// Removing a handler that was never added is a no-op for C# events, so this is harmless if
		// initialization never finished.
		TransformController.onCarAnimationComplete -= AnimationComplete;
		if (playerInputController != null)
		{
			DIsableInGameCameraManager();
		}
	}

	private void AnimationComplete(int currentTransform)
	{
		EnableInGameCameraManager();
	}

	private void SetInitialCameraPosition()
	{
		minDistance = MinDistance[0];
		maxDistance = MaxDistance[0];
		minHeight = MinHeight[0];
		maxHeight = MaxHeight[0];
		minXPoz = MinXpoz[0];
		maxXPoz = MaxXpoz[0];
		minRotation = MinRotation[0];
		maxRotation = MaxRotation[0];
	}

	/// <summary>
	/// Tweens the limits, FOV and speed back to preset 0 whatever cameraNumber is, and ends the
	/// speed tween with "OnCompleteTween" instead of CameraTransitionComplete.
	/// </summary>
	public void SetCameraValuesFinish(int cameraNumber)
	{
		oldCameraSpeed = cameraSpeed;
		float time = 1f;
		tween.ValueTo(cameraRef.camera.fieldOfView, FieldOfView[0], time, "UpdateCameraFOV", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minDistance, MinDistance[0], time, "OnTweenUpdateMinDistance", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxDistance, MaxDistance[0], time, "OnTweenUpdateMaxDistance", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minHeight, MinHeight[0], time, "OnTweenUpdateMinHeight", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxHeight, MaxHeight[0], time, "OnTweenUpdateMaxHeight", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minXPoz, MinXpoz[0], time, "OnTweenUpdateMinXpoz", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxXPoz, MaxXpoz[0], time, "OnTweenUpdateMaxXpoz", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minRotation, MinRotation[0], time, "OnTweenUpdateMinRotation", base.gameObject);
		tween.ValueTo(maxRotation, MaxRotation[0], time, "OnTweenUpdateMaxRotation", base.gameObject);
		tween.ValueTo(cameraSpeed, cameraSpeedInTransition, time, "UpdateCameraSpeed", base.gameObject, null, "OnCompleteTween");
	}

	/// <summary>
	/// Starts ten parallel one-second tweens from the current working values to preset
	/// cameraNumber. Each update callback is named by string, so renaming one of the OnTweenUpdate
	/// methods means changing these strings too. Only the speed tween calls
	/// CameraTransitionComplete on this object, which clears transitionIsActive and puts
	/// cameraSpeed back to the value saved in oldCameraSpeed.
	/// </summary>
	public void SetCameraValues(int cameraNumber)
	{
		oldCameraSpeed = cameraSpeed;
		float time = 1f;
		tween.ValueTo(cameraRef.camera.fieldOfView, FieldOfView[cameraNumber], time, "UpdateCameraFOV", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minDistance, MinDistance[cameraNumber], time, "OnTweenUpdateMinDistance", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxDistance, MaxDistance[cameraNumber], time, "OnTweenUpdateMaxDistance", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minHeight, MinHeight[cameraNumber], time, "OnTweenUpdateMinHeight", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxHeight, MaxHeight[cameraNumber], time, "OnTweenUpdateMaxHeight", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minXPoz, MinXpoz[cameraNumber], time, "OnTweenUpdateMinXpoz", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxXPoz, MaxXpoz[cameraNumber], time, "OnTweenUpdateMaxXpoz", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minRotation, MinRotation[cameraNumber], time, "OnTweenUpdateMinRotation", base.gameObject);
		tween.ValueTo(maxRotation, MaxRotation[cameraNumber], time, "OnTweenUpdateMaxRotation", base.gameObject);
		tween.ValueTo(cameraSpeed, cameraSpeedInTransition, time, "UpdateCameraSpeed", base.gameObject, base.gameObject, "CameraTransitionComplete");
	}

	/// <summary>
	/// Same sequence as SetCameraValues with the slow-motion presets; its completion starts the
	/// holder animation instead of ending the transition.
	/// </summary>
	private void SetCameraValuesForSlowMotion()
	{
		oldCameraSpeed = cameraSpeed;
		float time = 1f;
		tween.ValueTo(cameraRef.camera.fieldOfView, FieldOfViewSlowMotion, time, "UpdateCameraFOV", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minDistance, MinDistanceSlowMotion, time, "OnTweenUpdateMinDistance", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxDistance, MaxDistanceSlowMotion, time, "OnTweenUpdateMaxDistance", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minHeight, MinHeightSlowMotion, time, "OnTweenUpdateMinHeight", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxHeight, MaxHeightSlowMotion, time, "OnTweenUpdateMaxHeight", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minXPoz, MinXpozSlowMotion, time, "OnTweenUpdateMinXpoz", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(maxXPoz, MaxXpozSlowMotion, time, "OnTweenUpdateMaxXpoz", base.gameObject, null, "OnCompleteTween");
		tween.ValueTo(minRotation, MinRotationSlowMotion, time, "OnTweenUpdateMinRotation", base.gameObject);
		tween.ValueTo(maxRotation, MaxRotationSlowMotion, time, "OnTweenUpdateMaxRotation", base.gameObject);
		tween.ValueTo(cameraSpeed, cameraSpeedInTransition, time, "UpdateCameraSpeed", base.gameObject, base.gameObject, "CameraTransitionCompleteSlowMotion");
	}

	/// <summary>
	/// Callbacks the tween manager invokes by name each tween step; they only store the
	/// interpolated value.
	/// </summary>
	private void UpdateCameraFOV(float value)
	{
		cameraRef.camera.fieldOfView = value;
	}

	private void UpdateCameraSpeed(float value)
	{
		cameraSpeed = value;
	}

	private void OnTweenUpdateMinDistance(float value)
	{
		minDistance = value;
	}

	private void OnTweenUpdateMaxDistance(float value)
	{
		maxDistance = value;
	}

	private void OnTweenUpdateMinHeight(float value)
	{
		minHeight = value;
	}

	private void OnTweenUpdateMaxHeight(float value)
	{
		maxHeight = value;
	}

	private void OnTweenUpdateMinXpoz(float value)
	{
		minXPoz = value;
	}

	private void OnTweenUpdateMaxXpoz(float value)
	{
		maxXPoz = value;
	}

	private void OnTweenUpdateMinRotation(Vector3 value)
	{
		minRotation = value;
	}

	private void OnTweenUpdateMaxRotation(Vector3 value)
	{
		maxRotation = value;
	}

	/// <summary>
	/// Ends the slow-motion sequence: hands the holder back to AlignCamera and tweens to the chosen
	/// camera's presets. SetCameraValues overwrites oldCameraSpeed with the current speed, which is
	/// still the transition speed here, so the earlier value is saved and put back.
	/// CameraTransitionComplete then restores the pre-switch speed.
	/// </summary>
	public void CameraAnimationComplete()
	{
		cameraHolder.GetComponent<Animator>().SetTrigger("StopCameraAnimation");
		cameraHolder.GetComponent<Animator>().enabled = false;
		cameraHolder.GetComponent<AlignCamera>().enabled = true;
		cameraRef.GetComponent<AlignCamera>().enabled = true;
		Debug.Log("CameraAnimationComplete");
		transitionIsActive = true;
		float speed = oldCameraSpeed;
		SetCameraValues(activeCamera);
		oldCameraSpeed = speed;
	}

	private void CameraTransitionCompleteSlowMotion()
	{
		// Animator speed is divided by timeScale so the animation plays at real-time rate: at the
		// timeScale of 0.5 set by ChangeCameraForSlowMotion, speed is 2.
		cameraRef.GetComponent<AlignCamera>().enabled = false;
		cameraHolder.GetComponent<Animator>().enabled = true;
		cameraHolder.GetComponent<Animator>().speed = 1f / Time.timeScale;
		cameraHolder.GetComponent<Animator>().SetTrigger("StartCameraAnimation");
	}

	private void CameraTransitionComplete()
	{
		cameraSpeed = oldCameraSpeed;
		transitionIsActive = false;
	}

	/// <summary>
	/// A key that matches none of the four cases keeps camera 0. Setting useSlowMotion moves all
	/// camera work from LateUpdate to Update from this point on.
	/// </summary>
	public void ChangeCamera(Keys key)
	{
		int cameraNumber = 0;
		if (key == Keys.transformTruck)
		{
			cameraNumber = 0;
		}
		if (key == Keys.transformDrill)
		{
			cameraNumber = 1;
		}
		if (key == Keys.transformGun)
		{
			cameraNumber = 2;
		}
		if (key == Keys.Helicopter)
		{
			cameraNumber = 3;
		}
		DIsableInGameCameraManager();
		transitionIsActive = true;
		activeCamera = cameraNumber;
		GameManager.useSlowMotion = true;
		if (GameManager.useCameraMotion)
		{
			ChangeCameraForSlowMotion(cameraNumber);
		}
		else
		{
			SetCameraValues(cameraNumber);
		}
	}

	/// <summary>
	/// Halves timeScale and tweens to the slow-motion presets when camera motion is enabled,
	/// otherwise tweens straight to the chosen camera.
	/// </summary>
	public void ChangeCameraForSlowMotion(int cameraNumber)
	{
		transitionIsActive = true;
		activeCamera = cameraNumber;
		if (GameManager.useCameraMotion)
		{
			Time.timeScale = 0.5f;
			Debug.Log("ChangeCameraForSlowMotion");
			SetCameraValuesForSlowMotion();
		}
		else
		{
			SetCameraValues(cameraNumber);
		}
	}

	/// <summary>
	/// Eases distance toward carVelocity × maxDistance / maxSpeed, clamps it, then blends the other
	/// values from it. With min 2, max 8 and velocity 10, the target is 10 × 8 / 20 = 4; once
	/// there, percent = (4 − 2) / 6 ≈ 0.33, so height lies a third of the way from minHeight to
	/// maxHeight. MinDistance and MaxDistance must differ, otherwise percent divides by zero.
	/// </summary>
	private void TruckCameraMovement()
	{
		distance = Mathf.Lerp(distance, WheelCar.carVelocity * maxDistance / maxSpeed, cameraSpeed * Time.deltaTime);
		if (distance < minDistance)
		{
			distance = minDistance;
		}
		if (distance > maxDistance)
		{
			distance = maxDistance;
		}
		percent = (distance - minDistance) / (maxDistance - minDistance);
		height = minHeight + (maxHeight - minHeight) * percent;
		xPoz = minXPoz + (maxXPoz - minXPoz) * percent;
		rotation.x = minRotation.x + (maxRotation.x - minRotation.x) * percent;
		rotation.y = minRotation.y + (maxRotation.y - minRotation.y) * percent;
		wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height - pointOfCollision, target.transform.position.z + xPoz);
		base.transform.position = wantedPosition;
		base.transform.localEulerAngles = rotation;
	}

	/// <summary>
	/// Updates only distance; height, xPoz and rotation keep the values they last held.
	/// </summary>
	public void DrillCameraMovement()
	{
		distance = Mathf.Lerp(distance, WheelCar.carVelocity * maxDistance / maxSpeed, cameraSpeed * Time.deltaTime);
		if (distance < minDistance)
		{
			distance = minDistance;
		}
		if (distance > maxDistance)
		{
			distance = maxDistance;
		}
		wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height - pointOfCollision, target.transform.position.z + xPoz);
		base.transform.position = wantedPosition;
		base.transform.localEulerAngles = rotation;
	}

	/// <summary>
	/// Same as DrillCameraMovement, with height, xPoz and rotation left unchanged.
	/// </summary>
	private void ArmedTruckCameraMovement()
	{
		distance = Mathf.Lerp(distance, WheelCar.carVelocity * maxDistance / maxSpeed, cameraSpeed * Time.deltaTime);
		if (distance < minDistance)
		{
			distance = minDistance;
		}
		if (distance > maxDistance)
		{
			distance = maxDistance;
		}
		wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height - pointOfCollision, target.transform.position.z + xPoz);
		base.transform.position = new Vector3(wantedPosition.x, wantedPosition.y, wantedPosition.z);
		base.transform.localEulerAngles = rotation;
	}

	private void ChopperCameraMovement()
	{
		// Writes the shared WheelCar.carVelocity, so distance eases toward 0 and is clamped to
		// minDistance, percent is 0 and every blended value sits at its minimum.
		WheelCar.carVelocity = 0f;
		distance = Mathf.Lerp(distance, WheelCar.carVelocity * maxDistance / maxSpeed, cameraSpeed * Time.deltaTime);
		if (distance < minDistance)
		{
			distance = minDistance;
		}
		if (distance > maxDistance)
		{
			distance = maxDistance;
		}
		percent = (distance - minDistance) / (maxDistance - minDistance);
		height = minHeight + (maxHeight - minHeight) * percent;
		xPoz = minXPoz + (maxXPoz - minXPoz) * percent;
		rotation.x = minRotation.x + (maxRotation.x - minRotation.x) * percent;
		rotation.y = minRotation.y + (maxRotation.y - minRotation.y) * percent;
		wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height - pointOfCollision, target.transform.position.z + xPoz);
		base.transform.position = wantedPosition;
		base.transform.localEulerAngles = rotation;
	}

	/// <summary>
	/// Eases every offset toward its minimum limit and ignores pointOfCollision, so any terrain
	/// lift drops during a transition.
	/// </summary>
	private void CameraTransitionPart1()
	{
		distance = Mathf.Lerp(distance, minDistance, cameraSpeed * Time.deltaTime);
		height = Mathf.Lerp(height, minHeight, cameraSpeed * Time.deltaTime);
		xPoz = Mathf.Lerp(xPoz, minXPoz, cameraSpeed * Time.deltaTime);
		rotation.x = Mathf.Lerp(rotation.x, minRotation.x, cameraSpeed * Time.deltaTime);
		rotation.y = Mathf.Lerp(rotation.y, minRotation.y, cameraSpeed * Time.deltaTime);
		wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height, target.transform.position.z + xPoz);
		base.transform.position = wantedPosition;
		base.transform.localEulerAngles = rotation;
	}

	/// <summary>
	/// Same steps as CameraTransitionPart1.
	/// </summary>
	private void CameraTransitionPart2()
	{
		distance = Mathf.Lerp(distance, minDistance, cameraSpeed * Time.deltaTime);
		height = Mathf.Lerp(height, minHeight, cameraSpeed * Time.deltaTime);
		xPoz = Mathf.Lerp(xPoz, minXPoz, cameraSpeed * Time.deltaTime);
		rotation.x = Mathf.Lerp(rotation.x, minRotation.x, cameraSpeed * Time.deltaTime);
		rotation.y = Mathf.Lerp(rotation.y, minRotation.y, cameraSpeed * Time.deltaTime);
		wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height, target.transform.position.z + xPoz);
		base.transform.position = wantedPosition;
		base.transform.localEulerAngles = rotation;
	}

	/// <summary>
	/// Casts 1.5 units straight down from the camera. A hit lies above the ray's end, so camera Y −
	/// 1.5 − hit Y is negative: with the camera at 10 and ground at 9 it is −0.5, lifting the
	/// camera by 0.5. A new hit only replaces a higher value, so the lift never drops while terrain
	/// stays under the ray. With no hit it eases back toward 0.
	/// </summary>
	private void CheckCameraAltitude()
	{
		pointOfCollisionTemp = base.transform.position.y - 1.5f;
		RaycastHit hitInfo;
		Ray ray = new Ray(base.transform.position, new Vector3(base.transform.position.x, base.transform.position.y - 1.5f, base.transform.position.z) - base.transform.position);
		Debug.DrawLine(ray.origin, new Vector3(base.transform.position.x, base.transform.position.y - 1.5f, base.transform.position.z), Color.green);
		float rayLength = Vector3.Distance(base.transform.position, new Vector3(base.transform.position.x, base.transform.position.y - 1.5f, base.transform.position.z));
		if (Physics.Raycast(ray, out hitInfo, rayLength, 1 << LayerMask.NameToLayer("T4MObj")))
		{
			if (pointOfCollisionTemp - hitInfo.point.y < pointOfCollision)
			{
				pointOfCollision = base.transform.position.y - 1.5f - hitInfo.point.y;
			}
			Debug.DrawLine(ray.origin, new Vector3(base.transform.position.x, base.transform.position.y - 1.5f, base.transform.position.z), Color.red);
		}
		else
		{
			pointOfCollision = Mathf.Lerp(pointOfCollision, 0f, Time.deltaTime * cameraSpeed);
		}
	}

	/// <summary>
	/// Keeps a clear line from the target to a point 1 unit above the helper object. While that
	/// line is blocked, it turns the helper and the Main Camera 1 degree per call around the target
	/// about world Z. The revert timer is reset to 1 second on each block. Once the line is clear
	/// and the timer has run out, it tests whether stepping the helper back 1 degree stays clear.
	/// If so, both ease their local position and angles toward zero; if not, the step is undone and
	/// the timer restarts.
	/// </summary>
	private void CheckCameraRaycast()
	{
		Ray ray = new Ray(target.position, new Vector3(objForCameraRotate.position.x, objForCameraRotate.position.y + 1f, objForCameraRotate.position.z) - target.position);
		float rayLength = Vector3.Distance(target.position, objForCameraRotate.position);
		Debug.DrawLine(ray.origin, new Vector3(objForCameraRotate.position.x, objForCameraRotate.position.y + 1f, objForCameraRotate.position.z), Color.blue);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo, rayLength, 1 << LayerMask.NameToLayer("T4MObj")))
		{
			Debug.DrawLine(ray.origin, new Vector3(objForCameraRotate.position.x, objForCameraRotate.position.y + 1f, objForCameraRotate.position.z), Color.red);
			objForCameraRotate.RotateAround(target.position, Vector3.forward, 1f);
			cameraRotate.RotateAround(target.position, Vector3.forward, 1f);
			rotateSteps += 1f;
			timeToRevert = 1f;
		}
		else
		{
			newPosition = cameraRotate.localPosition;
			newAngle = cameraRotate.localEulerAngles;
			if (cameraRotate.localPosition.x > 0f)
			{
				timeToRevert -= Time.deltaTime;
				if (timeToRevert < 0f)
				{
					objForCameraRotate.RotateAround(target.position, Vector3.forward, -1f);
					Ray revertRay = new Ray(target.position, new Vector3(objForCameraRotate.position.x, objForCameraRotate.position.y + 1f, objForCameraRotate.position.z) - target.position);
					float revertRayLength = Vector3.Distance(target.position, objForCameraRotate.position);
					if (!Physics.Raycast(revertRay, out hitInfo, revertRayLength, 1 << LayerMask.NameToLayer("T4MObj")))
					{
						newAngle.x = Mathf.LerpAngle(newAngle.x, 0f, Time.deltaTime * cameraSpeed);
						newAngle.y = Mathf.LerpAngle(newAngle.y, 0f, Time.deltaTime * cameraSpeed);
						newAngle.z = Mathf.LerpAngle(newAngle.z, 0f, Time.deltaTime * cameraSpeed);
						newPosition.x = Mathf.Lerp(newPosition.x, 0f, Time.deltaTime * cameraSpeed);
						newPosition.y = Mathf.Lerp(newPosition.y, 0f, Time.deltaTime * cameraSpeed);
						newPosition.z = Mathf.Lerp(newPosition.z, 0f, Time.deltaTime * cameraSpeed);
						cameraRotate.localPosition = newPosition;
						cameraRotate.localEulerAngles = newAngle;
						objForCameraRotate.localPosition = newPosition;
						objForCameraRotate.localEulerAngles = newAngle;
					}
					else
					{
						objForCameraRotate.RotateAround(target.position, Vector3.forward, 1f);
						timeToRevert = 1f;
					}
				}
			}
			else
			{
				cameraRotate.localPosition = Vector3.zero;
				cameraRotate.localEulerAngles = Vector3.zero;
				objForCameraRotate.localPosition = Vector3.zero;
				objForCameraRotate.localEulerAngles = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Runs only when slow motion is off; Update has the same body gated the other way, so exactly
	/// one of them moves the camera each frame. Test mode places the camera from the public offsets
	/// with no raycast or blending.
	/// </summary>
	private void LateUpdate()
	{
		if (!GameManager.useSlowMotion && target != null)
		{
			if (cameraManagerInitialized)
			{
				if (isTesting)
				{
					wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height, target.transform.position.z + xPoz);
					base.transform.position = wantedPosition;
					base.transform.localEulerAngles = rotation;
				}
				else if (!transitionIsActive)
				{
					if (activeCamera == 0)
					{
						CheckCameraAltitude();
						TruckCameraMovement();
					}
					else if (activeCamera == 1)
					{
						CheckCameraAltitude();
						DrillCameraMovement();
					}
					else if (activeCamera == 2)
					{
						CheckCameraAltitude();
						ArmedTruckCameraMovement();
					}
					else
					{
						CheckCameraAltitude();
						ChopperCameraMovement();
					}
				}
				else
				{
					CameraTransitionPart1();
				}
			}
		}
	}

	/// <summary>
	/// Mirror of LateUpdate used once slow motion is on, which ChangeCamera turns on at every
	/// switch.
	/// </summary>
	private void Update()
	{
		if (GameManager.useSlowMotion && target != null)
		{
			if (cameraManagerInitialized)
			{
				if (isTesting)
				{
					wantedPosition = new Vector3(target.transform.position.x + distance, target.transform.position.y + height, target.transform.position.z + xPoz);
					base.transform.position = wantedPosition;
					base.transform.localEulerAngles = rotation;
				}
				else if (!transitionIsActive)
				{
					if (activeCamera == 0)
					{
						CheckCameraAltitude();
						TruckCameraMovement();
					}
					else if (activeCamera == 1)
					{
						CheckCameraAltitude();
						DrillCameraMovement();
					}
					else if (activeCamera == 2)
					{
						CheckCameraAltitude();
						ArmedTruckCameraMovement();
					}
					else
					{
						CheckCameraAltitude();
						ChopperCameraMovement();
					}
				}
				else
				{
					CameraTransitionPart1();
				}
			}
		}
	}
}
