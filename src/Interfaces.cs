/*
 * Declares the contracts between the game's services and scenes, together with the delegate types
 * of their events: sound, text, scene and popup loading, transitions, saves, input, tweens and
 * cars. ILoader, ILogo, IInput and IPlayerInput declare Trigger methods beside their events, so
 * code that holds only the interface can raise an event without invoking the event itself.
 * InGameInterfaceController subscribes to ILoader's onPopupWasClosed and unsubscribes in
 * OnDestroy. PlayerInputController implements IPlayerInput. ICursor and the four interfaces in the
 * Controllers region declare no members.
 */
using UnityEngine;
using System.Collections.Generic;

// The project's own interfaces and the delegates of their events.
// Each interface holds the members the code calls through it; its implementer
// in src already has them (defaults that some callers rely on live here).


#region Sound

public interface ISound
{
    void InitializeSoundManager(GameObject _cameraRef, float _fxVolume, float _musicVolume, AllSounds _allSounds);
    /// <summary>
    /// loop defaults to false here, while AddLoopSound and AddSpecialSound default it to true, so a
    /// call that leaves it out gets the opposite setting depending on which method it uses.
    /// </summary>
    void AddFxSound(SoundNames _sound, bool loop = false);
    void AddLoopSound(SoundNames sound, bool _fadeIn = true, bool loop = true);
    void AddSpecialSound(SpecialSounds sound, bool loop = true);
    float GetFxVolume();
    void SetMusicVolume(float adjustPercent);
    void SetFxVolume(float adjustPercent);
}

#endregion


#region Multilanguage

public interface IMultilanguage
{
    /// <summary>
    /// A call without an argument passes "GameTextXML" as xmlName.
    /// </summary>
    void ReadXML(string xmlName = "GameTextXML");
    void SetCurrentLanguage(SuportedLanguages currentLang);
    string GetText(string stringId);
    void GetTextToMatchCollider(string stringId, TextMesh mesh);
    List<string> GetTextToMatchColliderTypeWriter(string stringId, TextMesh mesh);
}

#endregion


#region Loading

public delegate void MiddleTransitionReached();
public delegate void InterfaceWasLoaded(string currentLoadedInterface);
/// <summary>
/// InGameInterfaceController compares parent with its own gameObject and ignores the event
/// otherwise, so several listeners can share the loader's single event and only the matching one
/// re-enables its view.
/// </summary>
public delegate void PopupWasClosed(GameObject parent);

public interface ILoader
{
    event InterfaceWasLoaded onInterfaceWasLoaded;
    event PopupWasClosed onPopupWasClosed;

    /// <summary>
    /// direction defaults to LoadingDirection.Default, but autoTransition has no default, so every
    /// caller must choose it.
    /// </summary>
    void LoadNewScene(string sceneName, bool autoTransition, LoadingDirection direction = LoadingDirection.Default);
    /// <summary>
    /// Unlike LoadNewScene, this takes enum names for the scene and the interface, and
    /// autotransition defaults to true.
    /// </summary>
    void LoadInterfaceInNewScene(SceneNames sceneName, GUIInterfaceNames interfaceName, bool autotransition = true, LoadingDirection direction = LoadingDirection.Default);
    void LoadPopup(string popupName, GameObject parent);
    void TriggerInterfaceWasLoadedEvent(string currentLoadedInterface);
    void TriggerPopupWasClosedEvent(GameObject parent);
}

public delegate void PositiveTransitionDone();
public delegate void NegativeTransitionDone();

public interface ILoadingAnimation
{
    event PositiveTransitionDone onPositiveTransitionDone;
    event NegativeTransitionDone onNegativeTransitionDone;

    void StartInterfaceTransition(LoadingDirection direction);
    void ContinueInterfaceTransition();
}

public delegate void LogoAnimationComplete();

public interface ILogo
{
    event LogoAnimationComplete onLogoAnimationComplete;

    void ShowLogo();
    void DestroyLogo();
    void TriggerLogoAnimationCompleteEvent();
}

public delegate void VideoComplete();

public interface IVideo
{
    event VideoComplete onVideoComplete;

    void ShowVideo();
    void DestroyVideo();
}

#endregion


#region Saving

public delegate void LoadingDone(LoadMessages errorMessage);
public delegate void CloudLoadingDone(LoadMessages errorMessage);

