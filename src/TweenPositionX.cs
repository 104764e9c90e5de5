using UnityEngine;
#if UNITY_UWP
#else
#endif
[AddComponentMenu("NGUI/Tween/PositionX")]
public class TweenPositionX : UITweener
{
    public float from;
    public float to;

    

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public float positiony { get { return cachedTransform.position.y; } set { cachedTransform.position = new Vector3(cachedTransform.position.x, value, cachedTransform.position.z); } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 pos = new Vector3(from * (1f - factor) + to * factor, cachedTransform.position.y, cachedTransform.position.z);
        cachedTransform.position = pos;
    }

    static public TweenPositionX Begin(GameObject go, float duration, float from, float to, bool destroyafter, Method method, OnFinished finished)
    {
        TweenPositionX comp = Begin<TweenPositionX>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.method = method;

        comp.onFinished = () => {
#if UNITY_UWP
            if (finished != null) { finished(); }
#else
            if (finished != null) { finished(); }
#endif
            if (destroyafter) { Destroy(go.GetComponent<TweenPositionX>()); }
        };

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
