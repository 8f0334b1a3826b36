using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds play progress for all packs plus coins, XP, car upgrades and skins. The statics
/// introIsPlaying and currentLevel are shared by every instance.
/// </summary>
public class GameStatus {

	public static bool introIsPlaying = true;
	public bool gameDone = false;
	public static string currentLevel = null;
	public SavedProperties savedProperties;
	public SavedPacks savedPacks;
	public CurrentLevelProperties currentLevelProperties = new CurrentLevelProperties();


	public List<Pack> AllPacks = new List<Pack>();

	public	bool showPack=true;
	public bool showStory=false;
	public GameStatus()
	{

	}

	/// <summary>
	/// Appends, never clears, so a second call duplicates every pack. The packs from savedItems
	/// come first and those from savedPackItems follow. SaveGameStatus depends on this order.
	/// </summary>
	public void LoadGameStatus(SavedProperties savedItems,SavedPacks savedPackItems)
	{
		savedProperties = savedItems;
		savedPacks = savedPackItems;
		for(int  npacks = 0; npacks < savedProperties.NewPacks.Count;npacks++)
		{
			AllPacks.Add(savedProperties.NewPacks[npacks]);
		}

		for(int  npacks = 0; npacks < savedPacks.NewPacks.Count;npacks++)
		{
			AllPacks.Add(savedPacks.NewPacks[npacks]);
		}


	}


	//save a copy of the Packs when you level up,buy stuff and so on.
	//it must be called after each action that would affect the gameplay progress
	public void SaveGameStatus()
	{

		// Writes back by fixed position: AllPacks 0-2 go to savedProperties and 3-4 go to
		// savedPacks. AllPacks needs at least 5 entries, and the saved lists need at least 3 and
		// 2, or this throws. Packs past index 4 are not written.
		savedProperties.NewPacks[0] = AllPacks[0];
		savedProperties.NewPacks[1] = AllPacks[1];
		savedProperties.NewPacks[2] = AllPacks[2];
		savedPacks.NewPacks[0] = AllPacks[3];
		savedPacks.NewPacks[1] = AllPacks[4];

		// Both containers are persisted on every call, even when only one changed.
		Singleton<GameManager>.Instance.GetSaveManager().Save(savedProperties);
		Singleton<GameManager>.Instance.GetSaveManager().Save(savedPacks);

	}

	/// <summary>
	/// Each of the three searches overwrites its index only on a match. With no match, the value
	/// from the previous call or from SetCurrentLevel stays in place.
	/// </summary>
	public CurrentLevelProperties DetermineLastPlayableLevel()
	{

		//find from which pack to start
		for (int npacks = 0; npacks < AllPacks.Count; npacks++)
		{
			// Locked packs are skipped even when not done. Only an unlocked, unfinished pack is
			// chosen.
			if (!AllPacks[npacks].locked)
			{
				if (!AllPacks[npacks].done)
				{
					currentLevelProperties.currentPack = npacks;
					break;
				}
			}
		}

		//check for the first non done world
		for(int nWorlds = 0; nWorlds<AllPacks[currentLevelProperties.currentPack].worlds.Count; nWorlds++)
		{
			if (!AllPacks[currentLevelProperties.currentPack].worlds[nWorlds].locked)
			{
				if (!AllPacks[currentLevelProperties.currentPack].worlds[nWorlds].done)
				{
					currentLevelProperties.currentWorld = nWorlds;
					break;
				}
			}
		}


		//get the next level form this world that is not done
		for(int  nLevels = 0; nLevels < AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels.Count; nLevels++)
		{
			if ((!AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[nLevels].levelLocked) && (!AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[nLevels].levelDone))
			{
				currentLevelProperties.currentLevel = nLevels;
				break;
			}
		}


		return currentLevelProperties;
	}

	public void SetCurrentLevel(int _currentPack, int _currentWorld, int _currentLevel)
	{
		currentLevelProperties.currentWorld = _currentWorld;
		currentLevelProperties.currentPack = _currentPack;
		currentLevelProperties.currentLevel = _currentLevel;
	}

	/// <summary>
	/// Falls back to pack 0, world 0, level 0 only if the field was set to null elsewhere, since it
	/// is created at construction.
	/// </summary>
	public CurrentLevelProperties GetCurretnLevelProperties()
	{
		if (currentLevelProperties == null)
		{
			currentLevelProperties = new CurrentLevelProperties();
			currentLevelProperties.currentLevel = 0;
			currentLevelProperties.currentWorld = 0;
			currentLevelProperties.currentPack = 0;
			Debug.Log("aaaaa" + currentLevelProperties);
		}
		return currentLevelProperties;
	}

