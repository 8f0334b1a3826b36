/*
 * Shows the out-of-time popup with a restart choice and a menu choice, reachable by mouse click or
 * by the joystick hand. Start flags the level as out of time, finds both buttons under
 * ButtonsHolder, replaces the hand with a fresh one parented here and starts InitBoxButton. After
 * 1.5 real seconds that coroutine fills the shared GameManager.boxButtonList with restart at index
 * 0 and menu at index 1, the order JoyHandOK's switch relies on. Restart reloads
 * GameStatus.currentLevel through the loader, and menu calls LevelController.LoadNextGameScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**************************************
* Shown when the player runs out of time. It lets the player restart the level
* or go back to the menu.
 * ************************************/

public class OutOfTimePopup : GenericPopup
{
    public static OutOfTimePopup Instance;

    private Color unavailableColor;

    /// <summary>
    /// These fields are static, so they hold the buttons of the most recently started instance, and
    /// InitBoxButton reads them after its wait.
    /// </summary>
    public static Transform RestartButton;
    public static Transform MenuButton;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        Instance = this;
        // Static flag on LevelController, set true as soon as this popup starts.
        LevelController.outOfTime = true;
        DebugMessages.Write(Singleton<GameManager>.Instance.GetGameStatus().GetTotalCoins());
        unavailableColor = new Color(1, 1, 1, 0.5f);
        Debug.Log("In momentul in care ma uit la un video, cand se termina, tre sa apelez functia de resume!!!!");

        RestartButton = this.transform.Find("ButtonsHolder/RestartLevelButtonHolder");
        MenuButton = this.transform.Find("ButtonsHolder/MenuButtonHolder");

        Object.Destroy(Singleton<GameManager>.Instance.joyHand);
        Singleton<GameManager>.Instance.joyHand = Instantiate(Singleton<GameManager>.Instance.joyHandPre) as GameObject;
        Singleton<GameManager>.Instance.joyHand.transform.parent = this.transform;
        Singleton<GameManager>.Instance.joyHand.layer = 11;
        // The string form of StartCoroutine passes 1.5 as InitBoxButton's single waitTime
        // argument.
        StartCoroutine("InitBoxButton", 1.5f);
    }

    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);

        // Both checks run on every click, and they compare against the button names listed under
        // InGameLevelCompletedPopup in AllButtons.
        if (button.name == AllButtons.RestartButton_InGameLevelCompletedPopup.ToString())
        {
            loader.LoadNewScene(GameStatus.currentLevel, true, LoadingDirection.Default);
            ClosePopup();
            DisablePopup();
        }

        if (button.name == AllButtons.MenuButton_InGameLevelCompletedPopup.ToString())
        {
            Singleton<LevelController>.Instance.LoadNextGameScene();
            ClosePopup();
            DisablePopup();
        }
    }

    private void Resume(bool result)
    {
        if (result)
        {
            Debug.Log("RESUME");
            parent = Singleton<LevelController>.Instance.inGameInterfaceGo;
            Singleton<LevelController>.Instance.ResumeOutOfTime();
            DisablePopup();
            ClosePopup();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void InitBoxButtonList()
    {
        GameManager.curPanel = PanelType.GameFailPop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        Invoke("UpdateJoy", 1.5f);
    }

    private IEnumerator InitBoxButton(float waitTime)
    {
        GameManager.curPanel = PanelType.GameFailPop;
        GameManager.canClick = false;
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(false);

        // The wait uses Time.realtimeSinceStartup rather than WaitForSeconds, so it still ends
        // when Time.timeScale is 0; with start = 10.0 and waitTime = 1.5, it yields every frame
        // until the real clock reaches 11.5.
        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < start + waitTime)
        {
            yield return null;
        }

        GameManager.boxButtonList.Clear();
        //插入按钮
        GameManager.boxButtonList.Add(RestartButton);
        GameManager.boxButtonList.Add(MenuButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();


        GameManager.canClick = true;
    }

    private void UpdateJoy()
    {
        GameManager.boxButtonList.Clear();
        GameManager.boxButtonList.Add(RestartButton);
        GameManager.boxButtonList.Add(MenuButton);

        GameManager.buttonIndex = 0;
        Debug.Log("count" + GameManager.boxButtonList.Count);
        UpdateHandPosition();

        GameManager.canClick = true;
    }

    public void UpdateHandPosition()
    {
        Singleton<GameManager>.Instance.joyHand.gameObject.SetActive(true);
        // An out-of-range index leaves the hand where it is, while index 0 or 1 puts the hand
        // exactly on that button's position.
        if (GameManager.buttonIndex >= 0 && GameManager.buttonIndex < GameManager.boxButtonList.Count)
        {
            Transform selectedButton = GameManager.boxButtonList[GameManager.buttonIndex];
            if (GameManager.buttonIndex == 1)
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0.0f, 0.0f, 0.0f);
            }
            else
            {
                Singleton<GameManager>.Instance.joyHand.transform.position = selectedButton.position + new Vector3(0, 0, 0);
            }
        }
    }

    public void JoyHandOK(bool isBack = false)
    {
        // A back input acts like the menu choice.
        if (isBack)
        {
            // Time.timeScale is reset to 1 before each scene change so that time runs at normal
            // speed after the load.
            Time.timeScale = 1.0f;
            Singleton<LevelController>.Instance.LoadNextGameScene();
            ClosePopup();
            return;
        }
        // Index 0 is restart and 1 is menu, matching the add order in InitBoxButton; any other
        // index does nothing.
        switch (GameManager.buttonIndex)
        {
            case 0:
                Time.timeScale = 1.0f;
                loader.LoadNewScene(GameStatus.currentLevel, true, LoadingDirection.Default);
                ClosePopup();
                break;
            case 1:
                Time.timeScale = 1.0f;
                Singleton<LevelController>.Instance.LoadNextGameScene();
                ClosePopup();
                break;
        }
    }

}
