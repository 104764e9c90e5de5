/*
 * Animates local scale as a straight blend of two vectors. The Begin overloads differ in which
 * extras they set (delay, easing method, curve, finish callback) and in where the start comes
 * from: either passed in or read from the object's current local scale.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Scale")]
public class TweenScale : UITweener
{
    Transform mTrans;
    
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Vector3 scale { get { return cachedTransform.localScale; } set { cachedTransform.localScale = value; } }

    /// <summary>
    /// Example: from (0,0,0) to (2,2,2) at factor 0.25 gives (0.5,0.5,0.5). A factor outside 0..1
    /// extrapolates past the ends, since nothing here clamps it.
    /// </summary>
    protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.localScale = from * (1f - factor) + to * factor; }

    /// <summary>
    /// Unless a method is passed, this overload eases with BounceIn; the overloads without a method
    /// argument leave the method as the base Begin left it.
    /// </summary>
    static public TweenScale Begin (GameObject go, float duration, Vector3 start,Vector3 end,float delay, Method method = Method.BounceIn)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = start;
        comp.to = end;
        comp.delay = delay;
        comp.method = method;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    static public TweenScale Begin (GameObject go, float duration, Vector3 end)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        // The start is the local scale at the time of the call, so the tween continues from
        // wherever the scale is now.
        comp.from = go.transform.localScale;
        comp.to = end;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    
    /// <summary>
    /// Argument order here is end then start, the reverse of the first overload and of the start,
    /// end, callback overload below; swapping them plays the tween backwards.
    /// </summary>
    static public TweenScale Begin (GameObject go, float duration, Vector3 end, Vector3 start,AnimationCurve curve)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = start;
        comp.animationCurve = curve;
        comp.to = end;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenScale Begin(GameObject go, float duration, Vector3 end, Vector3 start, AnimationCurve curve,Method method)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = start;
        comp.animationCurve = curve;
        comp.to = end;
        comp.method = method;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenScale Begin (GameObject go, float duration, Vector3 end, OnFinished del)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = end;
        comp.onFinished = del;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    static public TweenScale Begin (GameObject go, float duration, Vector3 end, OnFinished del,Method method)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = end;
        comp.onFinished = del;
        comp.method = method;

        // As in every overload, a zero or negative duration applies the end at once and disables
        // the component.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    static public TweenScale Begin (GameObject go, float duration, Vector3 start, Vector3 end, OnFinished del)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = start;
        comp.to = end;
        comp.onFinished = del;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
