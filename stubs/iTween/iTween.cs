// Stand-in for iTween: a component on the target that moves, shakes it or drives a value over time and sends the named callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private enum Kind
    {
        Move,
        Value,
        ShakePosition,
        ShakeRotation
    }

    private Kind kind;
    private Hashtable args;
    private float time = 1f;
    private float delay;
    private bool linear;
    private LoopType loopType = LoopType.none;
    private bool isLocal;

    private bool started;
    private float elapsed;
    private bool reverse;

    // Move: the points passed through, the start first. Shake: the resting position or angles.
    private Vector3[] points;
    private Vector3 rest;
    private Vector3 amount;
    private float from;
    private float to;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key and value pairs.");
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ShakePosition);
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ShakeRotation);
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        // Whole and double numbers are taken as floats, so the callbacks receive floats.
        Hashtable cleaned = new Hashtable(args.Count);
        foreach (DictionaryEntry pair in args)
        {
            object value = pair.Value;
            if (value is int || value is double || value is long)
            {
                value = Convert.ToSingle(value);
            }
            cleaned[pair.Key] = value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = cleaned;
        tween.time = cleaned.Contains("time") ? (float)cleaned["time"] : 1f;
        tween.delay = cleaned.Contains("delay") ? (float)cleaned["delay"] : 0f;
        // The easetype and looptype values must be the enums here, so a string name, which iTween
        // accepts and parses, fails this cast and the one below.
        tween.linear = cleaned.Contains("easetype") && (EaseType)cleaned["easetype"] == EaseType.linear;
        tween.loopType = cleaned.Contains("looptype") ? (LoopType)cleaned["looptype"] : LoopType.none;
        tween.isLocal = cleaned.Contains("islocal") && (bool)cleaned["islocal"];
    }

    private void Update()
    {
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            Begin();
            started = true;
        }
        elapsed += Time.deltaTime;
        float percent = time > 0f ? Mathf.Min(elapsed / time, 1f) : 1f;
        float position = reverse ? 1f - percent : percent;
        Apply(position);
        if (args.Contains("onupdate"))
        {
            Send("onupdate", "onupdatetarget", kind == Kind.Value ? (object)Value(position) : args["onupdateparams"], kind == Kind.Value || args.Contains("onupdateparams"));
        }
        if (percent < 1f)
        {
            return;
        }
        if (loopType == LoopType.pingPong)
        {
            reverse = !reverse;
            elapsed = 0f;
            return;
        }
        Destroy(this);
        if (args.Contains("oncomplete"))
        {
            Send("oncomplete", "oncompletetarget", args["oncompleteparams"], args.Contains("oncompleteparams"));
        }
    }

    // Start values are taken when the tween begins, after its delay.
    private void Begin()
    {
        Vector3 start = isLocal ? transform.localPosition : transform.position;
        switch (kind)
        {
            case Kind.Move:
                List<Vector3> path = new List<Vector3> { start };
                if (args.Contains("path"))
                {
                    // The stub moves in straight lines from one path point to the next, whereas
                    // iTween curves the movement through the points along a Catmull-Rom spline.
                    path.AddRange((Vector3[])args["path"]);
                }
                else
                {
                    // The position value must be a Vector3 here, so a Transform, which iTween also
                    // accepts as a target, fails this cast.
                    Vector3 end = args.Contains("position") ? (Vector3)args["position"] : start;
                    path.Add(new Vector3(Axis("x", end.x), Axis("y", end.y), Axis("z", end.z)));
                }
                points = path.ToArray();
                break;
            case Kind.Value:
                from = (float)args["from"];
                to = (float)args["to"];
                break;
            case Kind.ShakePosition:
                rest = start;
                amount = new Vector3(Axis("x", 0f), Axis("y", 0f), Axis("z", 0f));
                break;
            case Kind.ShakeRotation:
                rest = (isLocal ? transform.localRotation : transform.rotation).eulerAngles;
                amount = new Vector3(Axis("x", 0f), Axis("y", 0f), Axis("z", 0f));
                break;
        }
    }

    private void Apply(float percent)
    {
        switch (kind)
        {
            case Kind.Move:
                SetPosition(PointOnPath(Ease(percent)));
                break;
            case Kind.ShakePosition:
                SetPosition(percent >= 1f ? rest : rest + Shake(percent));
                break;
            case Kind.ShakeRotation:
                Quaternion rotation = Quaternion.Euler(percent >= 1f ? rest : rest + Shake(percent));
                if (isLocal)
                {
                    transform.localRotation = rotation;
                }
                else
                {
                    transform.rotation = rotation;
                }
                break;
        }
    }

    private float Value(float percent)
    {
        return from + (to - from) * Ease(percent);
    }

    // Linear when asked for, otherwise iTween's default exponential ease-out.
    private float Ease(float percent)
    {
        return linear || percent >= 1f ? percent : 1f - Mathf.Pow(2f, -10f * percent);
    }

    // A random offset within the amount, dying away as the shake runs.
    private Vector3 Shake(float percent)
    {
        float left = 1f - percent;
        return new Vector3(amount.x * left * UnityEngine.Random.Range(-1f, 1f), amount.y * left * UnityEngine.Random.Range(-1f, 1f), amount.z * left * UnityEngine.Random.Range(-1f, 1f));
    }

    // The point at a fraction of the path's whole length, straight between its points.
    private Vector3 PointOnPath(float fraction)
    {
        float total = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            total += Vector3.Distance(points[i - 1], points[i]);
        }
        float along = total * fraction;
        for (int i = 1; i < points.Length; i++)
        {
            float length = Vector3.Distance(points[i - 1], points[i]);
            if (along <= length && length > 0f)
            {
                return points[i - 1] + (points[i] - points[i - 1]) * (along / length);
            }
            along -= length;
        }
        return points[points.Length - 1];
    }

    private void SetPosition(Vector3 position)
    {
        if (isLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    private float Axis(string key, float otherwise)
    {
        return args.Contains(key) ? (float)args[key] : otherwise;
    }

    private void Send(string nameKey, string targetKey, object parameter, bool withParameter)
    {
        GameObject target = args.Contains(targetKey) ? (GameObject)args[targetKey] : gameObject;
        if (withParameter)
        {
            target.SendMessage((string)args[nameKey], parameter);
        }
        else
        {
            target.SendMessage((string)args[nameKey]);
        }
    }
}
