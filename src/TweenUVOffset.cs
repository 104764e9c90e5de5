/*
 * Scrolls the main texture offset of this object's material between two values. It has no Begin
 * helper, so it is set up on the component itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/UV Offset")]
public class TweenUVOffset : UITweener
{
    public Vector2 from;
    public Vector2 to;

    Material mMat;

    public Material cachedMaterial { get { if (mMat == null) mMat = GetComponent<Renderer>().material; return mMat; } }

    protected override void OnUpdate(float factor, bool isFinished) { cachedMaterial.mainTextureOffset = from * (1f - factor) + to * factor; }
}
