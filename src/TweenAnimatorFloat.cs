/*
 * Tweens one float parameter of an Animator from its current value to a target, setting it on each
 * update through the stored Animator reference.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Animator Float")]
public class TweenAnimatorFloat : UITweener
{
    public string parameterName;
    public float from;
    public float to;

    Animator mAnimator;

    protected override void OnUpdate(float factor, bool isFinished) { mAnimator.SetFloat(parameterName, from * (1f - factor) + to * factor); }

    // The start is the parameter's value at the call; the tween waits delay seconds before moving.
    static public TweenAnimatorFloat Begin(Animator animator, float delay, float duration, float to, string parameterName)
    {
        TweenAnimatorFloat comp = Begin<TweenAnimatorFloat>(animator.gameObject, duration);
        // OnUpdate reads this reference, and only Begin sets it.
        comp.mAnimator = animator;
        comp.parameterName = parameterName;
        comp.from = animator.GetFloat(parameterName);
        comp.to = to;
        comp.delay = delay;

        // A zero or negative duration sets the target value at once and disables the tween.
        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
