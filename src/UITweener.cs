/*
 * Drives a factor from 0 to 1 over time for the tween components, which only implement OnUpdate to
 * apply the value. Each Update waits out the delay, then advances mFactor by frame time over
 * duration in mDirection, and wraps or clamps it according to style. It then hands the factor to
 * Sample, which eases it by method and then by animationCurve before calling OnUpdate. Begin<T>
 * resets a component, adding one if needed, and enables it. Callers must set their endpoints and
 * options afterwards, because Begin<T> overwrites delay, method, style, curve and callbacks.
 */
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
    }

    public enum Style
    {
        Once,
        Loop,
    }

    public delegate void OnFinished();

    public OnFinished onFinished;
    public OnFinished onMaxValue;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    /// <summary>
    /// The default curve runs from (0,0) to (1,1) with slope 1 at both ends, which makes it the
    /// identity on 0 to 1: an eased 0.3 stays 0.3.
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;

    bool mStarted = false;
    bool mMaxReached = false;
    float mDelayLeft = 0f;
    float mFactor = 0f;
    float mDirection = 1f;
    /// <summary>
    /// Holds the last eased value sent to OnUpdate. It is set to float.MinValue at the start, so
    /// the first step never counts as a drop.
    /// </summary>
    float mValue = 0f;

    public float tweenFactor { get { return mFactor; } }

    /// <summary>
    /// Enabling the component again reruns the delay, but mFactor and mDirection are kept, so the
    /// tween resumes from where the factor stands.
    /// </summary>
    void OnEnable() { mStarted = false; }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

        if (!mStarted)
        {
            mStarted = true;
            mMaxReached = false;
            mDelayLeft = delay;
            mValue = float.MinValue;
        }

        // The step that brings the delay to zero or below is still spent waiting, and the
        // overshoot is not carried into the factor.
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            return;
        }

        // A zero duration reaches the end on the first step.
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;

        // Loop wraps the factor into 0 to 1 by dropping its whole part: 1.25 becomes 0.25 and
        // -0.25 becomes 0.75. A Loop tween therefore never finishes, and onFinished never fires.
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);

        bool finished = style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
        // The factor is clamped to the exact end, so the final OnUpdate lands precisely on from or
        // to.
        if (finished) mFactor = mDirection > 0f ? 1f : 0f;

        float last = mValue;
        Sample(mFactor, finished);

        // Disabled before the callbacks, so a callback can start the tween again.
        if (finished) enabled = false;

        // The maximum is where the eased value stops rising, e.g. the first landing of BounceIn.
        if (!mMaxReached && (finished || mValue < last))
        {
            mMaxReached = true;
            if (onMaxValue != null) onMaxValue();
        }

        if (finished && onFinished != null) onFinished();
    }

    public void Sample(float factor, bool isFinished)
    {
        // The raw factor is clamped before easing. At 0.5, EaseIn gives 1 - cos(π/4) ≈ 0.293,
        // EaseOut gives ≈ 0.707 and EaseInOut gives 0.5.
        float val = Mathf.Clamp01(factor);

        if (method == Method.EaseIn) val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f);
        else if (method == Method.EaseOut) val = Mathf.Sin(val * Mathf.PI * 0.5f);
        else if (method == Method.EaseInOut) val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI);
        else if (method == Method.BounceIn) val = Bounce(val);

        if (animationCurve != null) val = animationCurve.Evaluate(val);

        mValue = val;
        OnUpdate(val, isFinished);
    }

    /// <summary>
    /// Four parabolic arcs, each touching 1 at both of its ends. For example, 0.2 gives 7.5625 ·
    /// 0.04 ≈ 0.30, 1/2.75 gives exactly 1, and 0.5 drops back to about 0.766.
    /// </summary>
    static float Bounce(float val)
    {
        if (val < 1f / 2.75f) return 7.5625f * val * val;
        if (val < 2f / 2.75f) { val -= 1.5f / 2.75f; return 7.5625f * val * val + 0.75f; }
        if (val < 2.5f / 2.75f) { val -= 2.25f / 2.75f; return 7.5625f * val * val + 0.9375f; }
        val -= 2.625f / 2.75f;
        return 7.5625f * val * val + 0.984375f;
    }

    /// <summary>
    /// mFactor is kept, so after a forward run ends at 1, Play(false) runs back from 1 to 0. The
    /// delay applies again only if the component was disabled, through OnEnable.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>
    /// Moves the factor to the start of the current direction and shows it, without changing
    /// enabled. An enabled tween then waits out its delay again.
    /// </summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = mDirection > 0f ? 0f : 1f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// Jumps to a fixed point and stops, sampling it as finished but calling neither callback.
    /// </summary>
    public void ApplyPosition(float factor)
    {
        mFactor = Mathf.Clamp01(factor);
        Sample(mFactor, true);
        enabled = false;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// A second Begin on the same object reuses the first component of that type and restarts it,
    /// replacing the tween that was running.
    /// </summary>
    static public T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.delay = 0f;
        comp.method = Method.Linear;
        comp.style = Style.Once;
        comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        comp.onFinished = null;
        comp.onMaxValue = null;
        comp.enabled = true;
        return comp;
    }
}
