/*
 * Exercises the position and scale tweens against a reset engine: the constructor gives each test
 * a fresh object, the test starts a tween with Begin, advances engine time in steps and checks the
 * transform in between and at the end. Covers easing, finish callbacks, a start delay, playing
 * backwards, looping and zero duration.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
    readonly GameObject m_Go;

    /// <summary>
    /// Reset runs before the object is made, so each test's object belongs to a freshly reset
    /// engine.
    /// </summary>
    public TweenTests() { Engine.Reset(); m_Go = new GameObject("Tweened"); }

    [Fact]
    public void PositionTweenEasesToItsEndAndFinishesOnce()
    {
        int finished = 0;
        TweenPosition.Begin(m_Go, 1f, new Vector3(4, 0, 0), Vector3.zero, () => finished++, UITweener.Method.EaseInOut);
        Engine.Run(0.25f);
        float quarter = m_Go.transform.position.x;
        Engine.Run(0.25f);
        // Ease-in-out puts a quarter of the time strictly between start and end, and half the time
        // near the midpoint, about 2 of 4.
        Assert.InRange(quarter, 0.01f, 0.99f);
        Assert.InRange(m_Go.transform.position.x, 1.9f, 2.1f);
        Engine.Run(1f);
        Assert.Equal(new Vector3(4, 0, 0), m_Go.transform.position);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void DelayBackwardsLoopAndZeroDuration()
    {
        // The position still at 0 after 0.4 s shows the movement has not begun; by 1.6 s the
        // linear tween has reached 4.
        TweenPosition t = TweenPosition.Begin(m_Go, 0.5f, 1f, new Vector3(4, 0, 0), Vector3.zero, null, UITweener.Method.Linear);
        Engine.Run(0.4f);
        Assert.Equal(0f, m_Go.transform.position.x);
        Engine.Run(1.2f);
        Assert.Equal(4f, m_Go.transform.position.x);

        // Playing backwards waits again before moving, then runs from 4 back to 0.
        t.Play(false);
        Engine.Run(0.4f);
        Assert.Equal(4f, m_Go.transform.position.x);
        Engine.Run(1.2f);
        Assert.Equal(0f, m_Go.transform.position.x);

        t = TweenPosition.Begin(m_Go, 1f, new Vector3(4, 0, 0), Vector3.zero);
        t.style = UITweener.Style.Loop;
        // Looping 1.5 s into a 1 s tween wraps to about halfway, x near 2, and the tween stays
        // enabled.
        Engine.Run(1.5f);
        Assert.True(t.enabled);
        Assert.InRange(m_Go.transform.position.x, 1.5f, 2.5f);

        // Zero duration puts the end position on at once, with no step run.
        TweenPosition.Begin(m_Go, 0f, new Vector3(0, 3, 0), Vector3.zero);
        Assert.Equal(new Vector3(0, 3, 0), m_Go.transform.position);
    }

    [Fact]
    public void ScaleWithIgnoreGivenNoIgnoredChildScalesAloneAndFinishes()
    {
        int finished = 0;
        // null means no ignored object, and one second runs well past the 0.5 s duration.
        TweenScaleWithIgnore t = TweenScaleWithIgnore.Begin(m_Go, null, 0.5f, Vector3.one, new Vector3(2, 4, 1), () => finished++);
        Engine.Run(1f);
        Assert.Equal(new Vector3(2, 4, 1), m_Go.transform.localScale);
        Assert.False(t.enabled);
        Assert.Equal(1, finished);
    }
}
