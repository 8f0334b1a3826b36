/*
 * Holds the default player settings and progress for a fresh save: audio volumes, tutorial and
 * popup flags, per-car upgrade and skin tables, and the first three level packs. The constructor
 * sets the defaults, so a new instance is a new player's state. The class is serializable, so the
 * whole graph, including packs, worlds and levels, can be stored as one object. Levels 1 to 36
 * live here, and SavedPacks continues the numbering from 37.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SavedProperties
{
    /// <summary>
    /// Both volumes are set in the constructor: music starts at 1.0 and effects at 0.7.
    /// </summary>
    public float musicVolume;
    public float fxVolume;
    public int currentSkin;
    public int coinsGlobal;
    public int xpGlobal;
    public int currentNumber;
    public int language;
    public int quality;
    public bool showAds;
    public bool showCinematic;
    public bool showAccTutorial;
    public bool showFireTutorial;
    public bool showChopperTutorial;
    public bool showTransformTutorial;
    public bool showSkinsPopup;
    public bool showUpgradesPopup;
    public bool[] showStory;
    public bool fbLikeAvailable;
    public bool fbShareAvailable;
    /// <summary>
    /// twitterAvailable and neveShowRate are not set in the constructor, so they start false.
    /// </summary>
    public bool twitterAvailable;
    public bool neveShowRate;
    public int[][][] carUpgrades;
    public int[] carSkins;

    public List<Pack> NewPacks;

    public SavedProperties()
    {
        musicVolume = 1.0f;
        fxVolume = 0.7f;
        // Language and quality start at -1 instead of the 0 that unset ints such as currentSkin,
        // coinsGlobal and xpGlobal keep.
        language = -1;
        quality = -1;

        showAds = true;
        showCinematic = true;
        showAccTutorial = true;
        showFireTutorial = true;
        showChopperTutorial = true;
        showTransformTutorial = true;
        showSkinsPopup = true;
        showUpgradesPopup = true;
        // Seven entries, every one starting true, so any index used on this array must stay below
        // 7.
        showStory = new[] { true, true, true, true, true, true, true };
        fbLikeAvailable = true;
        fbShareAvailable = true;
        // Four outer entries, each holding three arrays: a one-element array holding zero, then
        // two arrays of four ints. For example, carUpgrades[1][1] is {250, 50, 100, 150}.
        carUpgrades = new[] {	new[] {
                    new int[1], 
                    new[] {200, 100, 150, 200},
                    new[] {250, 100, 150, 200}
                }, new[] {
                    new int[1], 
                    new[] {250, 50, 100, 150},
                    new[] {250, 50, 100, 150}
                }, new[] {
                    new int[1], 
                    new[] {150, 50, 100, 100},
                    new[] {200, 50, 100, 100}
                }, new[] {
                    new int[1], 
                    new[] {200, 50, 100, 100},
                    new[] {250, 50, 100, 100}
                }};
        // Nine entries; the first two are 0 and the rest range from 100 to 500.
        carSkins = new[] { 0, 0, 100, 300, 300, 300, 500, 500, 500 };
		
		// Create World Pack List
		List<Pack> NewPacks = new List<Pack>();
		
		#region NEW PACKS
        // First pack: three worlds of two levels each, holding levels 1 to 6. Only the first world
        // is created unlocked, level 1 is the only level whose third argument is false, and this
        // pack alone passes false, false to Pack.
        NewPacks.Add(new Pack(

		new List<World>()
		{

		new World(new List<Level>
         {
             new Level(1, 90.0f, false, false, 0, 0.0f, 0, false),
			 new Level(2, 90.0f, true, false, 0, 0.0f, 0, false),
         }, false, false),
		
		new World(new List<Level>
         {
			new Level(3, 70.0f, true, false, 0, 0.0f, 0, false ),
			new Level(4, 140.0f, true, false, 0, 0.0f, 0, false ),
         },false, true),
		
		new World(new List<Level>
         {
			new Level(5, 90.0f, true, false, 0, 0.0f, 0, false ),
			new Level(6, 110.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		 
		}, false, false));
		
		
		// Second pack: levels 7 to 21 in three locked worlds of five levels each.
		NewPacks.Add(new Pack(new List<World>()
		{

		new World(new List<Level>
         {
			new Level(7, 55.0f, true, false, 0, 0.0f, 0, false),
			new Level(8, 60.0f, true, false, 0, 0.0f, 0, false),
			new Level(9, 65.0f, true, false, 0, 0.0f, 0, false ),
			new Level(10, 75.0f, true, false, 0, 0.0f, 0, false ),
			new Level(11, 60.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		new World(new List<Level>
         {
			new Level(12, 55.0f, true, false, 0, 0.0f, 0, false ),
			new Level(13, 40.0f, true, false, 0, 0.0f, 0, false ),
			new Level(14, 40.0f, true, false, 0, 0.0f, 0, false ),
			new Level(15, 40.0f, true, false, 0, 0.0f, 0, false ),
			new Level(16, 55.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		 new World(new List<Level>
         {
			new Level(17, 60.0f, true, false, 0, 0.0f, 0, false ),
			new Level(18, 45.0f, true, false, 0, 0.0f, 0, false ),
			new Level(19, 70.0f, true, false, 0, 0.0f, 0, false ),
			new Level(20, 60.0f, true, false, 0, 0.0f, 0, false ),
			new Level(21, 53.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true)
		 
		 }, false, true));
		 
		 // Third pack: levels 22 to 36, laid out like the second.
		 NewPacks.Add(new Pack(new List<World>(){

		new World(new List<Level>
         {
			new Level(22, 75.0f, true, false, 0, 0.0f, 0, false),
			new Level(23, 60.0f, true, false, 0, 0.0f, 0, false),
			new Level(24, 63.0f, true, false, 0, 0.0f, 0, false ),
			new Level(25, 65.0f, true, false, 0, 0.0f, 0, false ),
			new Level(26, 50.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		new World(new List<Level>
         {
			new Level(27, 80.0f, true, false, 0, 0.0f, 0, false ),
			new Level(28, 80.0f, true, false, 0, 0.0f, 0, false ),
			new Level(29, 52.0f, true, false, 0, 0.0f, 0, false ),
			new Level(30, 55.0f, true, false, 0, 0.0f, 0, false ),
			new Level(31, 50.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		 new World(new List<Level>
         {
			new Level(32, 60.0f, true, false, 0, 0.0f, 0, false ),
			new Level(33, 60.0f, true, false, 0, 0.0f, 0, false ),
			new Level(34, 77.0f, true, false, 0, 0.0f, 0, false ),
			new Level(35, 55.0f, true, false, 0, 0.0f, 0, false ),
			new Level(36, 70.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true)
		 
		 
		 
		 }, false, true));
       
		#endregion
		
		// Stores the local list, which hides the field of the same name until this assignment.
		this.NewPacks = NewPacks;
    }
}
