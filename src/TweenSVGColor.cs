/*
 * Fades the color of an SVGRenderer on the same object by linear color interpolation; the second
 * Begin also adds a start delay.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Tween/Tween SVG Color")]
public class TweenSVGColor : UITweener
{
    SVGImporter.SVGRenderer mImage;

    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        // If Awake found no renderer, the getter yields black and the setter does nothing, so
        // Begin records black as the start color and the tween has no visible effect.
        get { if (mImage != null) { return mImage.color; } else { return Color.black; } }
        set { if (mImage != null) { mImage.color = value; } }
    }

    void Awake()
    {
        mImage = GetComponent<SVGImporter.SVGRenderer>();
    }

    /// <summary>
    /// Color.Lerp clamps the factor to 0..1, so easing that overshoots cannot push channels past
    /// either color.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    static public TweenSVGColor Begin(GameObject go, float duration, Color color)
   {
       TweenSVGColor comp = Begin<TweenSVGColor>(go, duration);
       comp.from = comp.color;
       comp.to = color;

       if (duration <= 0f)
       {
           comp.Sample(1f, true);
           comp.enabled = false;
       }
       return comp;
   }

    static public TweenSVGColor Begin(GameObject go, float duration, Color color,float delay)
    {
        TweenSVGColor comp = Begin<TweenSVGColor>(go, duration);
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
