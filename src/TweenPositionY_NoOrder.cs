using UnityEngine;
#if UNITY_UWP
#else
#endif

[AddComponentMenu("NGUI/Tween/PositionY NoOrder")]
public class TweenPositionY_NoOrder : UITweener
{
    public float from;
    public float to;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public float positiony { get { return cachedTransform.localPosition.y; } set { cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, value, cachedTransform.localPosition.z); } }

    protected override void OnUpdate(float factor, bool isFinished) { positiony = from * (1f - factor) + to * factor; }

    static public TweenPositionY_NoOrder Begin(GameObject go, float delay, float duration, float from, float to, OnFinished onFinished, Method method)
    {
        TweenPositionY_NoOrder comp = Begin<TweenPositionY_NoOrder>(go, duration);
        comp.delay = delay;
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
