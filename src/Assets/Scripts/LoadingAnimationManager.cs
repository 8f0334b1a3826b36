/*
 * Runs a loading-screen sequence as a chain of animator states polled each frame. LoadPrefab,
 * reached through StartInterfaceTransition, builds the loading prefab and after a delay starts
 * both animators; once the logo animator enters its reverse state, the positive event fires.
 * ContinueInterfaceTransition then arms a wait for the logo to reach Idle, which starts the
 * loading prefab's reverse animation. When that animator is Idle again, the negative event fires
 * and the prefab is destroyed. Each flag is cleared before its step runs, so each step fires once
 * per arming.
 */
using UnityEngine;

public class LoadingAnimationManager : MonoBehaviour,ILoadingAnimation
{
	ITweenAnimation tween;
	GameObject loadingPrefab;
	LoadingDirection dir;
	
	float textureDimensionX;
	float textureDimensionY;
	
	SpriteRenderer	loadingTexture;

	Animator loadingAnimator;
	Animator logoAnimator;

	bool loadingStarted = false;
	bool endLoadingStarted=false;
	bool canDestroy = false;

	public event PositiveTransitionDone onPositiveTransitionDone;
	public event NegativeTransitionDone onNegativeTransitionDone;
	
	
	public void TriggerPositiveTransitionDoneEvent()
	{
		if (onPositiveTransitionDone != null)
		{
			onPositiveTransitionDone();
		}	
	}	
	
	public void TriggerNegativeTransitionDoneEvent()
	{
		if (onNegativeTransitionDone != null)
		{
			onNegativeTransitionDone();
		}
	}
	
	public void LoadPrefab(LoadingDirection direction)
	{
		// Auto defers to the game-wide default direction; any other value is used as given.
		if (direction == LoadingDirection.Auto)
			dir = Singleton<GameManager>.Instance.defaultDirection;
		else
			dir = direction;
		
		tween = Singleton<GameManager>.Instance.GetTweenAnimationManager();
		
		loadingPrefab = Instantiate(Resources.Load("Loading/" + PopupNames.LoadingPrefab)) as GameObject;
		loadingTexture = loadingPrefab.transform.FindChild("LoadingBackground").GetComponent<SpriteRenderer>();
		loadingAnimator = loadingPrefab.GetComponent<Animator>();
		logoAnimator = GameObject.Find("Logo").GetComponent<Animator>();

		GameObject.Find("LoadingText").renderer.material.color = new Color(1,1,1,0);
		// Invoke runs on scaled time, so a time scale of zero would keep StartAnimation from ever
		// running.
		Time.timeScale = 1;
		Invoke("StartAnimation",1.1f);
	}

	void Update()
	{
		if (loadingStarted)
		{
			if (logoAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.LoadingLogoReverse"))
			{
				loadingStarted = false;
				MakePositiveTransition();
			}
		}
		if (endLoadingStarted)
		{
			if (logoAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
			{
				endLoadingStarted = false;
				StartReverseAnimation();
			}
		}
		if (canDestroy)
		{
			// The prefab is destroyed only after the negative event, so handlers run while it
			// still exists.
			if (loadingAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"))
			{
				canDestroy = false;
				MakeNegativeTransition();
			}
		}
	}




	void StartAnimation()
	{
		loadingAnimator.SetTrigger("StartAnimation");
		logoAnimator.SetTrigger("StartAnimation");

		loadingStarted = true;
	}
	
	/// <summary>
	/// Inverse of the Start animation
	/// </summary>
	public void StartInterfaceTransition(LoadingDirection direction)
	{
		LoadPrefab (direction);
	}

	void StartReverseAnimation()
	{
		loadingAnimator.SetTrigger("ReverseAnimation");

		canDestroy = true;

	}
	
	void GetFinalPositionTween()
	{
		endLoadingStarted = true;

	}
	
	/// <summary>
	/// Event that shows where is the game have to continue
	/// </summary>
	public void ContinueInterfaceTransition()
	{
		GetFinalPositionTween();
	}
	
	/// <summary>
	/// Animation is completet , the interface can be sent
	/// </summary>
	void MakePositiveTransition()
	{
        TriggerPositiveTransitionDoneEvent();
	}
	
	/// <summary>
	/// Animation to leave the creen is completet -> this is the event to call the main logic
	/// </summary>
	void MakeNegativeTransition()
	{
		
		TriggerNegativeTransitionDoneEvent();
		Destroy(loadingPrefab);
	}
}
