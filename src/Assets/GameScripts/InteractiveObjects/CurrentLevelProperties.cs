using UnityEngine;

/// <summary>
/// current level properties.
/// </summary>
public class CurrentLevelProperties 
{
	/// <summary>
	/// All three values stay zero until assigned elsewhere.
	/// </summary>
	public int currentWorld = 0;

	public int currentPack = 0;

	public int currentLevel = 0;
	
}
