/*
 * Handles the two buttons of the game-completed popup. Restart reloads GameStatus.currentLevel and
 * menu loads the title screen, each through the popup's loader, and the popup is then disabled.
 */
using UnityEngine;

public class InGameGameCompletedPopUp : GenericPopup
{
    public static object Instance { get; internal set; }

    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        
        if (button.name == AllButtons.RestartButton_InGameGameCompletedPopup.ToString())
        {
            loader.LoadNewScene(GameStatus.currentLevel, true, LoadingDirection.Default);
            DisablePopup();
        }

        if (button.name == AllButtons.MenuButton_InGameGameCompletedPopup.ToString())
        {
            loader.LoadNewScene(SceneNames.TitleScreen.ToString(), true, LoadingDirection.Default);
            DisablePopup();
        }
    }
}
