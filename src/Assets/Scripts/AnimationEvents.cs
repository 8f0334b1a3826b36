/*
 * Shows and hides menu objects (truck, projector, the two level select sets and a popup) as the
 * round platform animator moves between states. Start runs a coroutine that waits until
 * MenuController exposes the animator, hashes the state names and then sets allDone; Update does
 * nothing before that. On each frame in which layer 0 is transitioning, Update compares the
 * current and next state against fixed pairs and calls the matching show and hide methods. Those
 * methods are public, so other code can also call them directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationEvents : MonoBehaviour 
{
	/// <summary>
	/// State name hashes. They stay zero until the coroutine fills them, which is why Update waits
	/// for allDone.
	/// </summary>
	int Platform_Truck;
	int Platform_TruckReverse;
	int Platform_Projector;
	int Platform_ProjectorReverse;
	int Platform_CylinderNo1Reverse;
	int Platform_Cylinder1;
	int Platform_Cylinder1Reverse;
	int Platform_Cylinder2Reverse;
	int Platform_CylinderNo2;
	int Platform_CylinderNo2Reverse;
	int Platform_CylinderNo2_PopUp;
	int Platform_CylinderNo2_PopUpReverse;
	int Platform_TruckReverse0;
	int Platform_Projector0;
	int Idle;

	/// <summary>
	/// Becomes true only after every hash is assigned, and never becomes false again.
	/// </summary>
	bool allDone;

	void Start()
	{
		StartCoroutine (InitializeAnimationEvents ());
	}

	/// <summary>
	/// Polls once per frame until roundPlatformAnimator is non-null. If it is never assigned, the
	/// loop keeps waiting and the hashes are never filled.
	/// </summary>
	IEnumerator InitializeAnimationEvents ()
	{
		currentAnimator = Singleton<MenuController>.Instance.roundPlatformAnimator;
		while (currentAnimator == null)
		{
			currentAnimator = Singleton<MenuController>.Instance.roundPlatformAnimator;
			yield return null;
		}

		// The "Base Layer." prefix gives full-path hashes, which are the form nameHash reports for
		// layer 0.
		Platform_Truck = Animator.StringToHash("Base Layer.Platform_Truck");
		Platform_TruckReverse = Animator.StringToHash("Base Layer.Platform_TruckReverse");
		Platform_Projector = Animator.StringToHash("Base Layer.Platform_Projector");
		Platform_ProjectorReverse = Animator.StringToHash("Base Layer.Platform_ProjectorReverse");
		Platform_CylinderNo1Reverse = Animator.StringToHash("Base Layer.Platform_CylinderNo1Reverse");
		Platform_Cylinder1 = Animator.StringToHash("Base Layer.Platform_Cylinder1");
		Platform_Cylinder1Reverse = Animator.StringToHash("Base Layer.Platform_Cylinder1Reverse");
		Platform_Cylinder2Reverse = Animator.StringToHash("Base Layer.Platform_Cylinder2Reverse");
		Platform_CylinderNo2 = Animator.StringToHash("Base Layer.Platform_CylinderNo2");
		Platform_CylinderNo2Reverse = Animator.StringToHash("Base Layer.Platform_CylinderNo2Reverse");
		Platform_CylinderNo2_PopUp = Animator.StringToHash("Base Layer.Platform_CylinderNo2_PopUp");
		Platform_CylinderNo2_PopUpReverse = Animator.StringToHash("Base Layer.Platform_CylinderNo2_PopUpReverse");
		Platform_TruckReverse0 = Animator.StringToHash("Base Layer.Platform_TruckReverse0");
		Platform_Projector0 = Animator.StringToHash("Base Layer.Platform_Projector0");
		Idle = Animator.StringToHash("Base Layer.Idle");

		allDone = true;
    }

	void Update()
	{
		// The pairs are checked on every frame of a transition, so a matching branch repeats its
		// SetActive calls until the transition ends. All the "from" states differ, so at most one
		// branch matches per frame.
		if(allDone && Singleton<MenuController>.Instance.roundPlatformAnimator.IsInTransition(0))
		{	
			if(CheckTransition(Idle,Platform_Projector))
			{
				ActivateProjector();
			}

			if(CheckTransition(Platform_TruckReverse,Platform_Projector))
			{
				ActivateProjector();
			}

			if(CheckTransition(Platform_TruckReverse0,Platform_Projector0))
			{
				ActivateProjector();
			}

			// The old level select set is hidden before the new one is shown.
			if(CheckTransition(Platform_Projector0,Platform_CylinderNo2))
			{
				DeactivateCylinder1();
				ActivateCylinder2();
			}

			if(CheckTransition(Platform_Projector,Platform_Cylinder1))
			{
				ActivateCylinder1();
			}

			if(CheckTransition(Platform_CylinderNo1Reverse,Platform_CylinderNo2))
			{
				DeactivateCylinder1();
				ActivateCylinder2();
			}

			if(CheckTransition(Platform_Cylinder2Reverse,Platform_CylinderNo2_PopUp))
			{
				DeactivateCylinder2();
				ActivatePopup();
			}

			if(CheckTransition(Platform_CylinderNo2_PopUpReverse,Platform_CylinderNo2))
			{
				DeactivatePopup();
				ActivateCylinder2();
			}

			if(CheckTransition(Platform_CylinderNo2Reverse,Platform_Cylinder1))
			{
				DeactivateCylinder2();
				ActivateCylinder1();
			}

			// Going back from cylinder 1 only hides it. The truck comes back later, through the
			// ProjectorReverse to Truck pair.
			if(CheckTransition(Platform_Cylinder1Reverse,Platform_ProjectorReverse))
			{
				DeactivateCylinder1();
			}

			if(CheckTransition(Platform_ProjectorReverse,Platform_Truck))
			{
				ActivateCar();
			}
		}
	}

	/// <summary>
	/// Returns true only when the current state of layer 0 hashes to from and its next state hashes
	/// to to.
	/// </summary>
	bool CheckTransition(int from, int to)
	{
		if(currentAnimator.GetCurrentAnimatorStateInfo(0).nameHash == from)
		{
			if(currentAnimator.GetNextAnimatorStateInfo(0).nameHash == to)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Set by the coroutine and read only by CheckTransition.
	/// </summary>
	Animator currentAnimator;

	public void ActivateCylinder1()
	{
		Singleton<MenuController>.Instance.levelSelect1.SetActive (true);
	}

	public void DeactivateCylinder1()
	{
		Singleton<MenuController>.Instance.levelSelect1.SetActive (false);
	}
	
	public void ActivateCylinder2()
	{
		Singleton<MenuController>.Instance.levelSelect2.SetActive (true);
	}

	public void DeactivateCylinder2()
	{
		Singleton<MenuController>.Instance.levelSelect2.SetActive (false);
	}

	public void DeactivatePopup()
	{
		Singleton<MenuController>.Instance.popupToRotate.SetActive (false);
	}
	public void ActivatePopup()
	{
		Singleton<MenuController>.Instance.popupToRotate.SetActive (true);
	}

	/// <summary>
	/// Swaps the truck for the projector; ActivateCar does the reverse swap.
	/// </summary>
	public void ActivateProjector()
	{
		Singleton<MenuController>.Instance.truck.SetActive (false);
		Singleton<MenuController>.Instance.projector.SetActive (true);
	}

	public void ActivateCar()
	{
		Singleton<MenuController>.Instance.truck.SetActive (true);
		Singleton<MenuController>.Instance.projector.SetActive (false);
	}
}
