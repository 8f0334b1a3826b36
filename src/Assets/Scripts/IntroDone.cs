/*
 * Runs the intro cinematic. On start it turns the GUI camera's lens flare back on and waits, one
 * frame at a time, for the game manager's input manager. Once that exists, it listens for button
 * presses and starts the cinematic music. A skip press, or any other call to LoadLevel, loads the
 * small garage scene.
 */
using UnityEngine;
using System.Collections;

public class IntroDone : MonoBehaviour
{
    private bool load = false;
    private IInput input;
    private bool showButton = true;

    public void LoadLevel()
    {
        // Only the first call starts the scene load; later calls do nothing.
        if (!this.load)
        {
            // Time scale is put back to normal before leaving, so the next scene does not start
            // with slowed or paused time.
            Time.timeScale = 1f;
            this.load = true;
            GameObject.Find("GUICamera").GetComponent<FlareLayerComponent>().DisableLens(true);
            Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene(SceneNames.Garage_Small.ToString(), true, LoadingDirection.Default);
            Destroy(GetComponent<AudioSource>());
        }
    }

    private void Start()
    {
        GameObject.Find("GUICamera").GetComponent<FlareLayerComponent>().DisableLens(false);
        StartCoroutine(initializeButtons());
    }

    IEnumerator initializeButtons()
    {
        input = Singleton<GameManager>.Instance.GetInputManager();

        // Polls once per frame until the manager returns an input, because subscribing to a null
        // input would throw.
        while (input == null)
        {
            input = Singleton<GameManager>.Instance.GetInputManager();
            yield return null;
        }

        input.onButtonDown += Skip;
        input.SetCamera(CameraManagerGlobal.guiCamera);
        Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.MusicCinematic, false);
    }

    private void Skip(Object button)
    {
        // Buttons are told apart by object name, so presses on every other button are ignored.
        if (button.name == "SkipCinematicButton")
        {
            LoadLevel();
            showButton = false;
            input.onButtonDown -= Skip;
        }
    }

    private void OnDestroy()
    {
        // input is still null if the object is destroyed before the coroutine got an input
        // manager, and then there is nothing to unsubscribe.
        if (input != null)
        {
            input.onButtonDown -= Skip;
        }
    }
}
