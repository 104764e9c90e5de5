/*
 * Fades the color of a UI Text and a UI Image on the same object together; either one may be
 * missing.
 */
using UnityEngine;
using UnityEngine.UI;
[AddComponentMenu("NGUI/Tween/Tween Color")]
public class TweenTextColor : UITweener
{
    Text mText;
    Image mImage;

    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        get {
            // The Image is read first, so with both present the Text takes the Image's color on
            // the first update. For example, white text on a red image starts the fade at red.
            if (mImage != null) { return mImage.color; }
            if (mText != null) { return mText.color; }
            return Color.black; }
        set {
            if (mText != null) { mText.color = value; }
            if (mImage != null) { mImage.color = value; }
        }
    }

    void Awake()
    {
        mText = GetComponent<Text>();
        mImage = GetComponent<Image>();
    }

    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    static public TweenTextColor Begin(GameObject go, float duration, Color color)
   {
       TweenTextColor comp = Begin<TweenTextColor>(go, duration);
       comp.from = comp.color;
       comp.to = color;

       if (duration <= 0f)
       {
           comp.Sample(1f, true);
           comp.enabled = false;
       }
       return comp;
   }
    /// <summary>
    /// Takes explicit start and end colors and a finish callback instead of reading the current
    /// color.
    /// </summary>
    static public TweenTextColor Begin(GameObject go, float duration, Color colorFrom, Color colorTo,OnFinished action)
    {
        TweenTextColor comp = Begin<TweenTextColor>(go, duration);
        comp.from = colorFrom;
        comp.to = colorTo;
        comp.onFinished = action;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

}
