/*
 * Plays music on one looping AudioSource, effects on a second, and extra special sounds on sources
 * added to the camera object. InitializeSoundManager must run before any Add method, since those
 * use cameraRef and allSounds to build clip paths. Public calls only set flags and stored volumes.
 * Update then runs the fades each frame, starts a queued loop once the old one has faded out, and
 * applies stored volumes when no fade or mute is active.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Sound manager for managing sound fx. 
/// </summary>
public class SoundManager : MonoBehaviour, ISound
{
    #region hidden variables
    private float fxVolume = 0f;
    private float musicVolume = 0f;
    /// <summary>
    /// Volumes remembered by ChangeFxState and ChangeMusicState while a channel is switched off, so
    /// switching it back on restores them.
    /// </summary>
    private float currentFxVolume = 0f;
    private float currentMusicVolume = 0f;
    
    private bool fxOn = false;
    private bool musicOn = false;

    private GameObject cameraRef;
    
    internal List<SpecialSounds> specialSounds = new List<SpecialSounds>(); //special sound will be added when a new list will be made

    public AudioSource loopAudioSource;
    public AudioSource fxAudioSource;
    
    private SoundNames currentLoopSound = SoundNames.Buttons_Arrow;
    private float fadeInTime = 0f;
    private float fadeOutTime = 0f;
    private bool fadeOutLoop = false;
    private bool fadeIn = false;
    private bool loopNewSound = true;
    /// <summary>
    /// loopSoundClip holds the clip waiting for a fade-out to finish; a second AddLoopSound during
    /// that fade replaces it.
    /// </summary>
    private Object specialSoundClip = null, loopSoundClip = null;
    /// <summary>
    /// Set by whichever fade-out finishes, loop or fx, and read by Update to start a queued loop.
    /// </summary>
    private bool fadeOutComplete = false;
    private bool startNewLoop = false;
    /// <summary>
    /// True between MuteAllSounds and ResumeAllSounds; while set, no code here writes a non-zero
    /// volume and fade-ins end at once.
    /// </summary>
    private bool stopAllSounds = false;
    private bool fadeOutFx = false;

    /// <summary>
    /// Gates AddFxSound; StopSoundsWithFade clears it and FadeOutSound sets it again when a fade
    /// finishes.
    /// </summary>
    private bool canStartSound = false;
    private bool volumeChanged = false;

    private AllSounds allSounds;
    #endregion
   void Start()
    {
        canStartSound = true;
        //set values for fading
        fadeInTime = 0.5f;
        fadeOutTime = 0.5f;
    }

    public void InitializeSoundManager(GameObject _cameraRef, float _fxVolume, float _musicVolume, AllSounds  _allSounds)
    {
        cameraRef = _cameraRef;

        // Live and remembered volumes start equal, so a first switch-off and switch-on returns to
        // the starting level.
        fxVolume = currentFxVolume = _fxVolume;
        musicVolume = currentMusicVolume = _musicVolume;

        this.allSounds = _allSounds;

        // A zero start volume counts as off; switching it on then restores the remembered 0, so
        // the channel stays silent until a volume is set.
        if (fxVolume > 0f)
        {
            fxOn = true;
        }
        
        if (musicVolume > 0f)
        {
            musicOn = true;
        }
    }
    #region Sound Manangement Public Functions

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public float GetFxVolume()
    {
        return fxVolume;
    }

    public void SetMusicVolume(float adjustPercent)
    {        
        float newValue = adjustPercent;

        // Clamps to the range 0 to 1, for example 1.3 becomes 1 and -0.2 becomes 0. The
        // AudioSource is not touched here; Update applies the value later.
        if (newValue > 1f)
        {
            newValue = 1;
        }

        if (newValue < 0f)
        {
            newValue = 0;
        }

        volumeChanged = true;
        musicVolume = newValue;
    }

    public void SetFxVolume(float adjustPercent)
    {
       float  newValue = adjustPercent;

        if (newValue > 1f)
        {
            newValue = 1;
        }

        if (newValue <= 0f)
        {
            newValue = 0;
        }

        volumeChanged = true;
        fxVolume = newValue;
    }

    public void ChangeFxState()
    {
        // Example: with fxVolume at 0.8, switching off stores 0.8 and sets 0, and switching on
        // restores 0.8.
        if (fxOn)
        {
            currentFxVolume = fxVolume;
            fxVolume = 0f;
            fxOn = false;
        }
        else
        {
            fxVolume = currentFxVolume;
            fxOn = true;
        }
        volumeChanged = true;
    }

    public void ChangeMusicState()
    {
        if (musicOn)
        {
            currentMusicVolume = musicVolume;
            musicOn = false;
            musicVolume = 0f;
        }
        else
        {
            musicOn = true;
            musicVolume = currentMusicVolume;
        }
        volumeChanged = true;
    }

    #endregion Sound Manangement Public Functions
    #region Private Methods


    /// <summary>
    /// Update values for loop sound fade
    /// </summary>
    void Update()
    {
        if (fadeOutLoop)
        {
            // Fades run before the queued-loop check, so a fade-out that ends this frame starts
            // the new loop in the same frame.
            FadeOutSound(loopAudioSource, fadeOutTime);            
        }
        if (fadeOutFx)
        {
            FadeOutSound(fxAudioSource, fadeOutTime);
        }
        if (fadeIn)
        {
            FadeInSound(loopAudioSource, fadeInTime);
        }

        // Set together by AddLoopSound when a loop was already playing; the new clip starts at the
        // volume of 0 left by the fade-out and ramps up through fadeIn.
        if (fadeOutComplete && startNewLoop)
        {
            fadeOutComplete = false;
            startNewLoop = false;
            fadeIn = true;

            StartLoopSound(loopSoundClip, loopNewSound);
        }
        // While any fade or mute is active, volumeChanged stays true, so the stored volumes are
        // applied on the first idle frame after it.
        if (!fadeIn && !fadeOutLoop && !stopAllSounds && !fadeOutFx && volumeChanged)
        {
            if (fxAudioSource)
            {
                fxAudioSource.volume = fxVolume;            
            }
            if (loopAudioSource)
            {
                loopAudioSource.volume = musicVolume;            
            }
            
            // Special sounds follow the fx volume.
            for (int i = 0; i < specialSounds.Count; i++)
            {
                if (specialSounds[i].audioSource != null)
                {
                    specialSounds[i].audioSource.volume = fxVolume;
                }
            }

            //Here we set their volume
            volumeChanged = false;
        }
    }

    /// <summary>
    /// Based on a string we load a Unity Audio;
    /// </summary>
    /// <param name="_soundName"></param>
    /// <returns></returns>
    public Object LoadSoundByName(string _soundName, string folderName = "")
    {
        Object resourceSound = null;

        // With no folder the name is looked up at the root of Resources, otherwise as folder/name;
        // Resources.Load yields null for a missing asset, and that null is returned.
        if (folderName == string.Empty)
        {
            try
            {
                resourceSound = (AudioClip)Resources.Load(_soundName, typeof(AudioClip));
            }
            catch
            {
                Debug.Log("Error loading " + _soundName);
            }
        }
        else
        {
            try
            {
                resourceSound = (AudioClip)Resources.Load(folderName + "/" + _soundName, typeof(AudioClip));
            }
            catch
            {
                Debug.Log("Error loading texture " + _soundName + " in folder " + folderName);
            }
        }
        return resourceSound;
    }

    /// <summary>
    ///  From a xml you get the file path for the Sound
    /// </summary>
    /// <param name="sound"></param>
    public void AddSpecialSound(SpecialSounds sound, bool loop = true)
    {
        // Clip names come from allSounds, with the files under Resources/Sounds.
        specialSoundClip = LoadSoundByName(allSounds.GetSoundName(sound.name), "Sounds");
        
        //if the audioSource is null add a new component
        if (sound.audioSource == null)
        {
            // Only a sound that gets a new source here is added to the list, so passing the same
            // object again reuses its source without a second entry.
            sound.audioSource = cameraRef.AddComponent<AudioSource>();
            specialSounds.Add(sound);
        }

        if (!stopAllSounds)
        {
            sound.audioSource.volume = fxVolume;
        }
        
        sound.audioSource.clip = (AudioClip)specialSoundClip;
        sound.audioSource.loop = loop;
        sound.audioSource.playOnAwake = true;
        sound.audioSource.Play();
    }

    //not made yet  
    public void StopSpecialSounds()
    {
        Debug.Log("neimplementat");
    }
    /// <summary>
    /// Play a loop sound from a string parameter;
    /// If a loop Sounds is already running fade out it before add a new one
    /// </summary>
    /// <param name="_soundName"></param>
    public void AddLoopSound(SoundNames sound, bool _fadeIn = true, bool loop = true)
    {
        // The request is skipped only when the same sound is already playing on an existing loop
        // source.
        if (currentLoopSound != sound || !loopAudioSource || !loopAudioSource.isPlaying)
        {
            try
            {
                loopSoundClip = LoadSoundByName(allSounds.GetSoundName(sound), "Sounds");
                
                if (loopAudioSource == null)
                {
                    loopAudioSource = cameraRef.AddComponent<AudioSource>();
                }
                if (!stopAllSounds)
                {
                    loopAudioSource.volume = musicVolume;
                }
                // Three paths: without fade the clip starts at once at musicVolume; with fade over
                // a playing loop the clip is queued until the fade-out ends; with fade and nothing
                // playing it starts at 0 and fades in.
                if (!_fadeIn)
                {
                    StartLoopSound(loopSoundClip, loop);
                }
                else if (loopAudioSource.isPlaying)
                {
                    fadeOutLoop = true;
                    fadeOutComplete = false;
                    startNewLoop = true;
                    loopNewSound = loop;
                }
                else
                {
                    loopAudioSource.volume = 0f;
                    fadeIn = true;                    
                    StartLoopSound(loopSoundClip, loop);
                }
                // Recorded as soon as the request is accepted, even when the clip is still queued
                // behind a fade-out.
                currentLoopSound = sound;
            }
            catch
            {
                Debug.Log("something is wrong with " + sound);
            }
        }
    }

    /// <summary>
    /// Play a sound using the one shot Play or if its a looping sounds use the same method as loopsounds
    /// </summary>
    /// <param name="_soundName"></param>
    /// <param name="loop"></param>
    public void AddFxSound(SoundNames _sound, bool loop = false)
    {            
                
            Object sound = LoadSoundByName(allSounds.GetSoundName(_sound), "Sounds");
            try
            {
                // The clip is loaded before this check, but nothing plays while a fade started by
                // StopSoundsWithFade is still running.
                if (canStartSound)
                {
                    //if fxAudioSource is null add a new component
                    if (fxAudioSource == null)
                    {
                        fxAudioSource = cameraRef.AddComponent<AudioSource>();
                    }
                    if (!stopAllSounds)
                    {
                        fxAudioSource.volume = fxVolume;
                    }

                    if (!loop)
                    {
                        // PlayOneShot lets several effects overlap on the one fx source, while the
                        // looping path replaces the source's clip.
                        fxAudioSource.PlayOneShot((AudioClip)sound, fxAudioSource.volume);
                    }
                    else
                    {
                        fxAudioSource.clip = (AudioClip)sound;
                        fxAudioSource.loop = true;
                        fxAudioSource.playOnAwake = true;
                        fxAudioSource.Play();
                    }
                }
            }
            catch
            {
                Debug.Log("something is wrong with " + _sound);
            }
        }

    
    /// <summary>
    /// Expects loopAudioSource to exist; both callers make sure of that first.
    /// </summary>
    private void StartLoopSound(object soundClip, bool loop = true)
    {
        loopAudioSource.clip = (AudioClip)soundClip;
        loopAudioSource.loop = loop;
        loopAudioSource.playOnAwake = true;
        loopAudioSource.Play();
    }


    /// <summary>
    /// Stop fx and loop sounds with fade effect
    /// </summary>
    public void StopSoundsWithFade()
    {
        Debug.Log("STOP SOUNDS WITH FADE");
        // New effects stay blocked until one of the fade-outs flagged here finishes in Update.
        canStartSound = false;

        if (loopAudioSource != null)
            fadeOutLoop = true;

        if (fxAudioSource != null)
            fadeOutFx = true;
    }

    /// <summary>
    /// Make all sounds volume 0
    /// </summary>
    public void MuteAllSounds()
    {
        Debug.Log("MUTE ALL SOUNDS");
        // Pause is used instead of Stop so ResumeAllSounds can call Play on the same clips; both
        // sources must already exist here.
        stopAllSounds = true;

        loopAudioSource.volume = 0f;

        if (loopAudioSource.isPlaying)
        {
            loopAudioSource.Pause();            
        }

        fxAudioSource.volume = 0f;

        if (fxAudioSource.isPlaying)
        {
            fxAudioSource.Pause();
        }

    }

    /// <summary>
    ///  Stop fx and loop sounds
    /// </summary>
    public void StopAllSounds()
    {
        Debug.Log("STOP ALL SOUNDS");

        try
        {
            // Any exception, for example from a null fxAudioSource, is swallowed by the empty
            // catch. stopAllSounds is not set, so later volume changes still apply.
            if (loopAudioSource != null)
            {
                loopAudioSource.volume = 0f;

                if (loopAudioSource.isPlaying)
                {
                    loopAudioSource.Stop();
                    loopAudioSource.clip = null;
                }
            }

            fxAudioSource.volume = 0f;
            if (fxAudioSource.isPlaying)
            {
                fxAudioSource.Stop();
            }
        }
        catch
        {
        }
    }
    
    /// <summary>
    /// Stops all sounds fx; comes after StopAllSound
    /// </summary>
    public void DestroyAllSounds()
    {
        Debug.Log("DESTROY ALL SOUNDS");

        if (loopAudioSource)
        {
            loopAudioSource.volume = 0f;

            if (loopAudioSource.isPlaying)
            {
                loopAudioSource.clip = null;
            }
        }

        if (fxAudioSource)
        {
            fxAudioSource.volume = 0f;

            if (fxAudioSource.isPlaying)
            {
                fxAudioSource.clip = null;
            }
            
        }
        AudioSource[] audioSources;
        // After the manager's own sources are cleared, every AudioSource that FindObjectsOfType
        // returns is stopped, including ones this manager did not create.
        audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audioSource in audioSources)
        {

            audioSource.Stop();
        }

        fadeOutFx = false;
    }

    /// <summary>
    /// Resume all sounds that have been paused
    /// </summary>
    public void ResumeAllSounds()
    {
        Debug.Log("RESUME ALL SOUNDS");
        // Acts only after MuteAllSounds; in any other case the call does nothing.
        if (stopAllSounds)
        {
            stopAllSounds = false;
            loopAudioSource.volume = musicVolume;
            loopAudioSource.Play();

            fxAudioSource.volume = fxVolume;
            fxAudioSource.Play();
        }
    }

    /// <summary>
    /// Call from Update
    /// Check for audio volume
    /// </summary>
    /// <param name="value"></param>
    void FadeOutSound(AudioSource targetAudioSource, float fadeTime)
    {
        if (targetAudioSource != null)
        {
            // Each frame lowers the volume by deltaTime / fadeTime, so at fadeTime 0.5 and
            // deltaTime 0.02 it drops 0.04 per frame, and from 1.0 it reaches 0.1 or less after 23
            // frames. Time.deltaTime is 0 when Time.timeScale is 0, so a fixed 0.02 / fadeTime
            // step keeps the fade moving while the game is paused.
            if (targetAudioSource.volume > 0.1)
            {
                if (Time.deltaTime == 0)
                {
                    targetAudioSource.volume -= 0.02f / fadeTime;
                }
                else
                {
                    targetAudioSource.volume -= Time.deltaTime / fadeTime;
                }
            }
            else
            {
                // At 0.1 or below the source is silenced, stopped and emptied, and the fade flag
                // for that source is cleared so Update stops calling this.
                canStartSound = true;
                targetAudioSource.volume = 0f;
                fadeOutComplete = true;
                targetAudioSource.Stop();
                targetAudioSource.clip = null;

                if (targetAudioSource == loopAudioSource)
                {
                    fadeOutLoop = false;
                }
                else
                {
                    if (targetAudioSource == fxAudioSource)
                    {
                        fadeOutFx = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Call from Update
    /// Check for Loop audio volume
    /// </summary>
    /// <param name="variableName"></param>
    void FadeInSound(AudioSource targetAudioSource, float fadeTime)
    {
        float newVolume;
        // The target volume is musicVolume for the loop source and fxVolume for any other.
        if (targetAudioSource == loopAudioSource)
        {
            newVolume = musicVolume;
        }
        else
        {
            newVolume = fxVolume;
        }
        if (!stopAllSounds)
        {
            if (targetAudioSource.volume < newVolume)
            {
                // Rises by deltaTime / fadeTime each frame until the target is reached; with
                // musicVolume 0.8 and steps of 0.04, that takes 20 frames from 0.
                targetAudioSource.volume += Time.deltaTime / fadeTime;
            }
            else
            {
                fadeIn = false;
            }
        }
        else
        {
            // A mute ends the fade-in at once and leaves the volume where it was.
            fadeIn = false;
        }
    }

    public void StopFxSounds()
    {
        Debug.Log("STOP FX SOUNDS");

        // Stops at once without a fade and leaves the fade flags as they are.
        if (fxAudioSource != null)
        {
            fxAudioSource.Stop();
        }
    }

    /// <summary>
    /// Stop all music from game
    /// </summary>
    public void StopMusic()
    {
        Debug.Log("STOP MUSIC SOUNDS");

        if (loopAudioSource != null)
        {
            loopAudioSource.Stop();
        }
    }

    /// <summary>
    /// Fade loop
    /// </summary>
    public void FadeOutLoop()
    {
        // Fades out only; no new loop starts unless AddLoopSound has already queued one.
        fadeOutLoop = true;
    }

    #endregion


    private void OnGUI()
    {
    }

}
