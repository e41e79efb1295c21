// Small replacement for the iTween tween plug-in: MoveTo, ScaleTo and RotateBy really tween the transform, linearly,
// over scaled game time; a new tween of a kind replaces the one of that kind running on the object. Not iTween's code.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", target.transform.position, (Vector3)args["position"]);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", target.transform.localScale, (Vector3)args["scale"]);

    /// <summary>Amounts are in whole turns, as in iTween: y 0.5 is half a turn.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.localEulerAngles;
        Launch(target, args, "rotate", from, from + new Vector3(Amount(args, "x"), Amount(args, "y"), Amount(args, "z")) * 360);
    }

    static float Amount(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;

    static void Launch(GameObject target, Hashtable args, string kind, Vector3 from, Vector3 to)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind) Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        Vector3 value = Vector3.Lerp(from, to, k);
        if (kind == "move") transform.position = value;
        else if (kind == "scale") transform.localScale = value;
        else transform.localEulerAngles = value;
        if (k >= 1) Destroy(this);
    }
}
