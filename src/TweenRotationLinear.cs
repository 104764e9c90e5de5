/*
 * Animates local rotation by interpolating the three Euler angles one by one rather than the
 * orientation, so turns of more than half a circle, or several full turns, play out in full. The
 * Begin overloads match those of TweenRotation: they start at the current local rotation, set the
 * target, and can optionally loop or use a curve.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Rotation Linear")]
public class TweenRotationLinear : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

    /// <summary>
    /// Example: from (0,0,0) to (0,0,720) spins twice, and at factor 0.25 the z angle is 180.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.localEulerAngles = Vector3.Lerp(from, to, factor); }

    static public TweenRotationLinear Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotationLinear comp = Begin<TweenRotationLinear>(go, duration);
        // eulerAngles is reported in the 0 to 360 range, so a current z of -30 starts at 330, and
        // tweening to 0 sweeps 330 degrees back instead of 30 forward.
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot.eulerAngles;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }



    static public TweenRotationLinear Begin(GameObject go, float duration, Vector3 rot)
    {
        TweenRotationLinear comp = Begin<TweenRotationLinear>(go, duration);
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot;


        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenRotationLinear Begin(GameObject go, float duration, Vector3 rot, bool loop = false)
    {
        TweenRotationLinear comp = Begin<TweenRotationLinear>(go, duration);
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot;
        if (loop) { comp.style = UITweener.Style.Loop; }

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenRotationLinear Begin(GameObject go, float duration, Vector3 rot, AnimationCurve curve)
    {
        TweenRotationLinear comp = Begin<TweenRotationLinear>(go, duration);
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot;
        comp.animationCurve = curve;


        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
