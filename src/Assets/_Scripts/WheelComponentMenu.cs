/*
 * Refreshes a wheel object through TruckUpgradeCheck. This happens when the object is enabled and
 * whenever the static onUpdateWheel event fires. The event is shared by all instances: each
 * subscribes in Start and unsubscribes in OnDestroy. OnEnable waits for MenuController to expose
 * truckUpgradesCheck before the first refresh.
 */
using UnityEngine;
using System.Collections;

public class WheelComponentMenu : MonoBehaviour 
{
	TruckUpgradeCheck truckUpgradeCheck;

	public delegate void UpdateWheel();
	public static event UpdateWheel onUpdateWheel;
	
	public static void TriggerUpdateWheelEvent()
	{
		if(onUpdateWheel != null)
		{
			onUpdateWheel();
		}
	}

	void Start()
	{
		onUpdateWheel += ChangeWheel;

	}
	
	void OnEnable()
	{
		StartCoroutine (MakeInitializations ());
	}

	/// <summary>
	/// Polls once per frame until truckUpgradesCheck is non-null.
	/// </summary>
	IEnumerator MakeInitializations()
	{	
		truckUpgradeCheck = Singleton<MenuController>.Instance.truckUpgradesCheck;
		
		while(truckUpgradeCheck == null)
		{
			truckUpgradeCheck = Singleton<MenuController>.Instance.truckUpgradesCheck;
			yield return null;
		}
		
		ChangeWheel();
	}

	void OnDestroy()
	{
		onUpdateWheel -= ChangeWheel;
	}
	void ChangeWheel()
	{
		// The refresh runs only when the ancestor ten parents up is itself active. A shorter
		// hierarchy makes this line throw.
		if(gameObject.transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.parent.gameObject.activeSelf)
		{
			truckUpgradeCheck.UpdateWheel(gameObject);
		}
	}
}
