/*
 * Tweens several named color properties of this object's material at once, taking each property's
 * start and end from parallel arrays by index.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Material Property Color")]
public class TweenMaterialPropertyColor : UITweener
{
    public string[] propertyNames;
    public Color32[] from;
    public Color32[] to;

    Material mMat;

    public Material cachedMaterial { get { if (mMat == null) mMat = GetComponent<Renderer>().material; return mMat; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // from and to need at least as many entries as propertyNames, because entry i of each
        // array goes with property i.
        for (int i = 0; i < propertyNames.Length; i++)
        {
            cachedMaterial.SetColor(propertyNames[i], Color.Lerp(from[i], to[i], factor));
        }
    }

    static public TweenMaterialPropertyColor Begin(GameObject go, string[] propertyNames, float duration, Color32[] from, Color32[] to)
    {
        TweenMaterialPropertyColor comp = Begin<TweenMaterialPropertyColor>(go, duration);
        // The arrays are kept by reference, so changing them afterwards changes the running tween.
        comp.propertyNames = propertyNames;
        comp.from = from;
        comp.to = to;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
