// Part of the stand-in of LeanTween (the tween library the project calls) for this project, not
// LeanTween itself: tweens advance on the frame clock, end exactly at their target and then call
// their setOnComplete action; the loop setters the project uses are honoured; cancel stops them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only this one value exists in this stub, while LeanTween's own LeanTweenType also holds the ease
/// curves and the loop types such as clamp, ping-pong and once.
/// </summary>
public enum LeanTweenType { animationCurve }

/// <summary>Control points of a bezier path, in groups of four: start, control, control, end.</summary>
public class LTBezierPath
{
    public Vector3[] pts;
    public LTBezierPath(Vector3[] pts_) { pts = (Vector3[])pts_.Clone(); }
}

public class LTDescr
{
    internal enum Kind { MoveLocalX, MoveLocalY, MoveLocal, Bezier, Spline, Scale, RotateAround, Alpha, Color }

    internal GameObject target;
    internal Kind kind;
    internal float time, delay, passed;
    internal Vector3 to, from, axis;
    internal Vector3[] path;
    internal float angle;
    internal Color toColor, fromColor;
    internal Quaternion fromRotation;
    internal bool started, cancelled, backward, pingPong, easeBack;
    internal long passes = 1, passesDone;   // passes < 0: forever
    internal Action onComplete;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEaseInOutBack() { easeBack = true; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    /// <summary>
    /// The flag is ignored in this stub, while in LeanTween true turns the object to face along the
    /// path as it moves.
    /// </summary>
    public LTDescr setOrientToPath(bool doesOrient) => this;
    /// <summary>
    /// The loop type is ignored in this stub, while LeanTween uses it to choose how the tween
    /// repeats; here only setLoopClamp and setLoopPingPong change the looping.
    /// </summary>
    public LTDescr setLoopType(LeanTweenType loopType) => this;
    /// <summary>Passes in all, restarting from the start each time; -1 or 0 loops forever.</summary>
    public LTDescr setLoopCount(int loopCount) { passes = loopCount > 0 ? loopCount : -1; return this; }
    public LTDescr setLoopClamp(int loops) { pingPong = false; return setLoopCount(loops); }
    public LTDescr setRepeat(int repeat) => setLoopCount(repeat);
    /// <summary>There and back, that many times; -1 or 0 forever.</summary>
    public LTDescr setLoopPingPong(int loops) { pingPong = true; passes = loops > 0 ? 2L * loops : -1; return this; }

    internal void Begin()
    {
        started = true;
        var t = target.transform;
        from = kind == Kind.Scale ? t.localScale : t.localPosition;
        fromRotation = t.localRotation;
        var g = target.GetComponent<Graphic>();
        fromColor = g != null ? g.color : Color.white;
        if (kind == Kind.Alpha) { toColor = fromColor; toColor.a = angle; }
    }

    internal void Apply(float ratio)
    {
        float p = easeBack ? EaseInOutBack(ratio) : ratio;
        var t = target.transform;
        switch (kind)
        {
            case Kind.MoveLocalX: t.localPosition = new Vector3(from.x + (to.x - from.x) * p, t.localPosition.y, t.localPosition.z); break;
            case Kind.MoveLocalY: t.localPosition = new Vector3(t.localPosition.x, from.y + (to.y - from.y) * p, t.localPosition.z); break;
            case Kind.MoveLocal: t.localPosition = Vector3.Lerp(from, to, p); break;
            case Kind.Scale: t.localScale = Vector3.Lerp(from, to, p); break;
            case Kind.Bezier: t.localPosition = Bezier(path, p); break;
            case Kind.Spline: t.localPosition = Spline(path, p); break;
            case Kind.RotateAround: t.localRotation = Quaternion.Mul(fromRotation, Quaternion.AngleAxis(angle * p, axis)); break;
            case Kind.Alpha:
            case Kind.Color:
                foreach (var c in target.components)
                    if (c is Graphic g && !g.destroyed) g.color = UnityEngine.Color.Lerp(fromColor, toColor, p);
                break;
        }
    }

    static float EaseInOutBack(float t)
    {
        const float s = 1.70158f * 1.525f;
        t *= 2;
        if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
        t -= 2;
        return 0.5f * (t * t * ((s + 1) * t + s) + 2);
    }

    static Vector3 Bezier(Vector3[] pts, float p)
    {
        int curves = pts.Length / 4;
        if (curves == 0) return pts.Length > 0 ? pts[pts.Length - 1] : Vector3.zero;
        float f = Mathf.Clamp(p, 0, 1) * curves;
        int i = Math.Min((int)f, curves - 1);
        float u = f - i, v = 1 - u;
        Vector3 a = pts[4 * i], b = pts[4 * i + 1], c = pts[4 * i + 2], d = pts[4 * i + 3];
        return a * (v * v * v) + b * (3 * v * v * u) + c * (3 * v * u * u) + d * (u * u * u);
    }

    /// <summary>Catmull-Rom through pts[1..n-2]; the first and last points only steer.</summary>
    static Vector3 Spline(Vector3[] pts, float p)
    {
        if (pts.Length < 4) return pts.Length > 0 ? pts[pts.Length - 1] : Vector3.zero;
        int segments = pts.Length - 3;
        float f = Mathf.Clamp(p, 0, 1) * segments;
        int i = Math.Min((int)f, segments - 1);
        float u = f - i;
        Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
        return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, LTDescr.Kind kind, float time)
    {
        var d = new LTDescr { target = target, kind = kind, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => Add(gameObject, LTDescr.Kind.MoveLocalX, time).With(d => d.to.x = to);
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Add(gameObject, LTDescr.Kind.MoveLocalY, time).With(d => d.to.y = to);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.MoveLocal, time).With(d => d.to = to);
    /// <summary>Along a bezier path (groups of four points), ending at the last point.</summary>
    public static LTDescr moveLocal(GameObject gameObject, Vector3[] to, float time) => Add(gameObject, LTDescr.Kind.Bezier, time).With(d => d.path = (Vector3[])to.Clone());
    public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time) => Add(gameObject, LTDescr.Kind.Spline, time).With(d => d.path = (Vector3[])to.Clone());
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject, LTDescr.Kind.Scale, time).With(d => d.to = to);
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => scale(rectTrans.gameObject, to, time);
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time) => Add(gameObject, LTDescr.Kind.RotateAround, time).With(d => { d.axis = axis; d.angle = add; });
    /// <summary>Alpha of the UI graphics on the object.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time) => Add(gameObject, LTDescr.Kind.Alpha, time).With(d => d.angle = to);
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) => alpha(rectTrans.gameObject, to, time);
    public static LTDescr color(RectTransform rectTrans, Color to, float time) => Add(rectTrans.gameObject, LTDescr.Kind.Color, time).With(d => d.toColor = to);

    static LTDescr With(this LTDescr d, Action<LTDescr> set) { set(d); return d; }

    public static void cancel(GameObject gameObject)
    {
        foreach (var d in tweens) if (ReferenceEquals(d.target, gameObject)) d.cancelled = true;
        tweens.RemoveAll(d => d.cancelled);
    }

    public static void cancel(RectTransform rectTrans) => cancel(rectTrans.gameObject);

    public static void cancelAll()
    {
        foreach (var d in tweens) d.cancelled = true;
        tweens.Clear();
    }

    public static bool isTweening(GameObject gameObject) => tweens.Any(d => ReferenceEquals(d.target, gameObject) && !d.cancelled);

    internal static void Clear() => cancelAll();

    /// <summary>Advances every tween by the frame's time; called by Engine.Frame.</summary>
    internal static void Step(float dt)
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.cancelled) continue;
            if (d.target == null) { d.cancelled = true; continue; }   // destroyed
            float step = dt;
            if (d.delay > 0)
            {
                d.delay -= step;
                if (d.delay > 0) continue;
                step = -d.delay;
                d.delay = 0;
            }
            if (!d.started) d.Begin();
            d.passed += step;
            bool finished = false;
            while (d.passed >= d.time)
            {
                d.Apply(d.backward ? 0 : 1);
                d.passesDone++;
                if (d.passes >= 0 && d.passesDone >= d.passes) { finished = true; break; }
                if (d.time <= 0) { d.passed = 0; break; }
                d.passed -= d.time;
                if (d.pingPong) d.backward = !d.backward;
            }
            if (finished)
            {
                d.cancelled = true;
                tweens.Remove(d);
                try { d.onComplete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                continue;
            }
            float r = d.time > 0 ? d.passed / d.time : 1;
            d.Apply(d.backward ? 1 - r : r);
        }
        tweens.RemoveAll(d => d.cancelled);
    }
}
