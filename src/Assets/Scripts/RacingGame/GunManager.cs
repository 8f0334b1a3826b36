/*
 * Fires bullet copies cloned from a template object at a fixed 0.1 second interval while a fire
 * flag is set, with a cooldown gauge deciding when firing may go on. Update picks the threshold
 * each frame: while the shooting flag is set the gun keeps firing as long as the gauge is above
 * zero, otherwise the gauge must be above 20. ShootSmallGun drains the gauge while firing and
 * refills it at half that rate, clamped at 100. Each spawned bullet briefly shows a muzzle flash
 * that a delayed call hides again.
 */
using UnityEngine;
using System;


public class GunManager : MonoBehaviour {
	/// <summary>
	/// Static, so every GunManager shares one gauge, and each Start resets it to 100.
	/// </summary>
	public static float coolDown = 100f;
	private float coolDownSpeed = 35f;
	public GameObject mainBullet;
	public GameObject muzzleFlash;
	private bool fire;
	private bool isPause;
	private bool isStart;
	private bool isEnd;
	private bool isLoop;
	private float fireRate;
	private float currentTime;
	private float currentTime1;
	private float currentTime2;
	private bool isShooting;
	// Use this for initialization
	void Start () {
		coolDown = 100f;
		isPause = true;
		fireRate = 0.1f;
		// Starts the second timer half an interval ahead, so its 0.1 s cycle runs 0.05 s out of
		// step with the first.
		currentTime2 = fireRate / 2;
		
		
		muzzleFlash.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Once shooting, fire until the gauge is empty, but starting again needs it above 20, so
		// an empty gun must recover first.
		if(isShooting)
		{
			if(coolDown > 0)
			{
				ShootBigGun();
			}
		}
		else
		{
			if(coolDown > 20)
			{
				ShootBigGun();
			}
		}

	}

	void ShootSmallGun()
	{
		if(fire)
		{
			isShooting = true;
			coolDown -= Time.deltaTime * coolDownSpeed;
			currentTime1 += Time.deltaTime;
			if(currentTime1 > fireRate)
			{
				currentTime1 = 0;
			}

			currentTime2 += Time.deltaTime;
			if (currentTime2 > fireRate)
			{
				currentTime2 = 0;
			}
		}
		else
		{
			// Refills at 17.5 per second against a drain of 35, so going from 0 back to 100 takes
			// about 5.7 seconds.
			coolDown += (((Time.deltaTime * coolDownSpeed) / 2));
			if(coolDown > 100)
			{
				coolDown = 100;
			}
			isShooting = false;
		}
	}

	private void ShootBigGun()
	{

		if(fire)
		{
			if(isPause)
			{
				Debug.Log ("Start animation");
				// Priming the timer with a full interval makes the first loop pass spawn a bullet
				// on that same frame.
				currentTime = fireRate;
				isPause = false;
				isStart = true;

			}

			if(isLoop)
			{
				currentTime+=Time.deltaTime;
				if(currentTime > fireRate)
				{
					InstantiateBullet();
					currentTime = 0;
				}
			}
		}
	}

	private void InstantiateBullet()
	{
		GameObject bullet = Instantiate(mainBullet) as GameObject;
		bullet.transform.position = mainBullet.transform.position;
		// The integer overload of Range excludes its upper bound, so each copy tilts by -3 or -2
		// degrees around X.
		bullet.transform.eulerAngles = new Vector3 (mainBullet.transform.eulerAngles.x + UnityEngine.Random.Range(-3, -1), mainBullet.transform.eulerAngles.y, mainBullet.transform.eulerAngles.z);
		
		bullet.GetComponent<Bullet>().enabled = true;

		muzzleFlash.SetActive (true);
		// Each bullet schedules its own call to hide the flash 0.05 s later.
		Invoke ("DisableFlash", 0.05f);
	}

	private void DisableFlash()
	{
		muzzleFlash.SetActive (false);
	}
}
