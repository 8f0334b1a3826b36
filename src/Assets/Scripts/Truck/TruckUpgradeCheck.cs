/*
 * Waits for the game status, then sets which body and wheel meshes of this object are shown for
 * each of four transformation forms. The choice follows each form's saved upgrade, color and skin,
 * or the values passed as overrides. SetCarUpgrades renames every matched mesh. It records child
 * names on its first run and restores them on later runs, so name matching still works after a
 * rename. In world scenes, meshes that don't match are destroyed and the "Wheels" variants are
 * set. In other scenes they are hidden and the menu transform components are set up. UpdateWheel
 * uses the form-0 upgrade stored by SetCarUpgrades, so it needs that call to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckUpgradeCheck : MonoBehaviour
{
	/// <summary>
	/// Set by the coroutine. SetCarUpgrades reads it, so it must be non-null before that method
	/// runs.
	/// </summary>
	GameStatus gameStatus;
	MenuCarTransformManager menuCarTransformManager;
	public int upgrade;
	public int color;
	public int skin;
	/// <summary>
	/// Child names from the first SetCarUpgrades call, indexed by child position.
	/// </summary>
	List<string> initialNames = new List<string>();
	/// <summary>
	/// Becomes true at the end of the first SetCarUpgrades; until then names are recorded rather
	/// than restored.
	/// </summary>
	bool firstRun = false;
	
	/// <summary>
	/// Form-0 upgrade kept from the last SetCarUpgrades, read by UpdateWheel.
	/// </summary>
	CarUpgrade TruckUpgrade;
	void Start (){
		StartCoroutine (InitializeTruckUpgrades ());
	}
	
	/// <summary>
	/// Polls once per frame until the status exists, then uses world mode if the scene name
	/// contains "World".
	/// </summary>
	IEnumerator InitializeTruckUpgrades ()
	{
		gameStatus = Singleton<GameManager>.Instance.GetGameStatus ();
		while (gameStatus == null) {
			gameStatus = Singleton<GameManager>.Instance.GetGameStatus ();
			yield return null;
		}
		
		if (Application.loadedLevelName.Contains ("World")) {
			SetCarUpgrades (true);
		} else{
			SetCarUpgrades (false);
		}
	}
	
	/// <summary>
	/// When _currentCar equals a form index (0–3), that form's upgrade and color are replaced. A
	/// _currentSkin other than -1 replaces the skin of every form. With all defaults the saved
	/// values are used. For example, (false, 2, 1, 3) gives form 2 upgrade 1, color 3.
	/// </summary>
	public void SetCarUpgrades (bool gameCar, int _currentCar = -1, int _currentUpgrade = -1, int _currentColor = -1, int _currentSkin = -1)
	{
		// Only active children get their names back, looked up by position in initialNames.
		for (int i = 0; i < transform.childCount; i++) {
			if (!firstRun) {
				initialNames.Add (transform.GetChild (i).name);
			} else if (transform.GetChild (i).gameObject.activeSelf) {
				transform.GetChild (i).name = initialNames [i];
			}
		}
		
		CarUpgrade carUpgrade = new CarUpgrade ();
		for (int i = 0; i < 4; i++) {
			carUpgrade = gameStatus.GetCarUpgrade (i);
			if (_currentCar == i) {
				carUpgrade.currentUpgrade = _currentUpgrade;
				carUpgrade.currentColor = _currentColor;
			}
			if (_currentSkin != -1) {
				carUpgrade.currentSkin = _currentSkin;
			}
			
			if (i == 0) {
				TruckUpgrade = carUpgrade; 
			}
			for (int n = 0; n < transform.childCount; n++) {
				// A child belongs to form i if its name contains the enum name. It is the chosen
				// upgrade if the name also contains the upgrade number as text.
				if (transform.GetChild (n).name.Contains (((CarTransforms)i).ToString ())) {
					if (transform.GetChild (n).name.Contains (carUpgrade.currentUpgrade.ToString ())) {
						
						// Only multi-material meshes get material slot 1 replaced. For example,
						// upgrade 1 with color 3 loads "<Form>_U1_3".
						if (transform.GetChild (n).GetComponent<SkinnedMeshRenderer>().materials.Length > 1) {
							Material[] materialArray = transform.GetChild (n).GetComponent<SkinnedMeshRenderer>().materials;
							string _materialString = "TruckUpgrades/" + ((CarTransforms)i).ToString () + "/" + ((CarTransforms)i).ToString () + "_U" + carUpgrade.currentUpgrade + "_" + carUpgrade.currentColor;
							materialArray [1] = Resources.Load<Material> (_materialString);
							transform.GetChild (n).GetComponent<SkinnedMeshRenderer>().materials = materialArray;
						}
						transform.GetChild (n).gameObject.SetActive (true);
						// This rename is why names are restored at the start of the next call.
						transform.GetChild (n).gameObject.name = "Body_Transformation0" + i;
					} else if (n != 0 && i != 0) {
						if (gameCar) {
							Destroy (transform.GetChild (n).gameObject);
						} else {
							transform.GetChild (n).gameObject.SetActive (false);
						}
					}
				}
				// Runs for every child on each of the four passes, so slot 0 ends up with form 3's
				// skin.
				Material[] _materialArray = transform.GetChild (n).GetComponent<SkinnedMeshRenderer>().materials;
				string _mString = "TruckUpgrades/Truck/Truck_Normal_Skin0" + carUpgrade.currentSkin;
				_materialArray [0] = Resources.Load<Material> (_mString);
				transform.GetChild (n).GetComponent<SkinnedMeshRenderer>().materials = _materialArray;
			}
			if (i == 0) {
				transform.GetChild (0).gameObject.name = "Body_Transformation0" + i;
				
				if (gameCar) {
					// Inside each wheel holder, only the variant named "Wheels_U" + upgrade is
					// shown, with the material for that upgrade and color.
					Transform gameWheels = GameObject.Find ("Wheels").transform;
					for (int n = 0; n < gameWheels.childCount; n++) {
						for (int j = 0; j < gameWheels.GetChild (n).childCount; j++) {
							if (gameWheels.GetChild (n).GetChild (j).name.Contains ("Wheels_U" + carUpgrade.currentUpgrade)) {
								gameWheels.GetChild (n).GetChild (j).gameObject.SetActive (true);
								string _textureString = "TruckUpgrades/Truck_Wheels/Truck_Wheels_U" + carUpgrade.currentUpgrade +"_"+carUpgrade.currentColor;
								gameWheels.GetChild (n).GetChild (j).gameObject.renderer.material = Resources.Load<Material> (_textureString);
							} else {
								gameWheels.GetChild (n).GetChild (j).gameObject.SetActive (false);
							}
						}
					}
				}
			} 
		}
		
		// The first menu call adds MenuCarTransformManager. Later calls reinitialize
		// TransformController with the current transform index.
		if (!gameCar) {
			if (!gameObject.GetComponent<MenuCarTransformManager> ()) {
				menuCarTransformManager = gameObject.AddComponent<MenuCarTransformManager> ();
			} else {
				gameObject.GetComponent<TransformController>().InitializeTransformController(MenuCarTransformManager.currentTransform);
			}
		}
		firstRun = true;
	}

	/// <summary>
	/// Shows the variant for the stored upgrade. When the menu transform index is 3, "Heli_U" +
	/// upgrade children are kept visible too.
	/// </summary>
	public void UpdateWheel (GameObject wheel){
		for (int j = 0; j < wheel.transform.childCount; j++) {
			if (wheel.transform.GetChild (j).name.Contains ("Wheels_U" + TruckUpgrade.currentUpgrade)) {
				wheel.transform.GetChild (j).gameObject.SetActive (true);
				string _textureString = "TruckUpgrades/Truck_Wheels/Truck_Wheels_U" + TruckUpgrade.currentUpgrade +"_"+TruckUpgrade.currentColor;
				wheel.transform.GetChild (j).gameObject.renderer.material = Resources.Load<Material> (_textureString);
			} else {
				if (MenuCarTransformManager.currentTransform == 3) {
					if (wheel.transform.GetChild (j).name.Contains ("Heli_U" + TruckUpgrade.currentUpgrade)) {
						wheel.transform.GetChild (j).gameObject.SetActive (true);
					} else {
						wheel.transform.GetChild (j).gameObject.SetActive (false);
					}
				}else {
					wheel.transform.GetChild (j).gameObject.SetActive (false);
				}
			}
		}
	}
}
