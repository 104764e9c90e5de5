/*
 * Fades the color of this object's renderer material from its current color to a target.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Material Color")]
public class TweenMaterialColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Material mMat;

    /// <summary>
    /// Renderer.material gives this renderer its own copy of the material, so other objects that
    /// share the original material are left unchanged.
    /// </summary>
    public Material cachedMaterial { get { if (mMat == null) mMat = GetComponent<Renderer>().material; return mMat; } }

    public Color color { get { return cachedMaterial.color; } set { cachedMaterial.color = value; } }

    /// <summary>
    /// Color.Lerp clamps its factor, so a curve that overshoots holds the end color instead of
    /// passing it.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    static public TweenMaterialColor Begin(GameObject go, float duration, Color color, float delay)
    {
        TweenMaterialColor comp = Begin<TweenMaterialColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        comp.delay = delay;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
