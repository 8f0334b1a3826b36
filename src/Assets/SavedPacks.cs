/*
 * Builds a fixed catalogue of two level packs, each holding three worlds of five levels, and keeps
 * it in a serializable list. Level numbers run 37 to 66 in order, continuing after the 36 levels
 * set up in SavedProperties, and every world here starts not done and locked.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SavedPacks
{
	/// <summary>
	/// Filled only by the constructor, and each instance builds its own new list.
	/// </summary>
	public List<Pack> NewPacks;
	
    public SavedPacks()
    {
		// This local has the same name as the field and hides it, so the Add calls below fill the
		// local list, not the field.
		List<Pack> NewPacks = new List<Pack>();
		
		#region NEW PACKS
      	// First pack: levels 37 to 51, in worlds of 37–41, 42–46 and 47–51.
      	NewPacks.Add(new Pack(

		new List<World>(){

		new World(new List<Level>
         {
             new Level(37, 60.0f, true, false, 0, 0.0f, 0, false),
			 new Level(38, 61.0f, true, false, 0, 0.0f, 0, false),
			 new Level(39, 58.0f, true, false, 0, 0.0f, 0, false),
			 new Level(40, 58.0f, true, false, 0, 0.0f, 0, false),
			 new Level(41, 70.0f, true, false, 0, 0.0f, 0, false)
         }, false, true),
		
		new World(new List<Level>
         {
			new Level(42, 52.0f, true, false, 0, 0.0f, 0, false ),
			new Level(43, 125.0f, true, false, 0, 0.0f, 0, false ),
			new Level(44, 105.0f, true, false, 0, 0.0f, 0, false ),
			new Level(45, 85.0f, true, false, 0, 0.0f, 0, false ),
			new Level(46, 63.0f, true, false, 0, 0.0f, 0, false ),
         },false, true),
		
		new World(new List<Level>
         {
			new Level(47, 48.0f, true, false, 0, 0.0f, 0, false ),
			new Level(48, 48.0f, true, false, 0, 0.0f, 0, false ),
			new Level(49, 63.0f, true, false, 0, 0.0f, 0, false ),
			new Level(50, 51.0f, true, false, 0, 0.0f, 0, false ),
			new Level(51, 60.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		 
		}, false, true));
		
		
		// Second pack: levels 52 to 66, split the same way into 52–56, 57–61 and 62–66.
		NewPacks.Add(new Pack(new List<World>(){

		new World(new List<Level>
         {
			new Level(52, 42.0f, true, false, 0, 0.0f, 0, false),
			new Level(53, 45.0f, true, false, 0, 0.0f, 0, false),
			new Level(54, 37.0f, true, false, 0, 0.0f, 0, false ),
			new Level(55, 43.0f, true, false, 0, 0.0f, 0, false ),
			new Level(56, 35.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		new World(new List<Level>
         {
			new Level(57, 50.0f, true, false, 0, 0.0f, 0, false ),
			new Level(58, 58.0f, true, false, 0, 0.0f, 0, false ),
			new Level(59, 54.0f, true, false, 0, 0.0f, 0, false ),
			new Level(60, 95.0f, true, false, 0, 0.0f, 0, false ),
			new Level(61, 84.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true),
		 new World(new List<Level>
         {
			new Level(62, 90.0f, true, false, 0, 0.0f, 0, false ),
			new Level(63, 105.0f, true, false, 0, 0.0f, 0, false ),
			new Level(64, 43.0f, true, false, 0, 0.0f, 0, false ),
			new Level(65, 100.0f, true, false, 0, 0.0f, 0, false ),
			new Level(66, 65.0f, true, false, 0, 0.0f, 0, false ),
         }, false, true)
		 
		 
		 
		 }, false, true));
		
		
		#endregion
		
		// Without this copy the field would stay null, because every Add above went to the local
		// list.
		this.NewPacks = NewPacks;
    }
	
}
