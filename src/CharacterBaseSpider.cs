/*
 * Spider character that bobs on an idle position tween. After it is dragged and released, it
 * tweens back to that tween's start point and then resumes the idle tween. Its emotions use the
 * Mouth child, and its parent becomes the parameters' center object.
 */
using UnityEngine;

public class CharacterBaseSpider : CharacterBase
{
    public override void Start()
    {
        m_Emotions = new CharacterEmotionsMouthInChild(this);
        base.Start();
        m_Parameters.m_CenterObj = transform.parent;
    }

    Vector3 m_StartPosition
    {
        get
        {
            return Get<Vector3>(3);
        }
    }

    TweenPosition m_TweenReturn
    {
        get
        {
            return Get<TweenPosition>(2);
        }
    }

    TweenPosition m_TweenIdle
    {
        get
        {
            return Get<TweenPosition>(4);
        }
    }

    /// <summary>
    /// Pressing stops the idle bob and any running return tween, so the drag alone controls
    /// position.
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_TweenIdle.enabled = false;
        if (m_TweenReturn.isActiveAndEnabled)
            m_TweenReturn.enabled = false;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        EnableTweenReturn();
    }

    /// <summary>
    /// Moves from wherever the release left the spider to the idle tween's start point, then
    /// restarts the idle tween from the beginning.
    /// </summary>
    void EnableTweenReturn()
    {
        m_TweenReturn.from = transform.position;
        m_TweenReturn.to = m_TweenIdle.from;
        m_TweenReturn.onFinished = () =>
        {
            m_TweenIdle.Reset();
            m_TweenIdle.Play(true);
        };
        m_TweenReturn.Reset();
        m_TweenReturn.enabled = true;
    }




    /// <summary>
    /// Keys 2 and 4 take the first and second TweenPosition in component order, so their order on
    /// the object decides which one returns and which one idles. Key 3 stores the position at
    /// initialization.
    /// </summary>
    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(2, GetComponents<TweenPosition>()[0]);
        m_Components.Add(3, transform.position);
        m_Components.Add(4, GetComponents<TweenPosition>()[1]);
    }
}
