// Stand-in for the iTween tween plug-in, written from its callers in src/: MoveTo and ScaleTo move
// an object linearly, frame by frame, from where it is to the target, end exactly on it and then
// send "oncomplete" to "oncompletetarget"; Stop ends a kind of tween without it. Not iTween itself.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    string type;
    Hashtable args;
    bool local;
    float time, elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    public static void Stop(GameObject target, string type)
    {
        foreach (iTween tween in target.components.OfType<iTween>().ToArray())
            if (tween.type == type) Destroy(tween);
    }

    static void Launch(GameObject target, string type, Hashtable given)
    {
        var args = new Hashtable();
        foreach (DictionaryEntry e in given) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        tween.local = args["islocal"] is true;
        tween.time = Convert.ToSingle(args["time"] ?? 1f);
        tween.from = tween.to = tween.Value;
        if (args["x"] != null) tween.to.x = Convert.ToSingle(args["x"]);
        if (args["y"] != null) tween.to.y = Convert.ToSingle(args["y"]);
    }

    Vector3 Value
    {
        get => type == "scale" ? transform.localScale : local ? transform.localPosition : transform.position;
        set
        {
            if (type == "scale") transform.localScale = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1 : Math.Min(1, elapsed / time);
        Value = t >= 1 ? to : new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
        if (t < 1) return;
        Destroy(this);
        if (args["oncomplete"] is string method)
            ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(method);
    }
}
