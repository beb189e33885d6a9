// Stand-in for the iTween plug-in: MoveTo, ScaleTo, ValueTo and Stop as plain frame-by-frame tweens.
// Not iTween's code.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a tween component that lerps every frame after its delay, then removes itself and
/// sends any completion message.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutSine }

    enum Kind { Move, Scale, Value }

    Kind kind;
    Hashtable args;
    float elapsed;
    bool begun;
    Vector3 from, to;

    public static Hashtable Hash(params object[] keysAndValues)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2) hash[keysAndValues[i]] = keysAndValues[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, args, Kind.Move); }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, args, Kind.Scale); }
    public static void ValueTo(GameObject target, Hashtable args) { Add(target, args, Kind.Value); }
    public static void Stop(GameObject target) { target.components.RemoveAll(c => c is iTween); }

    static void Add(GameObject target, Hashtable args, Kind kind)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Number(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    GameObject Target(string key)
    {
        return args[key + "target"] as GameObject ?? gameObject;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0), time = Number("time", 1);
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            from = kind == Kind.Move ? transform.localPosition : kind == Kind.Scale ? transform.localScale : new Vector3(Number("from", 0), 0, 0);
            to = kind == Kind.Move ? (Vector3)args["position"] : kind == Kind.Scale ? (Vector3)args["scale"] : new Vector3(Number("to", 0), 0, 0);
        }
        float t = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        // Without an easetype this stays linear, while iTween defaults to easeOutExpo.
        if (args["easetype"] is EaseType ease && ease == EaseType.easeInOutSine) t = (float)(1 - Math.Cos(Math.PI * t)) / 2;
        var now = Vector3.Lerp(from, to, t);
        // Always local here, while iTween's MoveTo uses world position unless islocal is set.
        if (kind == Kind.Move) transform.localPosition = now;
        else if (kind == Kind.Scale) transform.localScale = now;
        else if (args.ContainsKey("onupdate")) Target("onupdate").SendMessage((string)args["onupdate"], now.x);
        if (t < 1) return;
        gameObject.components.Remove(this);
        if (args.ContainsKey("oncomplete")) Target("oncomplete").SendMessage((string)args["oncomplete"]);
    }
}
