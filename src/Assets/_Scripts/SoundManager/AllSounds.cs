/*
 * Maps each SoundNames value to a sound name, using the enum's number as an index into testSound.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllSounds : MonoBehaviour 
{
	public bool showSettings;
	[HideInInspector]
	public List<string> testSound;
	
	public string GetSoundName(SoundNames soundName)
	{
		return testSound[(int)soundName];
	}
}
