using UnityEngine;

/*
 * This is the game over screen: it restarts the game or goes back to the title screen
 * */
public class GameOverView : GenericInterfaceView
{

    public override void PerformClickActions(GameObject button)
    {
        base.PerformClickActions(button);
        if (button.name == AllButtons.RestartButton_GameOver.ToString())
        {
            Debug.Log("Instructions");

            correspondingController.LoadNewScene(SceneNames.Level1.ToString(), true, LoadingDirection.Default);
        }
        if (button.name == AllButtons.MainMenuButton_GameOver.ToString())
        {
            Debug.Log("Instructions");

            correspondingController.LoadNewScene(SceneNames.TitleScreen.ToString(), true, LoadingDirection.Default);
        }

    }

}
