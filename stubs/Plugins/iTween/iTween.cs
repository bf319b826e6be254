// Small replacement of iTween, written from the game's calls; not iTween's code. Each call adds an iTween
// component to the target GameObject that, after "delay", moves the value over "time" seconds of
// simulated time (real time with "ignoretimescale") along "easetype", and calls "onstart" / "onupdate"
// (ValueTo: with the current value) / "oncomplete" by SendMessage on "onstarttarget" / "onupdatetarget" /
// "oncompletetarget" (else the tweened object), with "onstartparams" / "onupdateparams" /
// "oncompleteparams" as the argument. Keys are read without regard to case. A "loop" or "pingPong"
// tween never completes. A new tween of the same kind on an object (ValueTo aside) replaces the one
// running when it starts.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear, easeOutExpo, easeOutCubic, easeInOutCubic, easeInCirc, easeOutCirc, easeInOutCirc,
        easeInBounce, easeOutBounce, easeInBack, easeOutBack, easeInOutBack
    }

    public enum LoopType { none, loop, pingPong }

    string kind;
    Hashtable args;
    float time = 1f, delay = 0f, runningTime = 0f, lastRealTime = 0f;
    bool islocal, ignoreTimeScale, started, reverse;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    object fromValue, toValue;
    Vector3 startVector;
    Color[] startColors;
    Renderer[] renderers;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        // Arguments are taken two at a time, and an odd last argument is dropped silently. iTween
        // instead logs an error for an odd count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            hashTable.Add(args[i], args[i + 1]);
        return hashTable;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punchscale"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color"); }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        ShakePosition(target, Hash("amount", amount, "time", time));
    }

    /// <summary>Stops (and removes) every iTween on target without completing it.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = clean;
        if (clean.Contains("time")) tween.time = System.Convert.ToSingle(clean["time"]);
        if (clean.Contains("delay")) tween.delay = System.Convert.ToSingle(clean["delay"]);
        // Only an EaseType value casts here, and "looptype" likewise only casts from a LoopType. A
        // name given as a string, which iTween parses into the enum, throws InvalidCastException
        // to the caller, though the component added above stays.
        if (clean.Contains("easetype")) tween.easeType = (EaseType)clean["easetype"];
        if (clean.Contains("looptype")) tween.loopType = (LoopType)clean["looptype"];
        if (clean.Contains("islocal")) tween.islocal = (bool)clean["islocal"];
        if (clean.Contains("ignoretimescale")) tween.ignoreTimeScale = (bool)clean["ignoretimescale"];
        tween.lastRealTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (kind == null) return;
        float now = Time.realtimeSinceStartup;
        float delta = ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
        lastRealTime = now;

        if (!started)
        {
            delay -= delta;
            if (delay > 0f) return;
            delta = -delay;
            started = true;
            TweenStart();
        }

        runningTime += delta;
        float percentage = time > 0f ? runningTime / time : 1f;
        if (percentage < 1f || loopType != LoopType.none)
        {
            if (percentage >= 1f)
            {
                runningTime -= time;
                percentage = time > 0f ? runningTime / time : 0f;
                if (loopType == LoopType.pingPong) reverse = !reverse;
            }
            Apply(reverse ? 1f - percentage : percentage);
            return;
        }

        Apply(1f);
        enabled = false;
        Destroy(this);
        Callback("oncomplete");
    }

    void TweenStart()
    {
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.started && other.kind == kind && kind != "value" && other.enabled)
            {
                other.enabled = false;
                Destroy(other);
            }

        Transform t = transform;
        switch (kind)
        {
            case "move":
                startVector = islocal ? t.localPosition : t.position;
                toValue = TargetVector("position", startVector, false);
                break;
            case "scale":
                startVector = t.localScale;
                toValue = TargetVector("scale", startVector, false);
                break;
            case "rotate":
                startVector = islocal ? t.localEulerAngles : t.eulerAngles;
                toValue = startVector + TargetVector("amount", Vector3.zero, true) * 360f;
                break;
            case "punchscale":
                startVector = t.localScale;
                toValue = TargetVector("amount", Vector3.zero, true);
                break;
            case "shake":
                startVector = islocal ? t.localPosition : t.position;
                toValue = TargetVector("amount", Vector3.zero, true);
                break;
            case "value":
                // A missing "from" or "to" is not checked, and a null number becomes 0 through
                // Convert.ToSingle. iTween's ValueTo logs an error and starts nothing when from,
                // to or onupdate is missing.
                fromValue = args["from"];
                toValue = args["to"];
                break;
            case "color":
                renderers = GetComponentsInChildren<Renderer>();
                startColors = new Color[renderers.Length];
                for (int i = 0; i < renderers.Length; ++i) startColors[i] = renderers[i].material.color;
                // Only a Color under "color" is read. iTween's ColorTo also takes separate r, g, b
                // and a values. Without "color", unboxing the null in Apply throws here.
                toValue = args["color"];
                break;
        }
        Callback("onstart");
    }

    /// <summary>The target of a vector tween: key (a Vector3 or a Transform), else start with "x"/"y"/"z" put in.</summary>
    Vector3 TargetVector(string key, Vector3 start, bool amount)
    {
        if (args.Contains(key))
        {
            object v = args[key];
            if (v is Transform) return islocal ? ((Transform)v).localPosition : ((Transform)v).position;
            return (Vector3)v;
        }
        Vector3 result = start;
        if (args.Contains("x")) result.x = System.Convert.ToSingle(args["x"]);
        if (args.Contains("y")) result.y = System.Convert.ToSingle(args["y"]);
        if (args.Contains("z")) result.z = System.Convert.ToSingle(args["z"]);
        return result;
    }

    void Apply(float p)
    {
        float e = Ease(easeType, p);
        Transform t = transform;
        switch (kind)
        {
            case "move":
                {
                    Vector3 v = Lerp(startVector, (Vector3)toValue, e);
                    if (islocal) t.localPosition = v; else t.position = v;
                    break;
                }
            case "scale":
                t.localScale = Lerp(startVector, (Vector3)toValue, e);
                break;
            case "rotate":
                {
                    Vector3 v = Lerp(startVector, (Vector3)toValue, e);
                    if (islocal) t.localEulerAngles = v; else t.eulerAngles = v;
                    break;
                }
            case "punchscale":
                {
                    Vector3 a = (Vector3)toValue;
                    t.localScale = startVector + new Vector3(Punch(a.x, p), Punch(a.y, p), Punch(a.z, p));
                    break;
                }
            case "shake":
                {
                    Vector3 a = (Vector3)toValue * (1f - p);
                    Vector3 v = p >= 1f ? startVector : startVector + new Vector3(Random.Range(-a.x, a.x), Random.Range(-a.y, a.y), Random.Range(-a.z, a.z));
                    if (islocal) t.localPosition = v; else t.position = v;
                    break;
                }
            case "color":
                for (int i = 0; i < renderers.Length; ++i)
                    if (renderers[i] != null) renderers[i].material.color = Color.Lerp(startColors[i], (Color)toValue, e);
                break;
            case "value":
                args["value"] = CurrentValue(e);
                break;
        }
        if (args.Contains("onupdate"))
            Callback("onupdate", kind == "value" ? args["value"] : (args.Contains("onupdateparams") ? args["onupdateparams"] : null));
    }

    object CurrentValue(float e)
    {
        if (fromValue is Vector3) return Lerp((Vector3)fromValue, (Vector3)toValue, e);
        if (fromValue is Vector2) return Vector2.Lerp((Vector2)fromValue, (Vector2)toValue, e);
        if (fromValue is Color) return Color.Lerp((Color)fromValue, (Color)toValue, e);
        float from = System.Convert.ToSingle(fromValue), to = System.Convert.ToSingle(toValue);
        float value = from + (to - from) * e;
        // Whole-number from and to send an int to onupdate: from 0 to 10 at eased 0.57 gives 5.7,
        // which the cast truncates to 5. iTween turns int arguments into floats first, so its
        // receiver gets 5.7. A Rect, which iTween's ValueTo also tweens, fails the conversion
        // above.
        if (IsWhole(fromValue) && IsWhole(toValue)) return (int)value;
        return value;
    }

    static bool IsWhole(object v)
    {
        return v is int || v is uint || v is short || v is ushort || v is byte || v is sbyte || v is long || v is ulong;
    }

    void Callback(string name)
    {
        Callback(name, args.Contains(name + "params") ? args[name + "params"] : null);
    }

    void Callback(string name, object param)
    {
        if (!args.Contains(name)) return;
        GameObject target = args.Contains(name + "target") ? (GameObject)args[name + "target"] : gameObject;
        if (target == null) return;
        if (param == null) target.SendMessage((string)args[name], SendMessageOptions.DontRequireReceiver);
        else target.SendMessage((string)args[name], param, SendMessageOptions.DontRequireReceiver);
    }

    static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return from + (to - from) * t;
    }

    static float Punch(float amplitude, float value)
    {
        if (value <= 0f || value >= 1f) return 0f;
        const float period = 0.3f;
        return amplitude * Mathf.Pow(2f, -10f * value) * Mathf.Sin(value * (2f * Mathf.PI) / period);
    }

    static float Ease(EaseType type, float p)
    {
        switch (type)
        {
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            case EaseType.easeOutCubic: { float q = p - 1f; return q * q * q + 1f; }
            case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f + 4f * (p - 1f) * (p - 1f) * (p - 1f);
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - p * p));
            case EaseType.easeOutCirc: { float q = p - 1f; return Mathf.Sqrt(Mathf.Max(0f, 1f - q * q)); }
            case EaseType.easeInOutCirc:
                return p < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * p * p)) / 2f : (Mathf.Sqrt(1f - (2f * p - 2f) * (2f * p - 2f)) + 1f) / 2f;
            case EaseType.easeInBounce: return 1f - Bounce(1f - p);
            case EaseType.easeOutBounce: return Bounce(p);
            case EaseType.easeInBack: { const float s = 1.70158f; return p * p * ((s + 1f) * p - s); }
            case EaseType.easeOutBack: { const float s = 1.70158f; float q = p - 1f; return q * q * ((s + 1f) * q + s) + 1f; }
            case EaseType.easeInOutBack:
                {
                    const float s = 1.70158f * 1.525f;
                    float q = p * 2f;
                    if (q < 1f) return 0.5f * (q * q * ((s + 1f) * q - s));
                    q -= 2f;
                    return 0.5f * (q * q * ((s + 1f) * q + s) + 2f);
                }
            default: return p;
        }
    }

    static float Bounce(float p)
    {
        if (p < 1f / 2.75f) return 7.5625f * p * p;
        if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
        if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
        p -= 2.625f / 2.75f;
        return 7.5625f * p * p + 0.984375f;
    }
}
