// Stand-in for iTween (global namespace): each call adds an iTween component to the target, which the
// engine loop updates each frame like any MonoBehaviour (so it waits while its object is inactive and
// goes with it when destroyed). Hash keys are read case-blind; numbers may be int, float or double.
// Keys read: time (default 1 s), delay, speed (instead of time: units, degrees, or amount per second),
// easetype (enum or name; default easeOutExpo; easeOutBalloon has no curve of its own and runs as
// easeOutBack), looptype (none, loop, pingPong), islocal, position/rotation/scale/amount or x/y/z,
// path (Vector3[], run from the current position through the nodes), from/to (float, Vector2,
// Vector3, Color), alpha, audiosource/volume, name, ignoretimescale, and onstart/onupdate/oncomplete
// (a method name sent with SendMessage, no receiver required, to the ...target object, default the
// tweened one, with the ...params value, or an Action<object>); ValueTo's onupdate gets the current
// value. A new tween stops
// a running one of the same kind on the object. PunchScale and ShakePosition ignore the ease. FadeTo
// and FadeFrom change the SpriteRenderer's alpha. orienttopath, lookahead and axis are not applied.
// Only what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only some of iTween's ease types are declared here; iTween also has in-out curves such as
    /// easeInOutQuad, and spring and punch, which are absent, so such a name given as a string
    /// matches nothing and the tween runs with easeOutExpo.
    /// </summary>
    public enum EaseType
    {
        linear, easeInQuad, easeOutQuad, easeInCubic, easeInQuint, easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeOutCirc, easeInBack, easeOutBack, easeOutBounce, easeOutElastic, easeOutBalloon
    }

    public enum LoopType { none, loop, pingPong }

    [NonSerialized] string kind;
    [NonSerialized] Hashtable args;
    [NonSerialized] float time, delay, elapsed;
    [NonSerialized] bool running, reverse, disposed;
    [NonSerialized] EaseType easeType;
    [NonSerialized] LoopType loopType;
    [NonSerialized] Action<float> apply;
    [NonSerialized] Func<float> length;
    [NonSerialized] object current;

    /// <summary>
    /// With an odd number of arguments, this stub drops the last, unpaired one and still returns a
    /// table, unlike iTween, which logs an error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "moveto");
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, "moveby");
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scaleto");
    public static void ScaleBy(GameObject target, Hashtable args) => Launch(target, args, "scaleby");
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, "scalefrom");
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotateto");
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, "rotateby");
    public static void RotateFrom(GameObject target, Hashtable args) => Launch(target, args, "rotatefrom");
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "valueto");
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, args, "fadeto");
    public static void FadeFrom(GameObject target, Hashtable args) => Launch(target, args, "fadefrom");
    public static void AudioTo(GameObject target, Hashtable args) => Launch(target, args, "audioto");
    public static void AudioFrom(GameObject target, Hashtable args) => Launch(target, args, "audiofrom");
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, args, "punchscale");
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, args, "shakeposition");

    public static void Stop(GameObject target) => Stop(target, false);

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (var t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>())
            t.Dispose();
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (var t in target.GetComponents<iTween>())
            if (t.args != null && t.args["name"] as string == name) t.Dispose();
    }

    static void Launch(GameObject target, Hashtable hash, string kind)
    {
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = new Hashtable();
        foreach (DictionaryEntry e in hash) t.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        t.delay = t.F("delay", 0);
    }

    void Dispose()
    {
        if (disposed) return;
        disposed = true;
        args = null;
        enabled = false;
        Destroy(this);
    }

    void Update()
    {
        if (args == null) { Dispose(); return; }   // a copy made by Instantiate carries no tween
        float dt = args["ignoretimescale"] is true ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!running)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
            Begin();
            if (args == null) return;
        }
        elapsed += dt;
        if (elapsed < time) { Apply(elapsed / time); return; }
        Apply(1);
        var done = args;   // Dispose clears args
        if (done == null) return;
        if (loopType == LoopType.none) Dispose();
        else
        {
            elapsed = 0;
            if (loopType == LoopType.pingPong) reverse = !reverse;
        }
        Callback(done, "oncomplete", done["oncompleteparams"]);
    }

    void Apply(float pct)
    {
        float p = reverse ? 1 - pct : pct;
        apply(kind == "punchscale" || kind == "shakeposition" ? p : Ease(easeType, p));
        Callback(args, "onupdate", kind == "valueto" ? current : args["onupdateparams"]);
    }

    void Begin()
    {
        running = true;
        foreach (var other in GetComponents<iTween>())
            if (other != this && other.running && other.args != null && other.kind == kind && kind != "valueto") other.Dispose();
        easeType = Enum<EaseType>(args["easetype"], EaseType.easeOutExpo);
        loopType = Enum<LoopType>(args["looptype"], LoopType.none);
        bool local = args["islocal"] is true;
        var tr = transform;
        switch (kind)
        {
            case "moveto":
            {
                Vector3 from = local ? tr.localPosition : tr.position;
                if (args.Contains("path"))
                {
                    var points = new List<Vector3> { from };
                    if (args["path"] is Vector3[] nodes) points.AddRange(nodes);
                    apply = e => SetPosition(local, PathPoint(points, e));
                    length = () => { float d = 0; for (int i = 1; i < points.Count; i++) d += Vector3.Distance(points[i - 1], points[i]); return d; };
                }
                else
                {
                    Vector3 to = XYZ(args["position"] is Vector3 p ? p : from);
                    apply = e => SetPosition(local, from + (to - from) * e);
                    length = () => Vector3.Distance(from, to);
                }
                break;
            }
            case "moveby":
            {
                Vector3 from = tr.position, by = tr.rotation * XYZ(args["amount"] is Vector3 a ? a : Vector3.zero);
                apply = e => tr.position = from + by * e;
                length = () => by.magnitude;
                break;
            }
            case "scaleto":
            case "scaleby":
            case "scalefrom":
            {
                Vector3 now = tr.localScale, from = now, to;
                if (kind == "scaleto") to = XYZ(args["scale"] is Vector3 s ? s : now);
                else if (kind == "scaleby") to = Vector3.Scale(now, XYZ(args["amount"] is Vector3 a ? a : Vector3.one));
                else { to = now; from = XYZ(args["scale"] is Vector3 s ? s : now); }
                apply = e => tr.localScale = from + (to - from) * e;
                length = () => Vector3.Distance(from, to);
                break;
            }
            case "rotateto":
            case "rotateby":
            case "rotatefrom":
            {
                Vector3 now = local ? tr.localEulerAngles : tr.eulerAngles, from = now, to;
                if (kind == "rotateby") to = now + XYZ(args["amount"] is Vector3 a ? a : Vector3.zero) * 360f;
                else
                {
                    Vector3 given = XYZ(args["rotation"] is Vector3 r ? r : now);
                    if (kind == "rotateto") to = now + AngleDelta(now, given);
                    else { from = given; to = given + AngleDelta(given, now); }
                }
                apply = e => { var v = from + (to - from) * e; if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; };
                length = () => Vector3.Distance(from, to);
                break;
            }
            case "valueto":
            {
                object from = Number(args["from"]), to = Number(args["to"]);
                current = from;
                apply = e => current = Lerp(from, to, e);
                break;
            }
            case "fadeto":
            case "fadefrom":
            {
                var sr = GetComponent<SpriteRenderer>();
                float now = sr ? sr.color.a : 1f, given = F("alpha", F("amount", 0));
                float from = kind == "fadeto" ? now : given, to = kind == "fadeto" ? given : now;
                apply = e => { if (sr) { var c = sr.color; c.a = from + (to - from) * e; sr.color = c; } };
                length = () => Math.Abs(to - from);
                break;
            }
            case "audioto":
            case "audiofrom":
            {
                var source = args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
                float now = source ? source.volume : 0f, given = F("volume", now);
                float from = kind == "audioto" ? now : given, to = kind == "audioto" ? given : now;
                apply = e => { if (source) source.volume = from + (to - from) * e; };
                length = () => Math.Abs(to - from);
                break;
            }
            case "punchscale":
            {
                Vector3 from = tr.localScale, amount = XYZ(args["amount"] is Vector3 a ? a : Vector3.zero);
                apply = p => tr.localScale = from + amount * (p >= 1 ? 0 : (float)(Math.Pow(2, -10 * p) * Math.Sin(p * 2 * Math.PI / 0.3)));
                length = () => amount.magnitude;
                break;
            }
            case "shakeposition":
            {
                Vector3 from = local ? tr.localPosition : tr.position, amount = XYZ(args["amount"] is Vector3 a ? a : Vector3.zero);
                apply = p => SetPosition(local, p >= 1 ? from
                    : from + Vector3.Scale(amount, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1 - p));
                length = () => amount.magnitude;
                break;
            }
        }
        time = F("time", 1f);
        if (!args.Contains("time") && args.Contains("speed") && length != null)
            time = F("speed", 0) > 0 ? length() / F("speed", 0) : 0;
        Callback(args, "onstart", args["onstartparams"]);
    }

    void SetPosition(bool local, Vector3 v)
    {
        if (local) transform.localPosition = v; else transform.position = v;
    }

    // Sends or calls the named callback; the "...target" key names the receiving object.
    void Callback(Hashtable args, string key, object value)
    {
        var cb = args[key];
        if (cb is Action<object> action) action(value);
        else if (cb is string method)
        {
            var receiver = args[key + "target"] as GameObject ?? gameObject;
            if (receiver) receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    float F(string key, float fallback) => args[key] is IConvertible c ? Convert.ToSingle(c) : fallback;

    // The base vector with the x, y, z given in the hash put in.
    Vector3 XYZ(Vector3 v) => new Vector3(F("x", v.x), F("y", v.y), F("z", v.z));

    static T Enum<T>(object value, T fallback) where T : struct =>
        value is T e ? e : value is string s && System.Enum.TryParse(s, true, out T parsed) ? parsed : fallback;

    static object Number(object v) => v is int || v is double || v is long ? Convert.ToSingle(v) : v;

    static object Lerp(object a, object b, float e)
    {
        switch (a)
        {
            case float fa: return fa + ((float)b - fa) * e;
            case Vector2 va: return va + ((Vector2)b - va) * e;
            case Vector3 va: return va + ((Vector3)b - va) * e;
            case Color ca:
                var cb = (Color)b;
                return new Color(ca.r + (cb.r - ca.r) * e, ca.g + (cb.g - ca.g) * e, ca.b + (cb.b - ca.b) * e, ca.a + (cb.a - ca.a) * e);
            default: return e < 1 ? a : b;
        }
    }

    // The shortest turn from each angle to the other, in degrees.
    static Vector3 AngleDelta(Vector3 from, Vector3 to)
    {
        float D(float a, float b) => ((b - a) % 360 + 540) % 360 - 180;
        return new Vector3(D(from.x, to.x), D(from.y, to.y), D(from.z, to.z));
    }

    // A Catmull-Rom curve through the points, each segment taking an equal share of the time.
    static Vector3 PathPoint(List<Vector3> p, float t)
    {
        int n = p.Count - 1;
        if (n <= 0) return p[0];
        float x = Math.Max(0, Math.Min(t, 1)) * n;
        int i = Math.Min((int)x, n - 1);
        float u = x - i;
        Vector3 p1 = p[i], p2 = p[i + 1];
        Vector3 p0 = i > 0 ? p[i - 1] : p1 + (p1 - p2), p3 = i + 2 <= n ? p[i + 2] : p2 + (p2 - p1);
        return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u)
                       + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
    }

    static float Ease(EaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
            case EaseType.easeInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
            case EaseType.easeOutBack:
            case EaseType.easeOutBalloon: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            case EaseType.easeOutElastic:
                return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }
}
