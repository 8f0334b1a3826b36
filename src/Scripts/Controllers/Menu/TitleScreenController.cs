/*
 * Sets up the title menu: adds its view, shows a reward popup when a replay bonus is due, starts
 * the menu car animation and title music, and destroys that popup together with the controller.
 */
using UnityEngine;
using AdsSDK;

public class TitleScreenController : GenericMenuInterfaceController
{
	private int todayBonus;
	private int tomorrowBonus;
	private bool isLogedIn;

	GameObject reward;

	private int[] bonusForReplay = new int[]{100, 200, 300, 400, 500, 600, 700, 1000};

	
	public override void Start ()
	{
		gameObject.AddComponent<TitleScreenView>();
		base.Start();
		
		if(!isLogedIn)
		{


			isLogedIn = true;
		}
		
		CheckForReplayBonus();
		
		MenuController.Instance.menuCarTransformManager.StartAutotransform();
		GameManager.Instance.GetSoundManager().AddLoopSound(SoundNames.TS_Music, true, true);
	}
	
	/// <summary>
	/// A string containing ':' is a remaining wait time and shows nothing; otherwise it is parsed
	/// as the bonus amount (0 if parsing fails) and handed to a new reward popup.
	/// </summary>
	public void CheckForReplayBonus()
	{
		int bonus = 0;
		string BonusString = ReplayBonusManager.GetTimeDifference();
		if(BonusString.Contains(":"))
		{
			Debug.Log("wait: " + BonusString);
		}
		else
		{
			int.TryParse(BonusString, out bonus);
			reward = Instantiate(Resources.Load("Popups/Reward_PopUp")) as GameObject;
			reward.GetComponent<RewardPopUp>().SetRewards(bonus);
		}
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
		if(reward)
		{
			Destroy(reward);
		}
	}
}
