/*
 * Drives the car preview menu. It shows the cover for the selected car and switches cars either by
 * a button's name or by stepping with wrap-around. Interface clicks are enabled again once the car
 * transform animation reports completion. The selected car is kept in the static
 * MenuCarTransformManager.currentTransform, shared with the menu car manager, and a joystick
 * cursor moves over five buttons through MoveUpgrade.
 */
using UnityEngine;
using System;
using AdsSDK;

public class Upgrades1Controller : GenericMenuInterfaceController
{
	public GameObject[] coverGo;

	public GameObject Guide;

	/// <summary>
	/// Filled by parsing button names, where a name like "X_2" gives 2.
	/// </summary>
	internal int currentCar;
	internal int currentUpgrade;
	internal int currentColour;

	private GameObject upgradesPrefab;
	private ITweenAnimation tween;

	private bool firstAnimation;

	private UpgradesPrefabManager upgradesPrefabManager;

	public override void Start ()
	{
		base.Start();
		gameObject.AddComponent<Upgrades1View>();

		GameManager.Instance.GetSoundManager().AddLoopSound(SoundNames.U1_Music, true, true);
		
		ActivateCover();

		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().ChangeInterfaceName(TextIds.nameCarPreview_id, false);

	}

	/// <summary>
	/// Only the cover at the current car index stays active; an index past the array leaves all
	/// covers hidden.
	/// </summary>
	void ActivateCover()
	{
		for(int i = 0; i < coverGo.Length; i++)
		{
			if(i != MenuCarTransformManager.currentTransform)
			{
				coverGo[i].SetActive(false);
			}
			else
			{
				coverGo[i].SetActive(true);
			}
		}
	}

	public void MakeToMovePrefabUp(float y)
	{

	}
	
	public void MakeToMovePrefabDown(float y)
	{

	}

	public void TruckButtonClicked(string name)
	{

		// Only the first click takes the Down branch; every later click calls the Up method.
		if(!firstAnimation)
		{
			MakeToMovePrefabDown(100);
			firstAnimation = true;
		}
		else
		{
			MakeToMovePrefabUp(110);
		}


		// The number after the first '_' is the car index; on a failed parse TryParse leaves
		// currentCar at 0 and an error is logged, and a name with no '_' throws on the [1] index.
		if(!int.TryParse(name.Split(new char[]{'_'})[1], out currentCar))
		{
			Debug.LogError("Redenumeste butonul de currentCar");
		}

		MenuCarTransformManager.currentTransform = currentCar;

		MenuController.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);

		ActivateCover();

		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);

		// EnableClick removes itself when it runs, so each subscription fires once, at the next
		// animation completion.
		TransformController.onCarAnimationComplete += EnableClick;
	}

	/// <summary>
	/// The upgrade index comes from the parent's name and the colour from the button's own name,
	/// both read after the first '_'.
	/// </summary>
	public void TruckUpgradesCheck(string name, string parentName)
	{
		if(!int.TryParse(parentName.Split(new char[]{'_'})[1], out currentUpgrade))
		{
			Debug.LogError("Redenumeste butonul de currentUpgrade");
		}

		if(!int.TryParse(name.Split(new char[]{'_'})[1], out currentColour))
		{
			Debug.LogError("Redenumeste butonul de currentCoulur");
		}
		print("CurrentCar " + currentCar + " currentUpgrade  " + currentUpgrade + " currentColour " + currentColour);
	}

	void MakeTransitionUp()
	{
		MakeToMovePrefabDown(100);
	}
	
	void MakeTransitionDown()
	{
		Debug.Log("down");
	}

	/// <summary>
	/// Wraps over four cars, 0 to 3: 3 + 1 becomes 0 and 0 - 1 becomes 3.
	/// </summary>
	public void ChangeTruck(int direction)
	{
		MenuCarTransformManager.currentTransform += direction;
		if(MenuCarTransformManager.currentTransform > 3)
		{
			MenuCarTransformManager.currentTransform = 0;
		}
		if(MenuCarTransformManager.currentTransform < 0)
		{
			MenuCarTransformManager.currentTransform = 3;
		}
		

		MenuController.Instance.menuCarTransformManager.StartTransform(MenuCarTransformManager.currentTransform, false);

		ActivateCover();

		MenuController.Instance.navigationBar.GetComponent<NavigationBarScript>().UpdateInterface(true);

		TransformController.onCarAnimationComplete += EnableClick;
	}

	void EnableClick(int currentTransform)
	{
		TransformController.onCarAnimationComplete -= EnableClick;
		correspondingView.EnableGenericInterfaceClicks();
	}

#region JoyHand
	/// <summary>
	/// Moves over button indices 0 to 4: Up goes 1 to 0, 2 to 0, 3 to 1, 4 to 2; Down goes 0 to 1,
	/// 1 to 3, 2 to 4; Right goes 0 to 2, 1 to 2, 3 to 4; Left goes 2 to 1, 4 to 3; any other move
	/// keeps the index.
	/// </summary>
	public void MoveUpgrade(GameManager.JoyHandType handType)
	{
		switch (handType)
		{
		case GameManager.JoyHandType.JoyHand_Left:
			switch (GameManager.buttonIndex)
			{
			case 0:
			case 1:
			case 3:
				break;
			case 2:
				GameManager.buttonIndex--;
				break;
			case 4:
				GameManager.buttonIndex--;
				break;
			default:
				break;			
			}
			break;
		case GameManager.JoyHandType.JoyHand_Up:
			switch (GameManager.buttonIndex)
			{
			case 0:
				break;
			case 1:
				GameManager.buttonIndex--;
				break;
			case 2:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			case 3:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			case 4:
				GameManager.buttonIndex = GameManager.buttonIndex - 2;
				break;
			default:
				break;			
			}
			break;
		case GameManager.JoyHandType.JoyHand_Right:
			switch (GameManager.buttonIndex)
			{
			case 1:
				GameManager.buttonIndex++;
				break;
			case 0:
				GameManager.buttonIndex = GameManager.buttonIndex + 2;
				break;
			case 2:
				break;
			case 3:
				GameManager.buttonIndex++;
				break;
			case 4:
				break;
			default:
				break;			
			}
			break;
		case GameManager.JoyHandType.JoyHand_Down:
			switch (GameManager.buttonIndex)
			{
			case 0:
				GameManager.buttonIndex++;
				break;
			case 1:
				GameManager.buttonIndex = GameManager.buttonIndex + 2;
				break;
			case 2:
				GameManager.buttonIndex = GameManager.buttonIndex + 2;
				break;
			case 3:
				break;
			case 4:
				break;
			default:
				break;			
			}
			break;
		}
	}
#endregion
}