    /// <summary>
    /// Gets the highest owned upgrade and color of this car and the current skin
    /// </summary>
    public CarUpgrade GetCarUpgrade(int  car)
    {
		CarUpgrade currentCarUpgrade = new CarUpgrade();
		int _currentUpgrade = 0;
        int _currentColor = 0;
		bool found = false;
        //get the highest available upgrade
		for(int nUpgrades = savedProperties.carUpgrades[car].Length-1; nUpgrades>=0; nUpgrades--)
		{
			for(int nColors = savedProperties.carUpgrades[car][nUpgrades].Length-1; nColors>=0; nColors--)
			{
				if (savedProperties.carUpgrades[car][nUpgrades][nColors] == 0)
				{
					_currentUpgrade = nUpgrades;
					_currentColor = nColors;
					found = true;
					break;
				}
			}
            if (found)
                break;
		}

        //gets the current upgrade
		currentCarUpgrade.currentUpgrade = _currentUpgrade;
		currentCarUpgrade.currentColor = _currentColor;

        //gets the current skin
		currentCarUpgrade.currentSkin = savedProperties.currentSkin;
        return currentCarUpgrade;
    }

    /// <summary>
    /// Sets the car upgrade price to free
    /// </summary>
    public void SetCarUpgrade(int currentCar,int currentUpgrade,int currentColor)
    {
		Debug.Log("Set Car Upgrade");
        // A price of 0 is what marks the item as owned for GetCarUpgrade.
        savedProperties.carUpgrades[currentCar][currentUpgrade][currentColor] = 0;
		SaveGameStatus();
    }

    /// <summary>
    /// Gets the available skins- with a value different than 0 is not available yet.
    /// </summary>
	public int[] GetAvailableSkins()
	{
        // The saved array itself is returned, so writes by callers change the data that gets
        // saved.
        return savedProperties.carSkins;
    }

    /// <summary>
    /// Sets the current skin.
    /// </summary>
	public void SetCurrentSkin(int skin)
	{
        // Choosing a skin also sets its price to 0. An out-of-range index still becomes
        // currentSkin, but no price changes. Nothing is saved here.
        savedProperties.currentSkin = skin;
        for(int  ncarSkins = 0; ncarSkins < savedProperties.carSkins.Length ;ncarSkins++)
        {
            if (ncarSkins == skin)
            {
                savedProperties.carSkins[ncarSkins] = 0;
            }
        }
    }

    /// <summary>
    /// Gets the currentskin number.
    /// </summary>
	public int GetCurrentSkin()
	{
		return savedProperties.currentSkin;
	}

	public Pack GetPack(int currentPack)
	{
		return AllPacks[currentPack];
	}

    /// <summary>
    /// Gets the world
    /// </summary>
    public World GetWorld(int currentPack,int currentWorld)
    {
		return AllPacks[currentPack].worlds[currentWorld];
    }

    /// <summary>
    /// Gets the level.
    /// </summary>
	public Level GetLevel(int currentPack,int currentWorld,int currentLevel)
	{
		return AllPacks[currentPack].worlds[currentWorld].levels[currentLevel];
	}

