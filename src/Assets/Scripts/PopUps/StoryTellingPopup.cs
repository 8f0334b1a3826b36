/*
 * Shows the story for the pack the player has reached, or the ending story once the game is done,
 * printed with a typewriter effect and, in English, with a voice over. Start launches two
 * coroutines. InitalizeText picks the text and voice and starts the printer. InitBoxButtonList
 * locks input for 1.5 seconds and then registers the close button as the only joystick target.
 * Closing by click or by joystick stops the voice by destroying its audio source, then either
 * loads the next scene when the game is done or returns to level selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/***********************************
 * Displays the story text for the current pack with a typewriter effect and plays its voice over.
 * **************************/

public class StoryTellingPopup : GenericPopup
{
    public static StoryTellingPopup Instance;
    private TextMesh storyText;

    private CurrentLevelProperties currentLevelPropetries;
    private List<string> textList;

    private SpecialSounds specialSound;
    private SoundNames voiceOver;
    private float soundVolume;

    public Transform CloseButton;
    public override void Start()
    {
        base.Start();
        Instance = this;
        StartCoroutine(InitalizeText());
        // When the popup's object name contains Level and the saved neveShowRate flag is set, the
        // RateButton object is removed from the scene.
        if (gameObject.name.Contains("Level") && Singleton<GameManager>.Instance.GetGameStatus().savedProperties.neveShowRate)
        {
            Destroy(GameObject.Find("RateButton"));
        }
        CloseButton = this.transform.Find("AlignCenter/CloseButtonHolder");
        // Replaces the shared joystick hand with a new instance parented to this popup on layer
        // 11; returning to level selection moves it back to layer 10.
        Object.Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = this.transform;
        Singleton<GameManager>.Instance.joyHand.layer = 11;
        StartCoroutine(this.InitBoxButtonList());
    }
    private IEnumerator InitalizeText()
    {
        //one thing that we know for sure is that the LAST UNFINISHED GAME SCENE is the one that we need to read next

        storyText = GameObject.Find("StoryPopupText")?.GetComponent<TextMesh>();
        // GameObject.Find returns null until the text object exists, so this polls once per frame,
        // logging an error on each miss, and continues only once the TextMesh is found.
        while (storyText == null)
        {
            storyText = GameObject.Find("StoryPopupText")?.GetComponent<TextMesh>();
            Debug.LogError("STORY Not Found");
            yield return null;
        }

        if (!Singleton<GameManager>.Instance.GetGameStatus().gameDone)
        {
            yield return new WaitForSeconds(1.0f);
            // Pack numbers 0 to 4 pick stories 1 to 5; for example, currentPack 2 selects
            // pack3StoryPopup_id and VO_Story3.
            currentLevelPropetries = Singleton<GameManager>.Instance.GetGameStatus().DetermineLastPlayableLevel();
            //what pack
            if (currentLevelPropetries.currentPack == 0)
            {
                textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.pack1StoryPopup_id.ToString(), storyText);
                voiceOver = SoundNames.VO_Story1;
            }
            if (currentLevelPropetries.currentPack == 1)
            {
                textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.pack2StoryPopup_id.ToString(), storyText);
                voiceOver = SoundNames.VO_Story2;
            }
            if (currentLevelPropetries.currentPack == 2)
            {
                textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.pack3StoryPopup_id.ToString(), storyText);
                voiceOver = SoundNames.VO_Story3;
            }
            if (currentLevelPropetries.currentPack == 3)
            {
                textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.pack4StoryPopup_id.ToString(), storyText);
                voiceOver = SoundNames.VO_Story4;
            }
            if (currentLevelPropetries.currentPack == 4)
            {
                textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.pack5StoryPopup_id.ToString(), storyText);
                voiceOver = SoundNames.VO_Story5;
            }
        }
        else  // the game is done
        {
            // Once the game is finished, the completion text and VO_Story6 are used whatever the
            // pack.
            textList = Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchColliderTypeWriter(TextIds.gameCompleteStoryPopup_id.ToString(), storyText);
            voiceOver = SoundNames.VO_Story6;
        }
        //because the voice over is not a game fx
        if (TextManager.currentLanguage == SuportedLanguages.EN)
        {
            // The voice is registered only for English; otherwise specialSound stays null, which
            // is why the close paths check it before destroying its audioSource.
            specialSound = new SpecialSounds(voiceOver, null);
            Singleton<GameManager>.Instance.GetSoundManager().AddSpecialSound(specialSound, false);
        }

        // Objects whose name contains Level use the frame-based printer and all others the basic
        // printer, so the matching component must be on the text object.
        if (gameObject.name.Contains("Level"))
        {
            storyText.gameObject.GetComponent<RetroPrinterScriptBasicUsingFrames>().StartWriteText(textList);
        }
        else
        {

            storyText.gameObject.GetComponent<RetroPrinterScriptBasic>().StartWriteText(textList);
        }
        soundVolume = Singleton<GameManager>.Instance.GetSoundManager().GetFxVolume();
    }

    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        if (button.name == AllButtons.CloseButton_StoryPopup.ToString())
        {
            if (specialSound != null)
            {
                // Destroying the AudioSource stops the voice over if it is still playing.
                Destroy(specialSound.audioSource);
            }

            if (Singleton<GameManager>.Instance.GetGameStatus().gameDone)
            {
                Singleton<LevelController>.Instance.LoadNextGameScene();  //最后一关过了，返回选择关卡界面
                DisablePopup();
            }
            else
            {
                // canParse is set back to true and the hand returned to layer 10 before level
                // selection is re-initialised.
                GameManager.canParse = true;
                Singleton<GameManager>.Instance.joyHand.layer = 10;
                SelectLevelController.Instance.InitSelectLevel();
            }
            ClosePopup();
        }
    }

    public override void ClosePopup()
    {
        base.ClosePopup();
    }

    private IEnumerator InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.StoryTellPopup;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(CloseButton);
        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        this.UpdateHandPosition();
        GameManager.canClick = true;

    }

    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 1)
            {
                // The hand sits 0.1 left of and 0.12 above the button, so a button at (2, 1, 0)
                // puts it at (1.9, 1.12, 0).
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(-0.1f, 0.12f, 0.0f);
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(-0.1f, 0.12f, 0);
            }
        }
    }

    public void JoyHandOK(bool isBack = false)
    {
        if (isBack)
        {
            if (specialSound != null)
            {
                Destroy(specialSound.audioSource);
            }

            // Unlike the click handler, this path also re-enables canParse and re-initialises
            // level selection after loading the next scene when the game is done.
            if (Singleton<GameManager>.Instance.GetGameStatus().gameDone)
            {
                Singleton<LevelController>.Instance.LoadNextGameScene();  //最后一关过了，返回选择关卡界面
                DisablePopup();
            }
            GameManager.canParse = true;
            Singleton<GameManager>.Instance.joyHand.layer = 10;
            SelectLevelController.Instance.InitSelectLevel();
            ClosePopup();
            return;
        }
        // Index 0 is the close button, the only entry InitBoxButtonList adds.
        if (GameManager.buttonIndex == 0)
        {
            if (specialSound != null)
            {
                Destroy(specialSound.audioSource);
            }

            if (Singleton<GameManager>.Instance.GetGameStatus().gameDone)
            {
                Singleton<LevelController>.Instance.LoadNextGameScene();
                DisablePopup();
            }
            GameManager.canParse = true;
            Singleton<GameManager>.Instance.joyHand.layer = 10;
            SelectLevelController.Instance.InitSelectLevel();
            ClosePopup();
        }

    }
}
