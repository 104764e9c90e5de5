/*
 * Moves a Transform's local position between two points. The public Begin overloads fill in
 * defaults: the current position as start, Linear, no callback, Once and no delay. All of them
 * funnel into the private nine-argument Begin, which sets every option after UITweener.Begin has
 * reset them.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Local Position")]
public class TweenLocalPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    /// <summary>
    /// The transform is cached on first use. Local position is relative to the parent, so moving
    /// the parent carries the tween's path along with it.
    /// </summary>
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.localPosition = from * (1f - factor) + to * factor; }

    /// <summary>
    /// The start is read once, at the call, so any later change to the position during the tween is
    /// overwritten by the blend.
    /// </summary>
    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 to) { return Begin(go, duration, go.transform.localPosition, to, null, Method.Linear); }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 to, OnFinished onFinished) { return Begin(go, duration, go.transform.localPosition, to, onFinished, Method.Linear); }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 to, Method method) { return Begin(go, duration, go.transform.localPosition, to, null, method); }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, AnimationCurve curve) { return Begin(go, duration, 0f, from, to, Style.Once, curve); }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, OnFinished onFinished) { return Begin(go, duration, from, to, onFinished, Method.Linear); }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, OnFinished onFinished, Method method)
    {
        return Begin(go, duration, 0f, from, to, onFinished, method, Style.Once, null);
    }

    /// <summary>
    /// This is the only public overload that chooses the style. With Style.Loop, the object jumps
    /// from near to back to near from at the end of each cycle.
    /// </summary>
    static public TweenLocalPosition Begin(GameObject go, float duration, float delay, Vector3 from, Vector3 to, Style style, AnimationCurve curve)
    {
        return Begin(go, duration, delay, from, to, null, Method.Linear, style, curve);
    }

    static TweenLocalPosition Begin(GameObject go, float duration, float delay, Vector3 from, Vector3 to, OnFinished onFinished, Method method, Style style, AnimationCurve curve)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.delay = delay;
        comp.from = from;
        comp.to = to;
        comp.onFinished = onFinished;
        comp.method = method;
        comp.style = style;
        // A null curve keeps the identity curve that Begin<T> installed. A given curve is applied
        // after the method's easing.
        if (curve != null) comp.animationCurve = curve;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
