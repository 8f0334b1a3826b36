// Stand-in for the iTween plugin (Bob Berkebile's tweening library): a small working replacement of the calls src/ makes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// One running tween. It is a component on the tweened GameObject (as in iTween, so GetComponent<iTween>() finds it)
// and destroys itself when done. Arguments follow iTween: keys are case-insensitive, easetype/looptype may be
// enums or strings, callbacks are method names sent with SendMessage (a missing receiver is not an error).
public class iTween : MonoBehaviour
{
    // iTween's default ease is easeOutExpo; src names only linear and easeInOutBack.
    public enum EaseType { linear, easeOutExpo, easeInOutBack }

    public enum LoopType { none, loop, pingPong }

    enum Kind { MoveTo, ScaleTo, ScaleBy, RotateTo, RotateBy, ColorTo, ValueTo }

    // a renderer, sprite or text mesh whose colour a Color/Fade tween changes
    class ColorTarget
    {
        public Action<Color> set;
        public Color from, to;
    }

    Kind kind;
    Hashtable args;
    float time, delay;
    EaseType easeType;
    LoopType loopType;
    bool ignoreTimeScale, isLocal;

    bool generated, begun, finished, reverse;
    float waited, elapsed;

    // MoveTo, ScaleTo, ScaleBy, RotateTo, RotateBy (degrees added to startRotation), ValueTo (x only when valueIsFloat)
    Vector3 fromVector, toVector;
    Quaternion startRotation;
    bool valueIsFloat;
    List<ColorTarget> colorTargets;

    #region Static API

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        MoveFrom(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
    public static void MoveFrom(GameObject target, Hashtable args) { LaunchFrom(target, args, Kind.MoveTo); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
    public static void ScaleFrom(GameObject target, Hashtable args) { LaunchFrom(target, args, Kind.ScaleTo); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
    public static void RotateFrom(GameObject target, Hashtable args) { LaunchFrom(target, args, Kind.RotateTo); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ColorTo); }
    public static void ColorFrom(GameObject target, Hashtable args) { LaunchFrom(target, args, Kind.ColorTo); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ColorTo); }
    public static void FadeFrom(GameObject target, Hashtable args) { LaunchFrom(target, args, Kind.ColorTo); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, CleanArgs(args));
        return tween;
    }

    // The From forms put the object at the given values now and tween back to where it was.
    static void LaunchFrom(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = Launch(target, args, kind);
        tween.GenerateTargets();
        tween.SwapTargets();
        tween.Apply(0f);
    }

