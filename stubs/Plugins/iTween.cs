// Stand-in for the iTween animation plugin: Hash builds the argument table, and MoveTo moves an
// object along "path" (or to "position") over "time" seconds, local or world, eased by "easetype".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutCubic }

    Vector3[] path;
    float duration, elapsed;
    bool local;
    EaseType ease;

    // Keys are matched ignoring case ("isLocal" and "islocal" are one key).
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Starts the move on the target, replacing a move it is already making.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.local = args["islocal"] is bool isLocal && isLocal;
        Vector3 from = tween.local ? target.transform.localPosition : target.transform.position;
        tween.path = args["path"] as Vector3[] ?? new Vector3[] { from, (Vector3)args["position"] };
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.elapsed = 0f;
    }

    void Update()
    {
        if (path == null) return;
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
        // The eased fraction runs over the path's segments, each taking an equal share.
        float s = Ease(ease, t) * (path.Length - 1);
        int i = Math.Max(0, Math.Min((int)s, path.Length - 2));
        Vector3 p = path.Length < 2 ? path[0] : path[i] + (path[i + 1] - path[i]) * (s - i);
        if (local) transform.localPosition = p; else transform.position = p;
        if (t >= 1f) path = null;
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
            default: return t;
        }
    }
}
