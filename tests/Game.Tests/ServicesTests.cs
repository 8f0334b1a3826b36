/*
 * Exercises the game's services one at a time against the test host: it boots a GameManager and
 * checks the managers it builds, round-trips progress through SaveManager and PlayerPrefs, looks
 * texts up in TextManager, counts down a TimeManager, plays music and effects in SoundManager,
 * runs colour and move tweens through TweenManager, and routes clicks through InputManager. Each
 * test builds its own objects, drives them with Host.Step, and reads the result back through the
 * service's own getters or through state the host records, such as LastException.
 * TweenDoneReceiver counts the completion messages that the tweens send by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs 1-5: boot, saving, texts, sounds, tweens and input, through the game's own services.
public class ServicesTests : GameTest
{
    [Fact]
    public void BootCreatesTheManagersLoadsTheSaveAndHandsOver()
    {
        // Starts non-null, so the final Assert.Null proves that onInterfaceWasLoaded fired and
        // handed over a null name; had the event never run, the value would still be "none".
        string handedOver = "none";
        GameManager game = Boot(1);
        // The handler is attached before any step, so a hand-over during the 40 steps is caught.
        game.GetAssetLoader().onInterfaceWasLoaded += name => handedOver = name;
        Host.Step(40);

        Assert.NotNull(game.GetSaveManager());
        Assert.NotNull(game.GetAssetLoader());
        Assert.NotNull(game.GetTweenAnimationManager());
        Assert.NotNull(game.GetInputManager());
        Assert.NotNull(game.GetTextmanager());
        Assert.NotNull(game.GetSoundManager());
        // After boot the status holds five packs, English is the saved language, quality level 1
        // is set and FirstGameIn is recorded as 1.
        Assert.Equal(5, game.GetGameStatus().AllPacks.Count);
        Assert.Equal((int)SuportedLanguages.EN, game.GetGameStatus().savedProperties.language);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, PlayerPrefs.GetInt("FirstGameIn"));
        Assert.Null(handedOver);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void BootWithCloudSaveStartsOnTheLocalSave()
    {
        GameManager game = Boot(0);
        // Set right after Boot and before any step, so the boot that runs during Host.Step sees
        // cloud saving on; the five packs must still be there from the local save.
        game.cloudSave = true;
        Host.Step(40);

        Assert.Equal(5, game.GetGameStatus().AllPacks.Count);
        Assert.NotNull(game.GetCloudSaveManager());
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ProgressSavedIntoPlayerPrefsLoadsBackEqual()
    {
        SaveManager save = new SaveManager();
        SavedProperties properties = save.Load();
        // The cast picks the ISave<SavedPacks> Load, which reads the packs apart from the
        // properties returned by the plain Load.
        SavedPacks packs = ((ISave<SavedPacks>)save).Load();
        properties.coinsGlobal = 1234;
        // Only slot [2][1][3] is zeroed; its neighbour [2][1][2] keeps 100, and the reload checks
        // both to show that just one slot was written.
        properties.carUpgrades[2][1][3] = 0;
        properties.NewPacks[0].worlds[0].levels[1].levelDone = true;
        packs.NewPacks[1].worlds[2].levels[4].levelLocked = false;
        save.Save(properties);
        save.Save(packs);

        // Starts from -1 cast to LoadMessages, so the NoError assertion reflects what
        // onLoadingDone reported during the second manager's Load.
        LoadMessages loaded = (LoadMessages)(-1);
        // A new SaveManager shares no state with the first one, so anything it loads must have
        // come through PlayerPrefs.
        SaveManager again = new SaveManager();
        again.onLoadingDone += message => loaded = message;
        SavedProperties back = again.Load();
        SavedPacks packsBack = ((ISave<SavedPacks>)again).Load();

        Assert.Equal(LoadMessages.NoError, loaded);
        Assert.Equal(1234, back.coinsGlobal);
        Assert.Equal(0, back.carUpgrades[2][1][3]);
        Assert.Equal(100, back.carUpgrades[2][1][2]);
        Assert.True(back.NewPacks[0].worlds[0].levels[1].levelDone);
        Assert.False(packsBack.NewPacks[1].worlds[2].levels[4].levelLocked);
    }

    [Fact]
    public void MissingSaveGivesTheDefaults()
    {
        SavedProperties properties = new SaveManager().Load();
        // Loading with no save leaves the serializedDataNew key unset and returns defaults: no
        // coins, language -1, music volume 1 and three packs.
        Assert.False(PlayerPrefs.HasKey("serializedDataNew"));
        Assert.Equal(0, properties.coinsGlobal);
        Assert.Equal(-1, properties.language);
        Assert.Equal(1.0f, properties.musicVolume);
        Assert.Equal(3, properties.NewPacks.Count);
    }

    [Fact]
    public void TextsAreLookedUpByIdInTheCurrentLanguage()
    {
        TextManager texts = new TextManager();
        texts.ReadXML("GameTextXML");
        texts.SetCurrentLanguage(SuportedLanguages.EN);

        Assert.Equal("Shop", texts.GetText(TextIds.shop_id.ToString()));
        // An unknown id does not give an empty string: GetText throws NullReferenceException with
        // a message containing "was not found in xml".
        Exception error = Assert.Throws<NullReferenceException>(() => texts.GetText("no_such_id"));
        Assert.Contains("was not found in xml", error.Message);
    }

    [Fact]
    public void EveryTextIdTheCodeNamesIsInTheTextsFile()
    {
        TextManager texts = new TextManager();
        texts.ReadXML("GameTextXML");
        texts.SetCurrentLanguage(SuportedLanguages.EN);
        // Each TextIds name is passed as the assertion message, so a failure names the id; an id
        // missing from the file would throw as above.
        foreach (string id in Enum.GetNames(typeof(TextIds)))
            Assert.False(string.IsNullOrEmpty(texts.GetText(id)), id);
    }

    [Fact]
    public void TimerCountsDownInFramesAndFormatsMinutesAndSeconds()
    {
        TimeManager timer = new GameObject("Timer").AddComponent<TimeManager>();
        // Passing false here and starting at 75 makes the clock run down; after 30 steps it reads
        // 74, so 30 steps take one second off, and 74 seconds formats as "01:14".
        timer.SetPositiveOrNegativeCounter(false);
        timer.StartTimer(75f);
        Host.Step(30);

        Assert.Equal(74f, timer.GetFloatTime(), 3);
        Assert.Equal("01:14", timer.GetFormatedTime());
        // While paused, another 30 steps leave the time at 74.
        timer.PauseTimer();
        Host.Step(30);
        Assert.Equal(74f, timer.GetFloatTime(), 3);
    }

    [Fact]
    public void SoundManagerPlaysALoopAndAnEffectAtTheVolumesSet()
    {
        GameObject camera = new GameObject("GUICamera");
        SoundManager sounds = new GameObject("Sounds").AddComponent<SoundManager>();
        AllSounds names = sounds.gameObject.AddComponent<AllSounds>();
        // Filling testSound with every SoundNames name lets the manager find TS_Music and
        // Buttons_Small by name.
        names.testSound = new List<string>(Enum.GetNames(typeof(SoundNames)));
        // The asserts below show the order of the two volumes: 0.4 ends up on the effects source
        // and 0.8 on the loop source.
        sounds.InitializeSoundManager(camera, 0.4f, 0.8f, names);
        Host.Step(1);

        sounds.AddLoopSound(SoundNames.TS_Music, false, true);
        sounds.AddFxSound(SoundNames.Buttons_Small);
        Host.Step(30);

        Assert.True(sounds.loopAudioSource.isPlaying);
        Assert.True(sounds.loopAudioSource.loop);
        Assert.Equal("TS_Music", sounds.loopAudioSource.clip.name);
        Assert.Equal(0.8f, sounds.loopAudioSource.volume, 3);
        // lastOneShot is the clip the host's audio source recorded for the latest one-shot, so the
        // effect is checked by its clip name.
        Assert.Equal("Buttons_Small", sounds.fxAudioSource.lastOneShot.name);
        Assert.Equal(0.4f, sounds.fxAudioSource.volume, 3);
    }

    [Fact]
    public void SoundManagerStartsAnUnfadedLoopAtOnceAndResumesOrRestartsTheMusic()
    {
        SoundManager sounds = new GameObject("Sounds").AddComponent<SoundManager>();
        AllSounds names = sounds.gameObject.AddComponent<AllSounds>();
        names.testSound = new List<string>(Enum.GetNames(typeof(SoundNames)));
        sounds.InitializeSoundManager(new GameObject("GUICamera"), 0.4f, 0.8f, names);
        Host.Step(1);

        // Without fade-in the track plays at once at the music volume, and stays so.
        sounds.AddLoopSound(SoundNames.TS_Music, false, true);
        sounds.AddFxSound(SoundNames.Buttons_Small);
        Host.Step(2);
        Assert.True(sounds.loopAudioSource.isPlaying);
        Assert.Equal(0.8f, sounds.loopAudioSource.volume, 3);

        // Muted, then resumed: the music comes back at its volume.
        sounds.MuteAllSounds();
        // Muting and then resuming straight away must restore both volumes, 0.8 for music and 0.4
        // for effects.
        sounds.ResumeAllSounds();
        Host.Step(2);
        Assert.True(sounds.loopAudioSource.isPlaying);
        Assert.Equal(0.8f, sounds.loopAudioSource.volume, 3);
        Assert.Equal(0.4f, sounds.fxAudioSource.volume, 3);

        // Stopped, the same track asked for again starts again.
        sounds.StopMusic();
        // After StopMusic, asking for TS_Music again, now with fade-in, must start it playing
        // again; the 60 steps leave time for the fade.
        sounds.AddLoopSound(SoundNames.TS_Music, true, true);
        Host.Step(60);
        Assert.True(sounds.loopAudioSource.isPlaying);
        Assert.Equal("TS_Music", sounds.loopAudioSource.clip.name);
    }

    [Fact]
    public void ColorTweenReachesItsColourAndCallsItsOnCompleteOnTheTweenedObject()
    {
        GameObject tinted = new GameObject("Tinted");
        SpriteRenderer sprite = tinted.AddComponent<SpriteRenderer>();
        TweenDoneReceiver receiver = tinted.AddComponent<TweenDoneReceiver>();
        // The last argument names the method called on completion; TweenComplete is private on
        // TweenDoneReceiver, so it is reached by name on the tinted object. 0.5 is the duration,
        // well inside 40 steps if a step is a thirtieth of a second, as the timer test implies.
        new TweenManager().MakeTween(Color.red, ColorTween.ColorTo, tinted, 0.5f, "linear", "TweenComplete");

        Host.Step(40);
        Assert.Equal(Color.red, sprite.color);
        Assert.Equal(1, receiver.completed);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void TweenMoveReachesItsTargetAndCallsItsOnComplete()
    {
        GameObject moved = new GameObject("Moved");
        TweenDoneReceiver receiver = moved.AddComponent<TweenDoneReceiver>();
        // Moves to (4, 2, 0) over 0.5 with linear easing and sends TweenComplete to moved itself.
        new TweenManager().MakeTween(MoveTween.MoveTo, moved, 4f, 2f, 0f, 0.5f, iTween.EaseType.linear, false, "TweenComplete", moved);

        // After 5 of about 15 steps the object is part-way along x and not yet complete; at a
        // thirtieth of a second per step, linear easing puts x near 4 × 5/15 ≈ 1.3.
        Host.Step(5);
        Assert.InRange(moved.transform.position.x, 0.1f, 3.9f);
        Assert.Equal(0, receiver.completed);
        // After 25 steps in all the tween has ended exactly on the target and completed once.
        Host.Step(20);
        Assert.Equal(new Vector3(4f, 2f, 0f), moved.transform.position);
        Assert.Equal(1, receiver.completed);
    }

    [Fact]
    public void AClickReachesTheNearestEnabledButtonOnItsRay()
    {
        InputManager input = new GameObject("Input").AddComponent<InputManager>();
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        // The camera at z = -10 looks along +z at Near (z = 0) and Far (z = 5), both at the screen
        // centre and on the Buttons layer.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        input.SetCamera(camera);
        BoxCollider near = Button("Near", 0f), far = Button("Far", 5f);
        List<string> seen = new List<string>();
        input.onButtonDown += b => seen.Add(b.name);
        input.onScreenTouch += p => seen.Add("touch");
        Vector3 centre = camera.WorldToScreenPoint(Vector3.zero);
        // A click is a press on one step and a release on the next, both at the screen point of
        // the world origin, where both buttons lie.
        Action click = () =>
        {
            Host.SetMouse(centre, true);
            Host.Step(1);
            Host.SetMouse(centre, false);
            Host.Step(1);
        };

        click();
        near.enabled = false; // as the level select locks a pack
        click();
        near.enabled = true;
        // Moving Near off the Buttons layer shows that only that layer is hit, even with its
        // collider enabled.
        near.gameObject.layer = LayerMask.NameToLayer("Default");
        click();
        far.enabled = false;
        click();
        // Each click raises onScreenTouch before onButtonDown. Click 1 hits Near first; click 2,
        // with Near's collider off, goes on to Far; click 3, with Near on Default, still hits Far;
        // click 4, with Far off too, gives only the touch.
        Assert.Equal(new[] { "touch", "Near", "touch", "Far", "touch", "Far", "touch" }, seen);
    }

    /// <summary>
    /// Builds a clickable target: a box collider at x = y = 0 and depth z, on the Buttons layer.
    /// </summary>
    static BoxCollider Button(string name, float z)
    {
        GameObject button = new GameObject(name);
        button.transform.position = new Vector3(0f, 0f, z);
        button.layer = LayerMask.NameToLayer("Buttons");
        return button.AddComponent<BoxCollider>();
    }
}

/// <summary>
/// Counts TweenComplete messages, which the tweens send by name to the object given as their
/// completion target.
/// </summary>
public class TweenDoneReceiver : MonoBehaviour
{
    public int completed;
    void TweenComplete() { completed++; }
}
