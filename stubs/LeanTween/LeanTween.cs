// Stand-in for the LeanTween library: scale and move tweens with the standard easing curves,
// advanced on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeInOutBack, easeOutBack, easeOutElastic }

public class LTDescr
{
    internal GameObject target;
    internal Func<Vector3> read;
    internal Action<Vector3> write;
    internal Vector3 from, to;
    internal float time, delay, passed;
    internal bool started, pingPong;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    /// <summary>Returns true when the tween has ended on its target.</summary>
    internal bool Update(float deltaTime)
    {
        if ((delay -= deltaTime) > 0)
            return false;
        if (!started)
        {
            started = true;
            from = read();
        }
        passed += deltaTime;
        if (passed < time)
        {
            write(from + (to - from) * Ease(ease, passed / time));
            return false;
        }
        write(to);
        if (pingPong)
        {
            (from, to) = (to, from);
            passed = 0;
            return false;
        }
        if (onComplete != null)
            onComplete();
        return true;
    }

    static float Ease(LeanTweenType type, float t)
    {
        const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1;
        switch (type)
        {
            case LeanTweenType.easeOutQuad:
                return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInOutBack:
                return t < 0.5f
                    ? (float)(Math.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2)) / 2
                    : (float)(Math.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
            case LeanTweenType.easeOutBack:
                return (float)(1 + c3 * Math.Pow(t - 1, 3) + c1 * Math.Pow(t - 1, 2));
            case LeanTweenType.easeOutElastic:
                return t == 0 ? 0 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            default:
                return t;
        }
    }
}

public static class LeanTween
{
    internal static List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(Transform transform, Vector3 to, float time, Func<Vector3> read, Action<Vector3> write)
    {
        var tween = new LTDescr { target = transform.gameObject, to = to, time = time, read = read, write = write };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans, to, time, () => rectTrans.localScale, v => rectTrans.localScale = v);
    }

    /// <summary>A RectTransform moves by its anchored position.</summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans, to, time, () => rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v);
    }

    public static bool isTweening(GameObject gameObject) { return tweens.Any(t => t.target == gameObject); }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject); }

    /// <summary>Called by the engine stand-in once a frame. Tweens of destroyed objects are dropped.</summary>
    internal static void Update(float deltaTime)
    {
        foreach (var tween in tweens.ToArray())
            if (tween.target == null || tweens.Contains(tween) && tween.Update(deltaTime))
                tweens.Remove(tween);
    }
}
