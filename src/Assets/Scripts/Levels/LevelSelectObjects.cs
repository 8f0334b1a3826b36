/*
 * Groups the level select objects for each pack and each world so they can be assigned in the
 * inspector. SetNames fills every world title with a localized label.
 */
using System;
using UnityEngine;


[System.Serializable]
public class LevelSelectPack
{
	public Collider collider;
	public GameObject text;
	public GameObject packText;
    public GameObject storyText;
    public GameObject phaseNameText;
}

[System.Serializable]
public class LevelSelectWorld
{
    public GameObject titleText;
	public GameObject bg;
	public GameObject[] levels;
	public GameObject[] texts;
	public GameObject[] locked;
    public GameObject[] done;
	public GameObject[] selected;
}

public class LevelSelectObjects : MonoBehaviour 
{
	public LevelSelectPack[] levelSelectPacks;
	public LevelSelectWorld[] levelSelectWorld;
    
    public void SetNames()
    {
        for (int i = 0; i < levelSelectWorld.Length; i++)
        {
            // For world index 0 the title becomes the localized world text followed by " 1". Each
            // titleText must carry a TextMesh.
            levelSelectWorld[i].titleText.GetComponent<TextMesh>().text = Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.world_id.ToString())+ " " + (i + 1);
        }
    }
}