    /// <summary>
    /// Gets the first play flag of the given level
    /// </summary>
	public bool IsFirstPlay(CurrentLevelProperties currentLevelProperties)
	{
        return AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].firstPlay;
    }


    /// <summary>
    /// Sets the first play flag of the given level to true
    /// </summary>
	public void SetFirstPlay(CurrentLevelProperties currentLevelProperties)
	{
        AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].firstPlay = true;
    }

    /// <summary>
    /// Determines if current level is already done
    /// </summary>
	public bool LevelIsDone(CurrentLevelProperties currentLevelProperties)
	{
		return AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].levelDone;
	}

    /// <summary>
    /// Increases the number of replays of the given level
    /// </summary>
    public void IncreaseReplays(CurrentLevelProperties currentLevelProperties)
    {
        AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].nrOfReplays++;
    }

	public int GetNumberOfReplays()
	{
		return AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].nrOfReplays;
	}
    /// <summary>
    /// Gets the current level.
    /// </summary>
    public Level GetLevel()
	{
		if (currentLevelProperties == null)
		{
			return AllPacks[0].worlds[0].levels[0];
		}
		else
		{
			return AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel];
		}
    }

    /// <summary>
    /// Gets the collected coins
    /// </summary>
	public int GetTotalCoins()
	{
        return savedProperties.coinsGlobal;
    }

    /// <summary>
    /// Buys the with coins 
    /// </summary>
    public void BuyWithCoins(int nrOfCoins)
	{
        Debug.Log("BuyWithCoins" + nrOfCoins);
        // The balance is reduced before the check, so it can go negative and stays that way.
        // Callers must compare against GetTotalCoins first. Nothing is saved here.
        savedProperties.coinsGlobal -= nrOfCoins;
		if (savedProperties.coinsGlobal < 0)
        {
			Debug.LogError("You should check for available coins before u buy something");
        }
    }

    /// <summary>
    /// Receives the coins.
    /// </summary>
	public void ReceiveCoins(int nrOfCoins)
	{
		Debug.Log("ReceiveCoins");
		savedProperties.coinsGlobal += nrOfCoins;
    }


    /// <summary>
    /// Gets the total xp.
    /// </summary>
    public int GetTotalXP()
	{
		return savedProperties.xpGlobal;
	}

    /// <summary>
    /// Adds the total xp.
    /// </summary>
    public void AddTotalXP(int totalXp)
    {
		savedProperties.xpGlobal += totalXp;
    }

    /// <summary>
    /// Adds the total coins.
    /// </summary>
	public void AddTotalCoins(int totalCoins)
	{
        savedProperties.coinsGlobal += totalCoins;
    }

    /// <summary>
    /// Gets the upgrade price.
    /// </summary>
    public int getUpgradePrice(int currentCar,int currentUpgrade,int currentColor)
    {
		return savedProperties.carUpgrades[currentCar][currentUpgrade][currentColor];
    }

    /// <summary>
    /// Gets the skin price.
    /// </summary>
    public int GetSkinPrice(int currentSkin)
    {
        return savedProperties.carSkins[currentSkin];
    }
	public string GetSkinName(int currentSkin)
	{
        // The number shown is one-based: skin 0 is shown as the skin name text followed by 1.
        return Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.skinName_id.ToString()) + " " + (currentSkin + 1);
	}

    /// <summary>
    /// Gets the upgrade text- hardcoded textids
    /// </summary>
	public string GetUpgradeText(int currentCar,int currentUpgrade,int currentColor)
	{
		// The text id is built from the digits. For example, car 1, upgrade 2 gives
		// "truckUpgrade12_id". Color 0 shows no level suffix, and color 2 appends the upgrade
		// level text and 3.
		if (currentColor != 0)
			return Singleton<GameManager>.Instance.GetTextmanager().GetText("truckUpgrade" + currentCar + currentUpgrade + "_id") + " " + Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.upgradelevel_id.ToString()) + " " + (currentColor + 1);
		else
			return Singleton<GameManager>.Instance.GetTextmanager().GetText("truckUpgrade" + currentCar + currentUpgrade + "_id");
	}

    /// <summary>	
    /// Gets the coins position for the specified level.
    /// </summary>
	public List<Vector3> GetCoinsPosition(CurrentLevelProperties  level)
	{
		List<Vector3> positions = new List<Vector3>();

		// pozX, pozY and pozZ are parallel lists. pozY and pozZ must be at least as long as pozX.
		for (int npozX = 0; npozX < AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozX.Count; npozX++)
		{
			positions.Add(new Vector3(AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozX[npozX], AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozY[npozX], AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozZ[npozX]));
		}
		return positions;
	}

    /// <summary>
    /// Sets the total coins for the current level.
    /// </summary>
    /// <param name="level">CurrentLevelProperties</param>
    /// <param name="totalCoins">Total coins</param>
	public void SetTotalCoins(CurrentLevelProperties level, int totalCoins)
	{
		AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].totalCoins = totalCoins;
	}

	public void SetRemainingCoinsPosition(CurrentLevelProperties level, List<float> _pozX, List<float> _pozY, List<float> _pozZ)
	{
		// The remaining coin count is the length of _pozX. The lists are stored by reference, not
		// copied, and the result is saved right away.
		AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].remainingCoins = _pozX.Count;
		AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozX = _pozX;
		AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozY = _pozY;
		AllPacks[level.currentPack].worlds[level.currentWorld].levels[level.currentLevel].pozZ = _pozZ;
        SaveGameStatus();
    }

    /// <summary>
    /// Unlocks the next level.
    /// </summary>
	public void UnlockNextLevel()
	{
		//switch from one levelt to another,one world and to another pack
		//the level to unlock
		Debug.Log("Unlock BEFORE pack " + currentLevelProperties.currentPack + " world " + currentLevelProperties.currentWorld + " level " + currentLevelProperties.currentLevel);

		// Marks the current level done and then moves currentLevelProperties forward. Changes are
		// not saved here.
		AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].levelDone = true;

        //next level in this world
        currentLevelProperties.currentLevel = currentLevelProperties.currentLevel + 1;

		if (currentLevelProperties.currentLevel < AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels.Count)
		{
			//set locked level to false
			Debug.Log("unlock Level " + currentLevelProperties.currentPack + " world " + currentLevelProperties.currentWorld + " level " + currentLevelProperties.currentLevel);
			AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].levelLocked = false;
		}
		else
		{
			// This branch runs when the finished level was the last one in its world.
			Debug.Log("world is done");
			//unlock the next one
			if (currentLevelProperties.currentWorld == 0)
			{
				Debug.Log("world 0 is done -> unlock 2 & 3");
				// Reset first, because the two unlocks below use this index for the first level of
				// worlds 1 and 2. This branch needs at least three worlds.
				currentLevelProperties.currentLevel = 0;
				//world is finished -> only one can be played from world 2 and  3
				AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].done = true;
				AllPacks[currentLevelProperties.currentPack].worlds[1].locked = false;
				AllPacks[currentLevelProperties.currentPack].worlds[2].locked = false;
				AllPacks[currentLevelProperties.currentPack].worlds[1].levels[currentLevelProperties.currentLevel].levelLocked = false;
				AllPacks[currentLevelProperties.currentPack].worlds[2].levels[currentLevelProperties.currentLevel].levelLocked = false;
				//move on to world 2
				currentLevelProperties.currentWorld = currentLevelProperties.currentWorld + 1;
			}
			else
			{
				Debug.Log("world != 0  pack " + currentLevelProperties.currentPack + " world " + currentLevelProperties.currentWorld + " level " + currentLevelProperties.currentLevel);
				//this world is done
				AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].done = true;
				//all worlds are completed?
				bool allWorldCompleted = true;

				// A pack completes only when every world is done, so both worlds 1 and 2 must be
				// finished. Until then currentLevel is left one past the end of this world.
				// Callers must choose a new level before using GetLevel.
				for (int nWorlds = 0; nWorlds < AllPacks[currentLevelProperties.currentPack].worlds.Count; nWorlds++)
				{
					if (!AllPacks[currentLevelProperties.currentPack].worlds[nWorlds].done)
					{
						Debug.Log("world " + nWorlds);
						allWorldCompleted = false;
					}
				}
				if (allWorldCompleted)
				{
					Debug.Log("Pack done");
					//next pack
					showPack = true;
                    
					currentLevelProperties.currentLevel = 0;
					currentLevelProperties.currentWorld = 0;
					AllPacks[currentLevelProperties.currentPack].done = true;
					// On the last pack, gameDone is set and the indices stay at that pack, world
					// 0, level 0.
					if (currentLevelProperties.currentPack < AllPacks.Count - 1)
					{
						currentLevelProperties.currentPack++;
						//if story was not unlocked yet,same as levelLocked for levels
						if(savedProperties.showStory[currentLevelProperties.currentPack]){
							savedProperties.showStory[currentLevelProperties.currentPack]=false;
							showStory = true;
						}
						// Opens the new pack together with its world 0 and level 0 so they are
						// immediately playable.
						AllPacks[currentLevelProperties.currentPack].locked = false;
						AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].locked = false;
						AllPacks[currentLevelProperties.currentPack].worlds[currentLevelProperties.currentWorld].levels[currentLevelProperties.currentLevel].levelLocked = false;
					}
					else
					{
						Debug.Log("game done");
						gameDone = true;
					}
				}
			}
		}
		Debug.Log("unlock AFTERpack " + currentLevelProperties.currentPack + " world " + currentLevelProperties.currentWorld + " level " + currentLevelProperties.currentLevel);
	}



}