    // Lower-case keys (RotateJoy passes "easeType", "loopType") and turn int/double numbers into float.
    static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry entry in args)
        {
            object value = entry.Value;
            if (value is int || value is double)
            {
                value = Convert.ToSingle(value);
            }
            clean[entry.Key.ToString().ToLower()] = value;
        }
        return clean;
    }

    #endregion

    void Setup(Kind kind, Hashtable args)
    {
        this.kind = kind;
        this.args = args;
        // Only "time" sets the length here. iTween's "speed" argument is ignored, so a tween given
        // speed instead of time runs for the one-second default.
        time = GetFloat("time", 1f);
        delay = GetFloat("delay", 0f);
        isLocal = GetBool("islocal", false);
        ignoreTimeScale = GetBool("ignoretimescale", false);
        easeType = GetEnum("easetype", EaseType.easeOutExpo);
        loopType = GetEnum("looptype", LoopType.none);
    }

    void Update()
    {
        if (finished || args == null)
        {
            return;
        }

        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

        if (waited < delay)
        {
            waited += dt;
            if (waited < delay)
            {
                return;
            }
            dt = waited - delay;
        }

        if (!begun)
        {
            // Begin sends no "onstart" message, unlike iTween, which calls the onstart method when
            // a tween begins. Here "onstarttarget" only serves as the fallback receiver for
            // onupdate.
            Begin();
        }

        elapsed += dt;
        float percentage = time > 0f ? elapsed / time : 1f;

        if (percentage < 1f)
        {
            Apply(Ease(reverse ? 1f - percentage : percentage));
            SendUpdate();
            return;
        }

        // End of a run: the exact end value, then loop or finish.
        Apply(reverse ? 0f : 1f);
        SendUpdate();

        if (loopType == LoopType.none)
        {
            finished = true;
            Destroy(this);
        }
        else
        {
            elapsed = 0f;
            waited = 0f;
            if (loopType == LoopType.pingPong)
            {
                reverse = !reverse;
            }
        }

        SendCallback("oncomplete", GetTarget("oncompletetarget", null), GetArg("oncompleteparams"));
    }

    // As iTween's conflict check: a newer tween of the same type on the same object replaces a running one.
    void Begin()
    {
        begun = true;
        if (kind != Kind.ValueTo)
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.begun && !other.finished && TypeOf(other.kind) == TypeOf(kind))
                {
                    other.finished = true;
                    Destroy(other);
                }
            }
        }
        if (!generated)
        {
            GenerateTargets();
        }
    }

    static string TypeOf(Kind kind)
    {
        switch (kind)
        {
            case Kind.MoveTo: return "move";
            case Kind.ScaleTo:
            case Kind.ScaleBy: return "scale";
            case Kind.RotateTo:
            case Kind.RotateBy: return "rotate";
            case Kind.ColorTo: return "color";
            default: return "value";
        }
    }

    #region Targets

    void GenerateTargets()
    {
        generated = true;
        switch (kind)
        {
            case Kind.MoveTo:
                fromVector = isLocal ? transform.localPosition : transform.position;
                // Only a Vector3 "position" is read. iTween also accepts a Transform there (and
                // for "scale" and "rotation"), but here that falls back to the current value, so
                // the object does not move. iTween's path and look arguments are ignored too.
                toVector = OverrideAxes(GetVector("position", fromVector));
                break;
            case Kind.ScaleTo:
                fromVector = transform.localScale;
                toVector = OverrideAxes(GetVector("scale", fromVector));
                break;
            case Kind.ScaleBy:
                fromVector = transform.localScale;
                Vector3 factor = OverrideAxes(GetVector("amount", new Vector3(1f, 1f, 1f)));
                toVector = new Vector3(fromVector.x * factor.x, fromVector.y * factor.y, fromVector.z * factor.z);
                break;
            case Kind.RotateTo:
                fromVector = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                Vector3 euler = OverrideAxes(GetVector("rotation", fromVector));
                // turn the short way round, as iTween does
                toVector = new Vector3(ShortestEnd(fromVector.x, euler.x), ShortestEnd(fromVector.y, euler.y), ShortestEnd(fromVector.z, euler.z));
                break;
            case Kind.RotateBy:
                // amounts are fractions of a full turn, added in the object's own space
                startRotation = transform.rotation;
                fromVector = Vector3.zero;
                toVector = OverrideAxes(GetVector("amount", Vector3.zero)) * 360f;
                break;
            case Kind.ColorTo:
                GenerateColorTargets();
                break;
            case Kind.ValueTo:
                object from = GetArg("from");
                object to = GetArg("to");
                // Only float and Vector3 values are tweened here. Any other "from" goes through
                // Convert.ToSingle, so a Color, Vector2 or Rect, which iTween's ValueTo does
                // tween, throws InvalidCastException here.
                valueIsFloat = !(from is Vector3);
                fromVector = valueIsFloat ? new Vector3(Convert.ToSingle(from), 0f, 0f) : (Vector3)from;
                toVector = valueIsFloat ? new Vector3(Convert.ToSingle(to), 0f, 0f) : (Vector3)to;
                break;
        }
    }

    void SwapTargets()
    {
        Vector3 tmp = fromVector;
        fromVector = toVector;
        toVector = tmp;
        if (colorTargets != null)
        {
            foreach (ColorTarget target in colorTargets)
            {
                Color c = target.from;
                target.from = target.to;
                target.to = c;
            }
        }
    }

    Vector3 OverrideAxes(Vector3 value)
    {
        if (args.Contains("x")) value.x = GetFloat("x", value.x);
        if (args.Contains("y")) value.y = GetFloat("y", value.y);
        if (args.Contains("z")) value.z = GetFloat("z", value.z);
        return value;
    }

    static float ShortestEnd(float start, float end)
    {
        if (end - start < -180f) return end + 360f;
        if (end - start > 180f) return end - 360f;
        return end;
    }

    // The object and all its children, as iTween's includechildren default.
    void GenerateColorTargets()
    {
        colorTargets = new List<ColorTarget>();
        AddColorTargets(transform);
    }

    void AddColorTargets(Transform node)
    {
        ColorTarget target = new ColorTarget();
        SpriteRenderer sprite = node.GetComponent<SpriteRenderer>();
        TextMesh textMesh = node.GetComponent<TextMesh>();
        Renderer renderer = node.GetComponent<Renderer>();
        if (sprite != null)
        {
            target.from = sprite.color;
            target.set = c => sprite.color = c;
        }
        else if (textMesh != null)
        {
            target.from = textMesh.color;
            target.set = c => textMesh.color = c;
        }
        else if (renderer != null && renderer.material != null)
        {
            Material material = renderer.material;
            target.from = material.color;
            target.set = c => material.color = c;
        }

        if (target.set != null)
        {
            Color to = args.Contains("color") ? (Color)args["color"] : target.from;
            if (args.Contains("r")) to.r = GetFloat("r", to.r);
            if (args.Contains("g")) to.g = GetFloat("g", to.g);
            if (args.Contains("b")) to.b = GetFloat("b", to.b);
            if (args.Contains("a")) to.a = GetFloat("a", to.a);
            if (args.Contains("alpha")) to.a = GetFloat("alpha", to.a);
            target.to = to;
            colorTargets.Add(target);
        }

        for (int i = 0; i < node.childCount; i++)
        {
            AddColorTargets(node.GetChild(i));
        }
    }

    #endregion

    // t is the eased fraction of the way from the start to the end values
    void Apply(float t)
    {
        Vector3 value = fromVector + (toVector - fromVector) * t;
        switch (kind)
        {
            case Kind.MoveTo:
                if (isLocal) transform.localPosition = value;
                else transform.position = value;
                break;
            case Kind.ScaleTo:
            case Kind.ScaleBy:
                transform.localScale = value;
                break;
            case Kind.RotateTo:
                if (isLocal) transform.localEulerAngles = value;
                else transform.eulerAngles = value;
                break;
            case Kind.RotateBy:
                transform.rotation = startRotation * Quaternion.Euler(value);
                break;
            case Kind.ColorTo:
                foreach (ColorTarget target in colorTargets)
                {
                    target.set(new Color(
                        target.from.r + (target.to.r - target.from.r) * t,
                        target.from.g + (target.to.g - target.from.g) * t,
                        target.from.b + (target.to.b - target.from.b) * t,
                        target.from.a + (target.to.a - target.from.a) * t));
                }
                break;
            case Kind.ValueTo:
                if (valueIsFloat) args["onupdateparams"] = value.x;
                else args["onupdateparams"] = value;
                break;
        }
    }

    float Ease(float value)
    {
        switch (easeType)
        {
            case EaseType.easeOutExpo:
                return -Mathf.Pow(2f, -10f * value) + 1f;
            case EaseType.easeInOutBack:
                float s = 1.70158f * 1.525f;
                value /= 0.5f;
                if (value < 1f)
                {
                    return 0.5f * (value * value * ((s + 1f) * value - s));
                }
                value -= 2f;
                return 0.5f * (value * value * ((s + 1f) * value + s) + 2f);
            default:
                return value;
        }
    }

    #region Callbacks

    // onupdate goes to "onupdatetarget", else "onstarttarget" (TweenManager passes its update target there), else this object.
    void SendUpdate()
    {
        GameObject target = GetTarget("onupdatetarget", GetTarget("onstarttarget", null));
        SendCallback("onupdate", target, GetArg("onupdateparams"));
    }

    void SendCallback(string key, GameObject target, object parameter)
    {
        string method = GetArg(key) as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        if ((object)target == null)
        {
            target = gameObject;
        }
        if (target == null)
        {
            // the receiver was destroyed
            return;
        }
        if (parameter == null)
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
        }
    }

    GameObject GetTarget(string key, GameObject fallback)
    {
        object value = GetArg(key);
        if (value is GameObject)
        {
            return (GameObject)value;
        }
        if (value is Component)
        {
            return ((Component)value).gameObject;
        }
        // any other target fails iTween's cast to GameObject
        return value == null ? fallback : (GameObject)value;
    }

    #endregion

    #region Arguments

    object GetArg(string key)
    {
        return args.Contains(key) ? args[key] : null;
    }

    float GetFloat(string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    bool GetBool(string key, bool fallback)
    {
        return args[key] is bool ? (bool)args[key] : fallback;
    }

    Vector3 GetVector(string key, Vector3 fallback)
    {
        return args[key] is Vector3 ? (Vector3)args[key] : fallback;
    }

    T GetEnum<T>(string key, T fallback) where T : struct
    {
        object value = GetArg(key);
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        if (value is string && Enum.TryParse((string)value, true, out parsed))
        {
            return parsed;
        }
        // An ease type that iTween has but this enum lacks, such as "easeInQuad", falls back to
        // easeOutExpo here instead of following that curve.
        return fallback;
    }

    #endregion
}
