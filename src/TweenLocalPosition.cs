using UnityEngine;

[AddComponentMenu("NGUI/Tween/Local Position")]
public class TweenLocalPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.localPosition = from * (1f - factor) + to * factor; }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 to)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = to;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 to, OnFinished onFinished)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = to;
        comp.onFinished = onFinished;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 to, Method method)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = to;
        comp.method = method;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, AnimationCurve curve)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.animationCurve = curve;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, OnFinished onFinished)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.onFinished = onFinished;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenLocalPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, OnFinished onFinished, Method method)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.onFinished = onFinished;
        comp.method = method;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenLocalPosition Begin(GameObject go, float duration, float delay, Vector3 from, Vector3 to, Style style, AnimationCurve curve)
    {
        TweenLocalPosition comp = Begin<TweenLocalPosition>(go, duration);
        comp.delay = delay;
        comp.from = from;
        comp.to = to;
        comp.style = style;
        comp.animationCurve = curve;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
