// Stand-in for the tween library (iTween): a small working tween written from the game's calls.
// Each tween is a component on its target that moves, scales, rotates or punches it over time on
// scaled time, then sends oncomplete; a new tween of the same kind replaces the running one.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuad, easeOutQuad, easeInOutQuad, spring, punch }

    private enum Kind { Move, Scale, Rotate, Punch }

    private Kind _kind;
    private Hashtable _args;
    private Vector3 _from, _to;
    private float _time, _elapsed;
    private EaseType _ease;
    private bool _started;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old._kind == kind) Destroy(old);
        iTween t = target.AddComponent<iTween>();
        t._kind = kind;
        t._args = args;
        t._ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutCubic;
        t._time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
    }

    private Vector3 Current()
    {
        switch (_kind)
        {
            case Kind.Scale: return transform.localScale;
            case Kind.Rotate: return transform.eulerAngles;
            case Kind.Punch: return transform.localPosition;
            default: return transform.position;
        }
    }

    private void Apply(Vector3 v)
    {
        switch (_kind)
        {
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Rotate: transform.eulerAngles = v; break;
            case Kind.Punch: transform.localPosition = v; break;
            default: transform.position = v; break;
        }
    }

    private void Begin()
    {
        _started = true;
        _from = Current();
        _to = _from;
        string whole = _kind == Kind.Move ? "position" : _kind == Kind.Scale ? "scale" : "rotation";
        if (_args.ContainsKey(whole)) _to = (Vector3)_args[whole];
        if (_kind != Kind.Punch)
        {
            if (_args.ContainsKey("x")) _to.x = System.Convert.ToSingle(_args["x"]);
            if (_args.ContainsKey("y")) _to.y = System.Convert.ToSingle(_args["y"]);
            if (_args.ContainsKey("z")) _to.z = System.Convert.ToSingle(_args["z"]);
        }
        if (_kind == Kind.Rotate)
            for (int i = 0; i < 3; i++)
            {
                float d = Mathf.Repeat(Axis(_to, i) - Axis(_from, i) + 180, 360) - 180;
                _to = SetAxis(_to, i, Axis(_from, i) + d);
            }
        if (_args.ContainsKey("speed"))
            _time = Vector3.Distance(_from, _to) / System.Convert.ToSingle(_args["speed"]);
    }

    private static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

    private static Vector3 SetAxis(Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; return v; }

    private float Ease(float p)
    {
        switch (_ease)
        {
            case EaseType.linear: return p;
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return 1 - (1 - p) * (1 - p);
            case EaseType.easeInOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - Mathf.Pow(-2 * p + 2, 3) / 2;
            case EaseType.easeInOutQuad: return p < 0.5f ? 2 * p * p : 1 - Mathf.Pow(-2 * p + 2, 2) / 2;
            default: return 1 - Mathf.Pow(1 - p, 3);
        }
    }

    private void Update()
    {
        if (!_started) Begin();
        _elapsed += Time.deltaTime;
        float p = _time <= 0 ? 1 : Mathf.Clamp01(_elapsed / _time);
        if (_kind == Kind.Punch)
        {
            Vector3 amount = new Vector3(Get("x"), Get("y"), Get("z"));
            Apply(_from + amount * ((float)System.Math.Sin(p * Mathf.PI * 6) * (1 - p)));
        }
        else Apply(Vector3.LerpUnclamped(_from, _to, Ease(p)));
        if (p < 1) return;
        Destroy(this);
        if (_args.ContainsKey("oncomplete"))
        {
            GameObject receiver = _args.ContainsKey("oncompletetarget") ? (GameObject)_args["oncompletetarget"] : gameObject;
            receiver.SendMessage((string)_args["oncomplete"], _args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }

    private float Get(string key) { return _args.ContainsKey(key) ? System.Convert.ToSingle(_args[key]) : 0; }
}
