/*
 * Turns on-screen transform button presses into transform requests and ignores further presses
 * until the transform animation finishes. A coroutine waits frame by frame until LevelController
 * returns both the player input controller and the transform controller, then subscribes to
 * onCarAnimationComplete. BeginTransform unsubscribes ChangeCar, and AnimationComplete subscribes
 * it again, so each press starts at most one transform.
 */
using UnityEngine;
using System.Collections;

public class CarTransformManager : MonoBehaviour
{	
	Keys currentKey = Keys.transformTruck;
	
	IPlayerInput playerInputController;
	
	TransformController transformController;

	/// <summary>
	/// Static, so it is shared by every instance; the key mapping is truck 0, gun 1, drill 2,
	/// helicopter 3.
	/// </summary>
	public static int currentTransform;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(InitializeCarTransformManager());
	}

	IEnumerator InitializeCarTransformManager()
	{
		playerInputController = Singleton<LevelController>.Instance.GetPlayerInputController();
		
		while (playerInputController == null) 
		{
			playerInputController = Singleton<LevelController>.Instance.GetPlayerInputController();
			
			yield return null;
		}

		transformController = Singleton<LevelController>.Instance.GetTransformController();
		
		while (transformController == null) 
		{
			transformController = Singleton<LevelController>.Instance.GetTransformController();
			
			yield return null;
		}

		TransformController.onCarAnimationComplete += AnimationComplete;
	}

	public void EnableCarTransformManager()
	{
		playerInputController.onScreenControllClicked += ChangeCar;
	}
	
	public void DisableCarTransformManager()
	{
		playerInputController.onScreenControllClicked -= ChangeCar;
	}

	void OnDestroy()
	{
		TransformController.onCarAnimationComplete -= AnimationComplete;

		// The field is still null if the object is destroyed before the coroutine found the input
		// controller.
		if (playerInputController != null)
		{
			DisableCarTransformManager();
		}

	}

	void AnimationComplete(int currentTransform)
	{
		EnableCarTransformManager();
	}

	/// <summary>
	/// Other keys are ignored; currentTransform is updated only after BeginTransform returns, so
	/// during StartNewTransform it still holds the previous number.
	/// </summary>
	void ChangeCar(Keys key)
	{
		
		if(key == Keys.transformTruck){
		
			BeginTransform(0);
			currentTransform = 0;
		}
		if(key == Keys.transformDrill){
		
			BeginTransform(2);
			currentTransform = 2;
		}
		if(key == Keys.transformGun){
			
			BeginTransform(1);
			currentTransform = 1;
		}
		if(key == Keys.Helicopter){
			
			BeginTransform(3);
			currentTransform = 3;
		}
	}
	
	public void BeginTransform(int transformNumber)
	{
		transformController.StartNewTransform(transformNumber, false);
		
		// Further presses are ignored until AnimationComplete re-subscribes ChangeCar.
		DisableCarTransformManager();
	}

}
