/*
 * Shows yesterday's, today's and tomorrow's daily replay bonus, credits today's coins to the game
 * status and saves, then destroys its own object ten seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class RewardPopUp : MonoBehaviour
{

	public TextMesh yesterday;
	public TextMesh today;
	public TextMesh tomorrow;

	/// <summary>
	/// Coins per consecutive day; from day index 5 on, the last value repeats.
	/// </summary>
	int[] bonusForReplay = new int[]{50, 100, 150, 200, 250, 300 };
	// Use this for initialization
	public void Start ()
	{
		StartCoroutine ("AnimationPupUp");
	}
	
	IEnumerator AnimationPupUp ()
	{
		yield return new WaitForSeconds (10.0f);
		Destroy (this.gameObject);

	}

	public void SetRewards (int day)
	{
		int reward = 0;
		if (day == 0) {
			yesterday.text = "NOT PLAYED";
		} else {
			yesterday.text = bonusForReplay [Mathf.Min (day - 1, bonusForReplay.Length - 1)] + " COINS";
		}

		// Indices clamp to the last entry: day 0 gives NOT PLAYED, 50, 100; day 5 gives 250, 300,
		// 300; day 9 gives 300 for all three.
		if (day >= bonusForReplay.Length) {
			reward = bonusForReplay [bonusForReplay.Length - 1];
			today.text = bonusForReplay [bonusForReplay.Length - 1] + " COINS";
			tomorrow.text = bonusForReplay [bonusForReplay.Length - 1] + " COINS";
		} else {
			reward = bonusForReplay [day];
			today.text = bonusForReplay [day] + " COINS";	
			if (day + 1 >= bonusForReplay.Length) {
				tomorrow.text = bonusForReplay [day] + " COINS";
			} else {
				tomorrow.text = bonusForReplay [day + 1] + " COINS";
			}
		}



		Singleton<GameManager>.Instance.GetGameStatus().AddTotalCoins(reward);
		Singleton<GameManager>.Instance.GetGameStatus().SaveGameStatus();
		GA.API.Design.NewEvent ("Reward:Day" + day);
	}


}
