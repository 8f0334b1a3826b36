/*
 * Wraps iTween for colour, fade, move, scale, rotate and value tweens. Each overload puts its
 * arguments into a Hashtable under iTween's argument names and calls the iTween function picked by
 * the enum or method. The default completion name "OnCompleteTween" is a method name that iTween
 * calls on the oncompletetarget object, so that object needs a component with a method of that
 * name. The colour, fade and move tweens pass ignoretimescale true, so they keep running while
 * Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;

public class TweenManager : ITweenAnimation
{
    /// <summary>
    /// Color tween
    /// </summary>
    public void MakeTween(Color customColor, ColorTween tweenType, GameObject objToTween = null, float customTime = 1, string easeType = "linear", string OnCompleteMethod = "OnCompleteTween", string name = "")
    {
               
        Hashtable args = new Hashtable();

        args.Add("color", customColor);
        args.Add("time", customTime);
        // The colour tween always waits a fixed 0.05 seconds and always sends oncompletetarget,
        // which is null when no object is passed in.
        args.Add("delay", 0.05f);
        args.Add("ignoretimescale", true);
        args.Add("easetype", easeType);
        args.Add("oncomplete", OnCompleteMethod);
        args.Add("oncompletetarget", objToTween);
        args.Add("name", name);

        switch (  tweenType    )
        {
            case ColorTween.ColorTo:
                iTween.ColorTo(objToTween, args);
                break;
            case ColorTween.ColorFrom:
                iTween.ColorFrom(objToTween, args);
                break;
            // An enum value with no case still tweens with ColorTo and also logs an error.
            default:
                iTween.ColorTo(objToTween, args);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }

        Debug.Log("ABC");
    }

    /// <summary>
    /// Fade tween should be used when making ally ui elements fade out
    /// </summary>
    /// <param name="objToTween"></param>
    public void MakeTween(FadeTween tweenType, GameObject objToTween, float customAlpha = 1f, float customTime = 1, iTween.EaseType easeType = iTween.EaseType.linear,
        string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "")
    {

        Hashtable args = new Hashtable();

        args.Add("alpha", customAlpha);
        args.Add("time", customTime);
        args.Add("ignoretimescale", true);
        args.Add("delay", customTweenDelay);
        args.Add("name", customTweenName);
        args.Add("easetype", easeType);
        // The completion callback is only sent when a target is given, so without one the fade
        // ends with no callback.
        if (onCompleteTarget != null)
        {
            args.Add("oncompletetarget", onCompleteTarget);
            args.Add("oncomplete", OnCompleteMethod);
        }

        switch (tweenType)
        {
            case FadeTween.FadeTo:
                iTween.FadeTo(objToTween, args);
                break;
            case FadeTween.FadeFrom:
                iTween.FadeFrom(objToTween, args);
                break;
            // Unlike the other overloads, an unknown fade type logs an error and starts no tween.
            default:
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }


    /// <summary>
    /// x, y and z mean a position, a scale or a rotation depending on the iTween function picked,
    /// and isLocal goes to iTween as islocal. The default of 1 for each axis applies when the
    /// caller leaves them out.
    /// </summary>
    public void MakeTween(MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f, float customTime = 1, iTween.EaseType easeType = iTween.EaseType.linear,
                  bool isLocal = false, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "")
    {
        
        Hashtable args = new Hashtable();
        args.Add("x", customX);
        args.Add("y", customY);
        args.Add("z", customZ);
        args.Add("time", customTime);
        args.Add("ignoretimescale", true);
        args.Add("delay", customTweenDelay);
        args.Add("name", customTweenName);
        args.Add("easetype", easeType);
        args.Add("islocal", isLocal);

        if (onCompleteTarget != null)
        {
            args.Add("oncomplete", OnCompleteMethod);
            args.Add("oncompletetarget", onCompleteTarget);
        }

        switch (  tweenType    )
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, args);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, args);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, args);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, args);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, args);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, args);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, args);
                break;
            // An unknown move type falls back to MoveTo and logs an error.
            default:
                iTween.MoveTo(objToTween, args);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Value tween between 2 values
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="time"></param>
    /// <param name="callbackName"></param>
    /// <param name="onComplete"></param>
    public void ValueTo(float from, float to, float time, string onupdate, GameObject onUpdateTarget, GameObject onCompleteTarget = null, string OnCompleteMethod = "OnCompleteTween")
    {
               
        // iTween moves the value from "from" to "to" over time seconds and passes each step to the
        // method named by onupdate. For example, 0 to 10 over 2 seconds sends values that rise to
        // 10.
        Hashtable args = new Hashtable();

        args.Add("from", from);
        args.Add("to", to);
        args.Add("time", time);
        args.Add("onupdate", onupdate);
        args.Add("onstarttarget", onUpdateTarget);
        // Unlike the other tweens, this one passes ignoretimescale false, so it follows
        // Time.timeScale and stops while the game is paused.
        args.Add("ignoretimescale", false);
        if (onCompleteTarget != null)
        {
            args.Add("oncomplete", OnCompleteMethod);
            args.Add("oncompletetarget", onCompleteTarget);
        }
        

        iTween.ValueTo(onUpdateTarget, args);
    }

    public void ValueTo(Vector3 from, Vector3 to, float time, string onupdate, GameObject onUpdateTarget)
    {

        Hashtable args = new Hashtable();

        args.Add("from", from);
        args.Add("to", to);
        args.Add("time", time);
        args.Add("onupdate", onupdate);
        args.Add("onstarttarget", onUpdateTarget);
        // The Vector3 form ignores the time scale and sends no completion callback.
        args.Add("ignoretimescale", true);

        iTween.ValueTo(onUpdateTarget, args);
    }

    public void OnCompleteTween()
    {
        Debug.Log("Tween Complete");
    }
}
