/*
 * Animates the local rotation of this object from one set of Euler angles to another by spherical
 * interpolation of their quaternions. Each Begin overload gets the component through the base
 * Begin<TweenRotation>, starts from the current local rotation and sets the target, plus one
 * optional extra: a looping style or an animation curve.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Rotation")]
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

    /// <summary>
    /// Slerp takes the shorter arc between the two orientations. From (0,0,0) to (0,0,350) it turns
    /// 10 degrees backwards, not 350 forwards, and to (0,0,720) it does not turn at all.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor); }

    static public TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot.eulerAngles;

        // A zero or negative duration samples the end point at once and disables the component so
        // it stops updating.
        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }



    static public TweenRotation Begin(GameObject go, float duration, Vector3 rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.rotation.eulerAngles;
        comp.to = rot;
        

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// A three-argument call binds to the overload above, since C# prefers the candidate that needs
    /// no default argument, so pass loop explicitly to reach this one.
    /// </summary>
    static public TweenRotation Begin(GameObject go, float duration, Vector3 rot,bool loop = false)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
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

    static public TweenRotation Begin(GameObject go, float duration, Vector3 rot,AnimationCurve curve)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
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