public interface ISave<T>
{
    T Load();
}

public interface ICloudSave<T>
{
    event CloudLoadingDone onCloudLoadingDone;
}

#endregion


#region Input

public delegate void ButtonDown(GameObject button);
public delegate void ButtonUp(GameObject button);
public delegate void ButtonHover(GameObject button);
public delegate void ButtonPressed(GameObject button);
public delegate void ScreenTouch(Vector2 position);
public delegate void ScreenTouchEnded(Vector2 position);
/// <summary>
/// Unlike the other touch delegates, a move also carries a GameObject as well as the position.
/// </summary>
public delegate void ScreenTouchMoved(Vector2 position, GameObject button);

public interface IInput
{
    event ButtonDown onButtonDown;
    event ButtonUp onButtonUp;
    event ButtonHover onButtonHover;
    event ButtonPressed onButtonPressed;
    event ScreenTouch onScreenTouch;
    event ScreenTouchEnded onScreenTouchEnded;
    event ScreenTouchMoved onScreenMoved;

    void SetCamera(Camera currentCamera);

    void TriggerButtonDownEvent(GameObject button);
    void TriggerButtonUpEvent(GameObject button);
    void TriggerButtonPressedEvent(GameObject button);
    void TriggerButtonHoverEvent(GameObject button);
    void TriggerScreenTouchEvent(Vector2 position);
    void TriggerScreenTouchEndedEvent(Vector2 position);
    void TriggerScreenMovedEvent(Vector2 position, GameObject button);
}

public delegate void ScreenControllClicked(Keys key);
public delegate void ScreenControllPressed(Keys key);

public interface IPlayerInput
{
    event ScreenControllClicked onScreenControllClicked;
    event ScreenControllPressed onScreenControllPressed;

    /// <summary>
    /// A click is meant for a one-off control, such as the transform buttons in
    /// PlayerInputController.
    /// </summary>
    void TriggerScreenControllClickedEvent(Keys key);
    void TriggerScreenControllPressedEvent(Keys key);
    /// <summary>
    /// Released has no matching event, so a release is seen only as a cleared field in the
    /// UserInput returned by GetInput.
    /// </summary>
    void TriggerScreenControllReleasedEvent(Keys key);
    /// <summary>
    /// PlayerInputController returns the same UserInput instance on every call, so a caller that
    /// keeps the reference sees later key changes without calling again.
    /// </summary>
    UserInput GetInput();
}

public interface ICursor
{
}

#endregion


#region Tween

public interface ITweenAnimation
{
    /// <summary>
    /// If a caller passes only tweenType and the object, the scale factors and time are 1, easing
    /// is linear, moves are not local, no delay or name is set, and the completion method name is
    /// "OnCompleteTween" with a null target.
    /// </summary>
    void MakeTween(MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f, float customTime = 1, iTween.EaseType easeType = iTween.EaseType.linear,
                  bool isLocal = false, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "");
    /// <summary>
    /// Only this float overload lets the caller name a completion target and method; the Vector3
    /// overload has no completion parameters.
    /// </summary>
    void ValueTo(float from, float to, float time, string onupdate, GameObject onUpdateTarget, GameObject onCompleteTarget = null, string OnCompleteMethod = "OnCompleteTween");
    void ValueTo(Vector3 from, Vector3 to, float time, string onupdate, GameObject onUpdateTarget);
}

#endregion


#region Car

public delegate void FinishReached();
public delegate void CarIsDead();
public delegate void ObjectColected(Colectables colectedObject);

public interface ICar
{
    event FinishReached onFinishReached;
    event CarIsDead onCarIsDead;
    event ObjectColected onObjectColected;

    /// <summary>
    /// The car is driven by a UserInput snapshot, such as the one IPlayerInput.GetInput returns.
    /// </summary>
    void Move(UserInput inputReader);
    void ApplyDamage(int damage);
    void InitializePositionForColectables();
}

// Static events of GenericCar.
public delegate void NextTransform(TransformMode transformMode);
public delegate void NextTutorial();
/// <summary>
/// up tells listeners whether the change raised or lowered currentLife.
/// </summary>
public delegate void LifeChanged(float currentLife, bool up);

#endregion


#region Controllers

public interface IMenuController
{
}

public interface ILevelController
{
}

public interface ITimer
{
}

public interface ITimeScale
{
}

#endregion
