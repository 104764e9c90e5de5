using UnityEngine;
#if UNITY_UWP
#else
#endif

[AddComponentMenu("NGUI/Tween/PositionY")]
public class TweenPositionY : UITweener
{
    public float from;
    public float to;
    public int floor;

    Transform mTrans;

    public float groundZ;
    public float FinalZ;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    public float positiony { get { return cachedTransform.position.y; } set { cachedTransform.position = new Vector3(cachedTransform.position.x, value, cachedTransform.position.z); } }

    protected override void OnUpdate(float factor, bool isFinished) 
    {
        Vector3 pos = new Vector3(cachedTransform.position.x, from * (1f - factor) + to * factor, cachedTransform.position.z);

        Vector3 wanted = Zorder.GetOrderedPosition(pos, ZLayer.Idle, floor);
        wanted.z = FinalZ;
        cachedTransform.position = wanted;
    }

    static public TweenPositionY Begin(GameObject go, float duration, float from, float to,float groundZ, bool destroyafter,Method method, OnFinished finished,int floor = 0)
    {
        TweenPositionY comp = Begin<TweenPositionY>(go, duration);
        comp.ignoreTimeScale = false;
        comp.from = from;
        comp.to = to;
        comp.method = method;
        comp.floor = floor;
        comp.groundZ = groundZ;
        comp.FinalZ = (go.GetComponent<OrderedObject>().GetOrderedPosition(new Vector3(go.transform.position.x, to, 0), ZLayer.Idle, floor) + new Vector3(0f, 0f, groundZ)).z;
        comp.onFinished = () => {                
            if (finished != null) { finished(); }
            if (destroyafter) { Destroy(go.GetComponent<TweenPositionY>()); }
        };

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    static public TweenPositionY Begin(GameObject go, float duration, float from, float to, float groundZ, bool destroyafter, Method method, OnFinished finished,OnFinished maxValue = null, int floor = 0)
    {
        TweenPositionY comp = Begin<TweenPositionY>(go, duration);
        comp.ignoreTimeScale = false;
        comp.from = from;
        comp.to = to;
        comp.method = method;
        comp.floor = floor;
        comp.groundZ = groundZ;
        comp.FinalZ = (go.GetComponent<OrderedObject>().GetOrderedPosition(new Vector3(go.transform.position.x, to, 0), ZLayer.Idle, floor) + new Vector3(0f, 0f, groundZ)).z;
        comp.onFinished = () => {
#if UNITY_UWP
            if (finished != null) { finished(); }
#else
            if (finished != null) { finished(); }
#endif
            if (destroyafter) { Destroy(go.GetComponent<TweenPositionY>()); }
        };
        comp.onMaxValue = maxValue;

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }


}
