/*
 * Tweens the m_StartDragOffset vector of every MovingObject component on this object together,
 * reading the current value from the first one.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Tween/Tween sprite Color")]
public class TweenStartDragOffset : UITweener
{
    MovingObject[] mMovingObjects;

    public Vector3 from;
    public Vector3 to;

    public Vector3 color
    {
        // If Awake found no MovingObject, the current value is zero, so the one-target Begin
        // starts from zero.
        get { if (mMovingObjects != null && mMovingObjects.Length>0) { return mMovingObjects[0].m_StartDragOffset; } else { return Vector3.zero; } }
        // Every component receives the same value, so offsets that differed before the tween are
        // equal from the first update.
        set { if (mMovingObjects != null) { for (int i=0;i<mMovingObjects.Length;i++) { mMovingObjects[i].m_StartDragOffset = value; } } }
    }

    void Awake()
    {
        mMovingObjects = GetComponents<MovingObject>();
    }

    protected override void OnUpdate(float factor, bool isFinished) { color = Vector3.Lerp(from, to, factor); }

    static public TweenStartDragOffset Begin(GameObject go, float duration, Vector3 color)
   {
       TweenStartDragOffset comp = Begin<TweenStartDragOffset>(go, duration);
        comp.from = comp.color;
        comp.to = color;

       if (duration <= 0f)
       {
           comp.Sample(1f, true);
           comp.enabled = false;
       }
       return comp;
   }

    static public TweenStartDragOffset Begin(GameObject go, float duration, Vector3 from, Vector3 to)
    {
        TweenStartDragOffset comp = Begin<TweenStartDragOffset>(go, duration);
        comp.from = from;
        comp.to = to;
        // This overload always eases out; the other one leaves the method unchanged.
        comp.method = Method.EaseOut;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

}
