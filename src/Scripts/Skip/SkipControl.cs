/*
 * When the object starts, adds a copy of the JoyHandPre prefab at the RightSide/SkipCinematic
 * button. Then, while the in-game panel is current, loads the Garage_Small scene when any of four
 * keys is pressed.
 */
using UnityEngine;

public class SkipControl : MonoBehaviour {
	public Transform SkipBtn;
	public GameObject JoyHandPre;
	public GameObject joyHand;
	// Use this for initialization
	void Start () {
		SkipBtn = transform.Find("RightSide/SkipCinematic");
		joyHand = Instantiate(JoyHandPre) as GameObject;
		// Parenting is set first so that the hand then follows the button.
		joyHand.transform.parent = SkipBtn;
		joyHand.transform.position = SkipBtn.position; 
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.curPanel != PanelType.InGame){
			return;
		}
		KeyCode B = (KeyCode)10;
		if (Input.GetKeyDown (KeyCode.JoystickButton0) || Input.GetKeyDown(B) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("KeyCode down: Confirm");
			Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene(SceneNames.Garage_Small.ToString(), true, LoadingDirection.Default);
		}
	}
}
