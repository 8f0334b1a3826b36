/*
 * Holds one level's progress in serializable form: its number, times, coin counts, lock and done
 * flags, first-play flag, replay count, and three lists of position values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Level
{
	public int nr;
	public float levelTime;
	public float bestTime;
	public int totalCoins;
	public int remainingCoins;
	public bool levelLocked;
	public bool levelDone;
	public bool firstPlay;
	public int nrOfReplays;

	public List<float> pozX;
	public List<float> pozY;
	public List<float> pozZ;

	/// <summary>
	/// With no arguments the level is number 1, locked, not done, with time 1000. nrOfReplays is
	/// not set here, so it starts at 0. The three lists start empty rather than null.
	/// </summary>
	public Level (int _nr = 1, float _levelTime = 1000, bool _levelLocked = true, bool _levelDone = false, int _totalCoins = 0, float _bestTime = 0, int _remainingCoins = 0, bool _firstPlay = false)
	{
		nr = _nr;
		levelTime = _levelTime;
		bestTime = _bestTime;
		totalCoins = _totalCoins;
		remainingCoins = _remainingCoins;
		levelLocked = _levelLocked;
		levelDone = _levelDone;
		firstPlay = _firstPlay;
		pozX = new List<float> ();
		pozY = new List<float> ();
		pozZ = new List<float> ();
	}
}
