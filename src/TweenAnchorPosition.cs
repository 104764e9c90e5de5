/*
 * Moves a UI element's anchored position between two points as the shared tween factor runs. The
 * static Begin helpers set up and start the tween on a GameObject.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Anchor Position")]
public class TweenAnchorPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    RectTransform mRect;

    public RectTransform cachedRect { get { if (mRect == null) mRect = GetComponent<RectTransform>(); return mRect; } }

    /// <summary>
    /// The eased factor blends the endpoints, so 0.25 from (0,0,0) to (100,40,0) gives (25,10).
    /// Assigning to the Vector2 anchoredPosition drops the z of both points.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { cachedRect.anchoredPosition = from * (1f - factor) + to * factor; }

    static public TweenAnchorPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, float delay)
    {
        TweenAnchorPosition comp = Begin<TweenAnchorPosition>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.delay = delay;

        // A zero or negative duration shows the end position at once and disables the tween, so
        // Update never runs and neither callback fires.
        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenAnchorPosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, OnFinished onFinished, Method method)
    {
        TweenAnchorPosition comp = Begin<TweenAnchorPosition>(go, duration);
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
}
