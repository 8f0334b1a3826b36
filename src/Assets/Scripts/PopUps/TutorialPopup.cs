/*
 * Shows one of several in-game tutorial popups, chosen by substrings of its object name, and
 * records once per kind that it has been seen. Start stores a PlayerPrefs flag and sends a
 * GameManager event the first time a kind is shown. It also loads the typewriter text for the Heli
 * kind and the fallback kind, swaps in a fresh joystick hand and starts InitBoxButton. EnablePopup
 * starts the printing, and closing by click or joystick resumes the level through ResumeWithScale
 * and has InGameInterfaceView set up its joystick hand again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/***********************************
 * Shows a tutorial popup (fly, move, fire, restore or transform) and records the first time each one is seen.
 * **************************/

public class TutorialPopup : GenericPopup
{
	public static TutorialPopup Instance;
	public TextMesh storyText;

	public bool isToButton;
	public float time;

	private List<string> textList;

	public Transform CloseButton;

	public override void Start()
	{
		base.Start();
		Instance = this;
		time = 0;
		isToButton = true;
		// The name checks run in order, so Heli takes precedence, and a name matching none of the
		// four falls to the transform branch.
		if (this.gameObject.name.Contains ("Heli")) {
			// Each flag defaults to 0 and is set to 1 and saved before the event call, so the
			// event is sent only on the first showing while the stored preferences remain.
			if (PlayerPrefs.GetInt ("FirstFlyGuide", 0) == 0) {
				PlayerPrefs.SetInt ("FirstFlyGuide", 1);
				PlayerPrefs.Save ();
				Singleton<GameManager>.Instance.sendUmengEvent (8, string.Empty, string.Empty, string.Empty);
			}
			textList = Singleton<GameManager>.Instance.GetTextmanager ().GetTextToMatchColliderTypeWriter (TextIds.heliTutorial_id.ToString (), storyText);
		} else if (this.gameObject.name.Contains ("Move")) {
			if (PlayerPrefs.GetInt ("FirstMoveGuideEnd", 0) == 0) {
				PlayerPrefs.SetInt ("FirstMoveGuideEnd", 1);
				PlayerPrefs.Save ();
				Singleton<GameManager>.Instance.sendUmengEvent (4, string.Empty, string.Empty, string.Empty);
			}
		}else if(this.gameObject.name.Contains("Fire")){
			if (PlayerPrefs.GetInt ("FirstFire", 0) == 0) {
				PlayerPrefs.SetInt ("FirstFire", 1);
				PlayerPrefs.Save ();
				Singleton<GameManager>.Instance.sendUmengEvent (6, string.Empty, string.Empty, string.Empty);
			}
		}else if(this.gameObject.name.Contains("HuanYuan")){
			if (PlayerPrefs.GetInt ("FirstHuanYuan", 0) == 0) {
				PlayerPrefs.SetInt ("FirstHuanYuan", 1);
				PlayerPrefs.Save ();
				Singleton<GameManager>.Instance.sendUmengEvent (7, string.Empty, string.Empty, string.Empty);
			}
		}else {
			if (PlayerPrefs.GetInt ("FirstBianXing", 0) == 0) {
				PlayerPrefs.SetInt ("FirstBianXing", 1);
				PlayerPrefs.Save ();
				Singleton<GameManager>.Instance.sendUmengEvent (5, string.Empty, string.Empty, string.Empty);
			}
			textList = Singleton<GameManager> .Instance.GetTextmanager ().GetTextToMatchColliderTypeWriter (TextIds.transformTutorial_id.ToString (), storyText);
		}

		this.CloseButton = this.transform.Find("AlignCenter/CloseButtonHolder");
		Object.Destroy(Singleton<GameManager>.Instance.joyHand);
		Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
		Singleton<GameManager>.Instance.joyHand.transform.parent = this.transform;
		Singleton<GameManager>.Instance.joyHand.layer = 11;
		// Waits 1.8 seconds of real time before registering the close button, so the delay also
		// passes while Time.timeScale is 0.
		StartCoroutine("InitBoxButton",1.8f);
	}

	private IEnumerator InitBoxButton(float waitTime)
	{
		GameManager.curPanel = PanelType.TutorialPop;
		GameManager.canClick = false;
		Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
		
		float start = Time.realtimeSinceStartup;
		
		while(Time.realtimeSinceStartup < start + waitTime)
		{
			yield return null;
		}
		
		GameManager.boxButtonList.Clear();
		GameManager.boxButtonList.Add(this.CloseButton);
		GameManager.buttonIndex = 0;
		Debug.Log("count" + GameManager.boxButtonList.Count);
		this.UpdateHandPosition();
		GameManager.canClick = true;

	}

	public override void EnablePopup(){
		base.EnablePopup();
		// These kinds get no textList in Start, so printing is skipped for them; the others print
		// with the frame-based printer on storyText.
		if (this.gameObject.name.Contains ("Move") || this.gameObject.name.Contains ("Fire") || this.gameObject.name.Contains ("HuanYuan")) {
			return;
		}
		storyText.gameObject.GetComponent<RetroPrinterScriptBasicUsingFrames>().StartWriteText(textList);
	}

	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		if (button.name == AllButtons.CloseButton_StoryPopup.ToString())
		{	
			ClosePopup();
			// After closing, canParse is re-enabled, the level resumes through ResumeWithScale and
			// InGameInterfaceView sets up its joystick hand again.
			GameManager.canParse = true;
			Singleton<LevelController>.Instance.ResumeWithScale();
			InGameInterfaceView.Instance.InitGameJoyHand();
		}
	}

	private void InitBoxButtonList()
	{
		GameManager.curPanel = PanelType.TutorialPop;
		GameManager.canClick = false;
		Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
		GameManager.boxButtonList.Clear();
		GameManager.boxButtonList.Add(this.CloseButton);
		GameManager.buttonIndex = 0;
		Debug.Log("count" + GameManager.boxButtonList.Count);
		this.UpdateHandPosition();
		GameManager.canClick = true;
	}
	
	public void UpdateHandPosition()
	{
		Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
		if(GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
		{
			Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
			if(GameManager.buttonIndex == 1)
			{
				// The hand sits 0.16 left of and 0.2 above the button, so a button at (0, 0, 0)
				// puts it at (-0.16, 0.2, 0).
				Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(-0.16f,0.2f,0);
			}
			else
			{
				Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(-0.16f,0.2f,0);
			}
		}
	}
	
	public void JoyHandOK(bool isBack = false)
	{
		if (isBack)
		{
			// This path sets Time.timeScale to 1 before the same resume steps the click handler
			// runs.
			Time.timeScale = 1.0f;
			ClosePopup();
			GameManager.canParse = true;
			Singleton<LevelController>.Instance.ResumeWithScale();
			InGameInterfaceView.Instance.InitGameJoyHand();
			return;
		}
		// Only index 0, the close button, is handled.
		int index = GameManager.buttonIndex;
		if(index == 0)
		{
			Time.timeScale = 1.0f;
			ClosePopup();
			GameManager.canParse = true;
			Singleton<LevelController>.Instance.ResumeWithScale();
			InGameInterfaceView.Instance.InitGameJoyHand();
		}
	}

}
