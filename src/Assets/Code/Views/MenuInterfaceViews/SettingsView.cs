/*
 * Routes clicks on the settings menu to a SettingsController found on the same GameObject: the two
 * quality buttons, the music and effects toggles, the back button to the title screen and the
 * credits scene. Most branches play a click sound through the GameManager's sound manager before
 * acting. The controller reference is filled in by a coroutine started from Start, which keeps
 * polling until the component exists. Leaving the menu disables this view after the new menu or
 * scene is requested.
 */
using UnityEngine;
using System.Collections;

public class SettingsView : GenericMenuInterfaceView {

    private SettingsController settingsController;
    public override void Start () {

        // The coroutine is started before base.Start, so its first GetComponent call runs during
        // this Start.
        StartCoroutine(InitializeSettingsView());
        base.Start();
    }
    
    /// <summary>
    /// Polls GetComponent once per frame until a SettingsController is attached, then ends; if one
    /// is already present, the loop body never runs.
    /// </summary>
    IEnumerator InitializeSettingsView ()
    {
        settingsController = gameObject.GetComponent<SettingsController>();
        
        while(settingsController == null) {
            settingsController = gameObject.GetComponent<SettingsController>();
            yield return null;
        }
    }

    public override void PerformClickActions(GameObject button) {
        base.PerformClickActions(button);
        
        // Each branch is a separate if, so a button name is compared against every case; QL1
        // selects low quality and QL2 selects high quality.
        if(button.name == AllButtons.QL1.ToString()) {
            
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonBig_Click, false);

            settingsController.SetLowQuality();
        }

        if(button.name == AllButtons.QL2.ToString()) {
            
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonBig_Click, false);
            
            settingsController.SetHighQuality();
        }

        if(button.name == AllButtons.BackButton_Menu.ToString()) {
            
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Buttons_Back, false);
            
            // Requests the TitleScreen menu with a 1.0 argument, then disables this view.
            menuController.LoadMenu(MenuInterfaces.TitleScreen, gameObject, 1.0f);
            DisableGenericInterfaceView();
        }

        if(button.name == AllButtons.ClearData.ToString()) {
            
            Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.Sett_ButtonBig_Click, false);
        }

        if(button.name == AllButtons.Credits_Settings.ToString()) {
            
            Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene(SceneNames.Credits.ToString(), true);
            DisableGenericInterfaceView();
        }

        if(button.name == AllButtons.MusicButton.ToString()) {
            
            // The MusicOpen object's active state serves as the current music setting: if it is
            // active it is hidden and ChangeMusic gets 0, otherwise it is shown and ChangeMusic
            // gets 1.
            if(settingsController.MusicOpen.activeInHierarchy) {
                settingsController.MusicOpen.SetActive(false);
                settingsController.ChangeMusic(0);
            }
            else {
                settingsController.MusicOpen.SetActive(true);
                settingsController.ChangeMusic(1);
            }
        }

        if(button.name == AllButtons.FxButton.ToString()) {
            
            // Same toggle as music, using FxOpen and ChangeFx.
            if(settingsController.FxOpen.activeInHierarchy) {
                settingsController.FxOpen.SetActive(false);
                settingsController.ChangeFx(0);
            }
            else {
                settingsController.FxOpen.SetActive(true);
                settingsController.ChangeFx(1);
            }
        }
    }
}
