/*
 * Fades a SpriteRenderer's color on the same object with Color.Lerp, starting from its current
 * color.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Tween/Tween sprite Color")]
public class TweenSpriteColor : UITweener
{
    SpriteRenderer mImage;

    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        // If Awake found no SpriteRenderer, the start color is read as black and writes are
        // dropped.
        get { if (mImage != null) { return mImage.color; } else { return Color.black; } }
        set { if (mImage != null) { mImage.color = value; } }
    }

    void Awake()
    {
        mImage = GetComponent<SpriteRenderer>();
    }

    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    static public TweenSpriteColor Begin(GameObject go, float duration, Color color)
   {
       TweenSpriteColor comp = Begin<TweenSpriteColor>(go, duration);
       comp.from = comp.color;
       comp.to = color;

       // A zero or negative duration applies the target color at once and disables the tween.
       if (duration <= 0f)
       {
           comp.Sample(1f, true);
           comp.enabled = false;
       }
       return comp;
   }
    
}
