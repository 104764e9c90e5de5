/*
 * Scales an object like TweenScale while holding one chosen transform at a constant overall size.
 * After each scale step it multiplies the local scales of all ancestors of that transform and sets
 * the transform's own local scale to the inverse, cancelling the growth of the tweened object and
 * its parents. The ignore transform is passed to each Begin and stored before the first sample.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/ScaleWithIgnore")]
public class TweenScaleWithIgnore : UITweener
{
    Transform mTrans;
    /// <summary>
    /// Its own localScale is overwritten on every update, so any scale set on it elsewhere is lost
    /// while the tween runs.
    /// </summary>
    Transform mIgnoreTransform;
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Vector3 scale { get { return cachedTransform.localScale; } set { cachedTransform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // This must come first: the counter-scale below reads this frame's scale through
        // GetLossyScale, and reversing the order would lag one frame behind.
        cachedTransform.localScale = from * (1f - factor) + to * factor;
        // Runs on every update. With no ignore transform (added by hand, or a Begin given null) it
        // is a plain scale tween.
        if (mIgnoreTransform != null)
            mIgnoreTransform.localScale = DivideVector(new Vector3(1.0f, 1.0f, 1.0f), GetLossyScale());
    }

    /// <summary>
    /// Divides per component. A zero in b (a parent scaled to zero on that axis, as at the start
    /// of a pop-in) leaves a's value, so the ignore child gets no infinity or NaN.
    /// </summary>
    protected Vector3 DivideVector(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x == 0f ? a.x : a.x / b.x, b.y == 0f ? a.y : a.y / b.y, b.z == 0f ? a.z : a.z / b.z);
    }

    /// <summary>
    /// Returns the product of the local scales of all ancestors, axis by axis, up to the root,
    /// ignoring rotation. Example: a tweened parent at 0.5 under a root at 2 gives 1, so the ignore
    /// child keeps scale 1; at 0.25 it gives 0.5 and the child is set to 2.
    /// </summary>
    protected Vector3 GetLossyScale()
    {
        Vector3 result = Vector3.one;

        // Starts at the parent, not the ignore transform itself, because its own scale is the
        // value being rewritten and including it would feed last frame's result back in.
        Transform parent = mIgnoreTransform.parent;
        while (parent != null)
        {
            result = new Vector3(result.x * parent.localScale.x, result.y * parent.localScale.y, result.z * parent.localScale.z);
            parent = parent.parent;
        }

        return result;
    }

    /// <summary>
    /// Argument order is start then end, with BounceIn as the default method; the curve overloads
    /// below take end before start.
    /// </summary>
    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore,float duration, Vector3 start, Vector3 end, float delay, Method method = Method.BounceIn)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = start;
        comp.to = end;
        comp.delay = delay;
        comp.method = method;

        // Stored before the zero-duration sample below so that an instant tween also
        // counter-scales the ignore transform.
        comp.mIgnoreTransform = ignore;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore, float duration, Vector3 end)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = end;

        comp.mIgnoreTransform = ignore;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore, float duration, Vector3 end, Vector3 start, AnimationCurve curve)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = start;
        comp.animationCurve = curve;
        comp.to = end;

        comp.mIgnoreTransform = ignore;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore, float duration, Vector3 end, Vector3 start, AnimationCurve curve, OnFinished del)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = start;
        comp.animationCurve = curve;
        comp.to = end;

        comp.mIgnoreTransform = ignore;
        comp.onFinished = del;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore, float duration, Vector3 end, Vector3 start, AnimationCurve curve, Method method)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = start;
        comp.animationCurve = curve;
        comp.to = end;

        comp.mIgnoreTransform = ignore;
        comp.method = method;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenScaleWithIgnore Begin(GameObject go,Transform ignore, float duration, Vector3 end, OnFinished del)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = end;
        comp.onFinished = del;

        comp.mIgnoreTransform = ignore;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore,float duration, Vector3 end, OnFinished del, Method method)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = end;
        comp.onFinished = del;
        comp.method = method;

        comp.mIgnoreTransform = ignore;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
    static public TweenScaleWithIgnore Begin(GameObject go, Transform ignore, float duration, Vector3 start, Vector3 end, OnFinished del)
    {
        TweenScaleWithIgnore comp = Begin<TweenScaleWithIgnore>(go, duration);
        comp.from = start;
        comp.to = end;
        comp.onFinished = del;

        comp.mIgnoreTransform = ignore;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
