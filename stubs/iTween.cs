// Stand-in for the iTween animation package: each tween is a component that moves, scales or rotates its object frame by frame, then sends oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutExpo, linear, easeInBounce, easeOutBounce }

    enum Kind { Move, Scale, Rotate }

    // Runtime state only: a copy of the object carries no running tween.
    [NonSerialized] Kind kind;
    [NonSerialized] Dictionary<string, object> args;
    [NonSerialized] float delay, time, elapsed;
    [NonSerialized] bool running, isLocal;
    [NonSerialized] EaseType ease = EaseType.easeOutExpo;
    [NonSerialized] Vector3 from, to;
    [NonSerialized] Vector3[] path;

    #region calls

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Keys: position (Vector3 or Transform) or path (Vector3[] or Transform[]), islocal, time or speed, delay, easetype, oncomplete, oncompleteparams, oncompletetarget.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

    /// <summary>Keys: scale (Vector3 or Transform), time or speed, delay, easetype, oncomplete...</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Kind.Scale, Hash("scale", scale, "time", time));
    }

    /// <summary>Keys: rotation (Euler angles Vector3 or Transform), islocal, time or speed, delay, easetype, oncomplete...</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

    /// <summary>Ends every tween on the object where it stands, without oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (var tween in target.GetComponents<iTween>()) tween.Finish(false);
    }

    static void Launch(GameObject target, Kind kind, Hashtable table)
    {
        if (target == null) return;
        var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in table) args[e.Key.ToString()] = e.Value;
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = Number("delay", args, 0f);
        tween.time = Number("time", args, 1f);
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        if (args.ContainsKey("easetype"))
        {
            object e = args["easetype"];
            tween.ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        }
    }

    static float Number(string key, Dictionary<string, object> args, float fallback)
    {
        object v;
        return args.TryGetValue(key, out v) && v != null ? Convert.ToSingle(v) : fallback;
    }

    #endregion

    void Update()
    {
        if (args == null) return;
        float dt = Time.deltaTime;
        if (!running)
        {
            if (delay > dt) { delay -= dt; return; }
            dt -= delay;
            delay = 0f;
            Begin();
        }
        elapsed += dt;
        float t = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
        Apply(Ease(ease, t));
        if (t >= 1f) Finish(true);
    }

    /// <summary>Reads the start values when the delay is over; a newer tween of the same kind replaces a running one.</summary>
    void Begin()
    {
        running = true;
        foreach (var other in GetComponents<iTween>())
            if (other != this && other.running && other.kind == kind && other.args != null) other.Finish(false);

        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? tr.localPosition : tr.position;
                object p;
                if (args.TryGetValue("path", out p) && p != null)
                {
                    var list = new List<Vector3>();
                    foreach (object point in (IEnumerable)p)
                        list.Add(point is Transform ? (isLocal ? ((Transform)point).localPosition : ((Transform)point).position) : (Vector3)point);
                    path = list.ToArray();
                    to = path[path.Length - 1];
                }
                else to = Target("position", from);
                break;
            case Kind.Scale:
                from = tr.localScale;
                to = Target("scale", from);
                break;
            case Kind.Rotate:
                from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 end = Target("rotation", from);
                to = new Vector3(from.x + DeltaAngle(from.x, end.x), from.y + DeltaAngle(from.y, end.y), from.z + DeltaAngle(from.z, end.z));
                break;
        }
        if (args.ContainsKey("speed"))
        {
            float length = 0f;
            if (path != null) for (int i = 1; i < path.Length; i++) length += (path[i] - path[i - 1]).magnitude;
            else length = (to - from).magnitude;
            float speed = Number("speed", args, 1f);
            time = speed > 0f ? length / speed : 0f;
        }
    }

    Vector3 Target(string key, Vector3 current)
    {
        object v;
        if (!args.TryGetValue(key, out v) || v == null) return current;
        if (v is Transform)
        {
            var tr = (Transform)v;
            if (kind == Kind.Scale) return tr.localScale;
            if (kind == Kind.Rotate) return isLocal ? tr.localEulerAngles : tr.eulerAngles;
            return isLocal ? tr.localPosition : tr.position;
        }
        return (Vector3)v;
    }

    void Apply(float k)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 pos = path != null && path.Length > 1 ? PointOnPath(path, k) : from + (to - from) * k;
                if (isLocal) tr.localPosition = pos; else tr.position = pos;
                break;
            case Kind.Scale:
                tr.localScale = from + (to - from) * k;
                break;
            case Kind.Rotate:
                Vector3 angles = from + (to - from) * k;
                if (isLocal) tr.localRotation = Quaternion.Euler(angles); else tr.rotation = Quaternion.Euler(angles);
                break;
        }
    }

    /// <summary>Removes the tween; when it ran to the end, sends oncomplete to oncompletetarget or its own object.</summary>
    void Finish(bool completed)
    {
        var a = args;
        args = null;
        enabled = false;
        Destroy(this);
        object method;
        if (!completed || !a.TryGetValue("oncomplete", out method) || method == null) return;
        object target, param;
        a.TryGetValue("oncompletetarget", out target);
        a.TryGetValue("oncompleteparams", out param);
        GameObject receiver = target as GameObject ?? gameObject;
        if (receiver == null) return;
        if (param != null) receiver.SendMessage(method.ToString(), param, SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(method.ToString(), SendMessageOptions.DontRequireReceiver);
    }

    #region math

    /// <summary>A Catmull-Rom curve through every point of the path, k from 0 (first point) to 1 (last).</summary>
    static Vector3 PointOnPath(Vector3[] pts, float k)
    {
        int segments = pts.Length - 1;
        float s = Math.Max(0f, Math.Min(1f, k)) * segments;
        int i = Math.Min((int)s, segments - 1);
        float u = s - i;
        Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, segments)];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    static float DeltaAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    /// <summary>Plain curves: linear, bounce in and out, and a slow end for the default ease out.</summary>
    static float Ease(EaseType type, float t)
    {
        if (type == EaseType.linear) return t;
        if (type == EaseType.easeInBounce) return 1f - Bounce(1f - t);
        if (type == EaseType.easeOutBounce) return Bounce(t);
        return 1f - (1f - t) * (1f - t);
    }

    /// <summary>Reaches 1 and falls back in shrinking hops before settling at 1.</summary>
    static float Bounce(float t)
    {
        return 1f - (float)Math.Abs(Math.Cos(t * Math.PI * 2.5)) * (1f - t) * (1f - t);
    }

    #endregion
}
