// Stand-in for the iTween package: linear moves, turns and scales, then the oncomplete message.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to the target while it runs; it lands on the end value, sends oncomplete, then removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    string kind;
    Hashtable args;
    Vector3 from, to;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        // A second tween of the same kind on one object runs alongside the first, where real
        // iTween stops the earlier conflicting tween.
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.from = tween.Read();
        tween.to = new Vector3(tween.Arg("x", tween.from.x), tween.Arg("y", tween.from.y), tween.Arg("z", tween.from.z));
        // Keys such as delay or easetype are never read, so they have no effect here.
        tween.duration = args.ContainsKey("time") ? tween.Arg("time", 0) : Vector3.Distance(tween.from, tween.to) / tween.Arg("speed", 1);
    }

    float Arg(string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    bool IsLocal()
    {
        return args.ContainsKey("islocal") && (bool)args["islocal"];
    }

    Vector3 Read()
    {
        if (kind == "move")
        {
            return IsLocal() ? transform.localPosition : transform.position;
        }
        if (kind == "rotate")
        {
            return IsLocal() ? transform.localEulerAngles : transform.eulerAngles;
        }
        return transform.localScale;
    }

    void Write(Vector3 value)
    {
        if (kind == "move" && IsLocal())
        {
            transform.localPosition = value;
        }
        else if (kind == "move")
        {
            transform.position = value;
        }
        else if (kind == "rotate" && IsLocal())
        {
            transform.localEulerAngles = value;
        }
        else if (kind == "rotate")
        {
            transform.eulerAngles = value;
        }
        else
        {
            transform.localScale = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < duration)
        {
            Write(Vector3.Lerp(from, to, elapsed / duration));
            return;
        }
        Write(to);
        if (args.ContainsKey("oncomplete"))
        {
            GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            target.SendMessage((string)args["oncomplete"]);
        }
        Destroy(this);
    }
}
