using UnityEngine;
#if UNITY_UWP
#else
#endif

[AddComponentMenu("NGUI/Tween/Tween sprite fill")]
public class TweenSpriteFill : UITweener
{
    
    public float from;
    public float to;

    Material mMat;

    public Material cachedMaterial { get { if (mMat == null) mMat = GetComponent<Renderer>().material; return mMat; } }

    public float Fill { get { return cachedMaterial.GetFloat("_Alpha"); } set { cachedMaterial.SetFloat("_Alpha",value); } }

    protected override void OnUpdate(float factor, bool isFinished) { Fill = from * (1f - factor) + to * factor; }

    static public TweenSpriteFill Begin(GameObject go, float duration, float from, float to, OnFinished finished)
    {
        TweenSpriteFill comp = Begin<TweenSpriteFill>(go, duration);
        comp.from = from;
        comp.to = to;

        comp.onFinished = () => {
#if UNITY_UWP
            if (finished != null) { finished(); }
#else
            if (finished != null) { finished(); }
#endif
            Destroy(go.GetComponent<TweenSpriteFill>());
        };

        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
