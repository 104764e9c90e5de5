/*
 * Makes an arrow that, when paired with a bow in the character's other hand, plays a shooting
 * animation and is then unmounted and destroyed. When the arrow is mounted and the opposite hand
 * holds a BowAUM, it plays its Animation component, pins both hands to manual target 0, and sets
 * an animator bool named after the arrow's side. AnimationEnd undoes the pinning, unmounts the
 * arrow and destroys it. While the arrow is dragged, ActionStay tracks its horizontal speed and
 * mirrors it when it moves far enough the other way. The static helpers let other code pause or
 * resume this animation for whichever hand holds an arrow.
 */
using UnityEngine;

public class ArrowAUM : ArmsUpMount
{
    /// <summary>
    /// Horizontal displacement since the previous ActionStay call, multiplied by 4, then compared
    /// against m_DirrectionChangeThreshold.
    /// </summary>
    public float valueX;
    /// <summary>
    /// With the default 0.5, the arrow flips only after moving more than 0.125 world units on X
    /// between two ActionStay calls (0.125 × 4 = 0.5).
    /// </summary>
    public float m_DirrectionChangeThreshold = 0.5f;
    /// <summary>
    /// Animator bool name ("BowLeft" or "BowRight") chosen by PlayBowAnimationIfNeeded.
    /// AnimationEnd clears the same name later, so it must not change while an animation runs.
    /// </summary>
    private string m_AnimationSide;
    private Vector2 m_LastPosition;
    /// <summary>
    /// Current facing. It switches together with the sign of the Y scale, so each mirror needs
    /// motion past the threshold in the direction opposite to the last one.
    /// </summary>
    private GravityManager.Dirrection m_FrontDirrection;

    #region static
    /// <summary>
    /// Either hand's BothHands mount may be the arrow. StopBowAnimationIfPossible itself checks
    /// that the arrow–bow pairing holds before changing anything.
    /// </summary>
    public static void StopBowShootAnimationIfNeeded(CharacterStanding character)
    {
        Mount leftObject = character.m_LeftTrigger.GetMountByType(MountType.BothHands);
        Mount rightObject = character.m_RightTrigger.GetMountByType(MountType.BothHands);

        if (leftObject is ArrowAUM)
        {
            ((ArrowAUM)leftObject).StopBowAnimationIfPossible(character);
        }

        if (rightObject is ArrowAUM)
        {
            ((ArrowAUM)rightObject).StopBowAnimationIfPossible(character);
        }
    }

    /// <summary>
    /// PlayBowAnimationIfNeeded animates only when the opposite hand holds a BowAUM, so calling it
    /// on any arrow found here is harmless when there is no bow.
    /// </summary>
    public static void StartBowShootAnimationIfNeeded(CharacterStanding character)
    {
        Mount leftObject = character.m_LeftTrigger.GetMountByType(MountType.BothHands);
        Mount rightObject = character.m_RightTrigger.GetMountByType(MountType.BothHands);

        if (leftObject is ArrowAUM)
        {
            ((ArrowAUM)leftObject).PlayBowAnimationIfNeeded(character);
        }

        if (rightObject is ArrowAUM)
        {
            ((ArrowAUM)rightObject).PlayBowAnimationIfNeeded(character);
        }
    }
    #endregion

    public override void ResetVisual(CharacterTrigger ct)
    {
        // Stopping first restores the hands and animator flags before the base resets the arrow's
        // visuals.
        StopBowAnimationIfPossible(ct.m_Parent);
        base.ResetVisual(ct);
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        // Vector2.zero serves as "no previous position", so the first call gives valueX 0 instead
        // of a jump measured from the origin.
        if (m_LastPosition == Vector2.zero)
        {
            m_LastPosition = transform.position;
        }

        // Example: x moves from 1.0 to 1.2, so valueX = 0.8 > 0.5, and an arrow facing Left turns
        // Right.
        valueX = (transform.position.x - m_LastPosition.x) * 4.0f;
        m_LastPosition = transform.position;
        if (m_FrontDirrection == GravityManager.Dirrection.Left && valueX > m_DirrectionChangeThreshold)
        {
            // Negating the Y scale mirrors the arrow. Doing it again restores it, so the facing
            // flag must be switched in the same step.
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * -1.0f, transform.localScale.z);
            m_FrontDirrection = GravityManager.Dirrection.Right;
        }
        else if (m_FrontDirrection == GravityManager.Dirrection.Right && valueX < m_DirrectionChangeThreshold * -1.0f)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * -1.0f, transform.localScale.z);
            m_FrontDirrection = GravityManager.Dirrection.Left;
        }

        base.ActionStay(mousePosition);
    }

    public override bool CanMount(CharacterTrigger ct)
    {
        // When the left hand already holds a both-hands mount tagged Bow, this queues a release
        // handler, passing 0.3 to AddEvent. The handler clears the pending Up events, removes
        // whatever the right hand holds of this mount's type, and mounts the arrow there, so arrow
        // and bow end up in opposite hands.
        if (ct == ct.m_Parent.m_LeftTrigger)
        {
            Mount bothHandsInLeft = ct.m_Parent.m_LeftTrigger.GetMountByType(MountType.BothHands);
            if (bothHandsInLeft != null && bothHandsInLeft.CompareTag("Bow"))
            {
                AddEvent(ActionType.Up, ct.gameObject, delegate ()
                {
                    RemoveAllEvents(ActionType.Up);
                    ct.m_Parent.m_RightTrigger.RemoveCurrentMount(ct.m_Parent.m_RightTrigger.GetMountByType(m_Parameters.m_Type), true);
                    ct.m_Parent.m_RightTrigger.Mount(this, true);
                }, 0.3f
                );
            }
        }

        // Mirror of the left-hand case: with a Bow in the right hand, the arrow is moved to the
        // left hand on release.
        if (ct == ct.m_Parent.m_RightTrigger)
        {
            Mount bothHandsInRight = ct.m_Parent.m_RightTrigger.GetMountByType(MountType.BothHands);
            if (bothHandsInRight != null && bothHandsInRight.CompareTag("Bow"))
            {
                AddEvent(ActionType.Up, ct.gameObject, delegate ()
                {
                    RemoveAllEvents(ActionType.Up);
                    ct.m_Parent.m_LeftTrigger.RemoveCurrentMount(ct.m_Parent.m_LeftTrigger.GetMountByType(m_Parameters.m_Type), true);
                    ct.m_Parent.m_LeftTrigger.Mount(this, true);
                }, 0.3f
                );
            }
        }

        // The answer always comes from the base class. The queued handler only changes what
        // happens when the press is released.
        return base.CanMount(ct);
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        // Runs after the base visual so the arrow is already attached to its trigger when the
        // animation starts.
        PlayBowAnimationIfNeeded(ct.m_Parent);
    }

    public void PlayBowAnimationIfNeeded(CharacterStanding character)
    {
        Mount leftObject = character.m_LeftTrigger.GetMountByType(MountType.BothHands);
        Mount rightObject = character.m_RightTrigger.GetMountByType(MountType.BothHands);

        // The side is named after the hand holding the arrow: an arrow in the left hand with a bow
        // in the right gives "BowLeft".
        if (leftObject is ArrowAUM && rightObject is BowAUM)
        {
            m_AnimationSide = "BowLeft";
            AnimateBow();
        }
        else if (rightObject is ArrowAUM && leftObject is BowAUM)
        {
            m_AnimationSide = "BowRight";
            AnimateBow();
        }
    }

    public void StopBowAnimationIfPossible(CharacterStanding character)
    {
        Mount leftObject = character.m_LeftTrigger.GetMountByType(MountType.BothHands);
        Mount rightObject = character.m_RightTrigger.GetMountByType(MountType.BothHands);

        // Without an arrow–bow pairing, the animator flags and hand targets are left untouched.
        if ((leftObject is ArrowAUM && rightObject is BowAUM) || (rightObject is ArrowAUM && leftObject is BowAUM))
        {
            character.SetAnimatorState("BowLeft", false);
            character.SetAnimatorState("BowRight", false);
            GetComponent<Animation>().Stop();
            CharacterTriggerHand leftHand = (CharacterTriggerHand)m_Trigger.m_Parent.m_LeftTrigger;
            CharacterTriggerHand rightHand = (CharacterTriggerHand)m_Trigger.m_Parent.m_RightTrigger;
            leftHand.m_UseManualTarget = false;
            // Manual target is set back to 1 while disabled. AnimateBow sets it to 0.
            leftHand.m_ManualTarget = 1.0f;
            rightHand.m_UseManualTarget = false;
            rightHand.m_ManualTarget = 1.0f;
        }
    }

    /// <summary>
    /// Reaches the hands through m_Trigger.m_Parent, so the arrow must already be mounted. The
    /// animator flag is set last, after both hands are pinned.
    /// </summary>
    private void AnimateBow()
    {
        AnalyticsManager.Instance.SingleTimeObject("Character_bow_used");
        GetComponent<Animation>().Play();
        CharacterTriggerHand leftHand = (CharacterTriggerHand)m_Trigger.m_Parent.m_LeftTrigger;
        CharacterTriggerHand rightHand = (CharacterTriggerHand)m_Trigger.m_Parent.m_RightTrigger;
        leftHand.m_UseManualTarget = true;
        leftHand.m_ManualTarget = 0;
        rightHand.m_UseManualTarget = true;
        rightHand.m_ManualTarget = 0;
        m_Trigger.m_Parent.SetAnimatorState(m_AnimationSide, true);
    }

    /// <summary>
    /// After this the arrow is unmounted and its GameObject is destroyed, so this instance must not
    /// be used again.
    /// </summary>
    public void AnimationEnd()
    {
        CharacterTriggerHand leftHand = (CharacterTriggerHand)m_Trigger.m_Parent.m_LeftTrigger;
        CharacterTriggerHand rightHand = (CharacterTriggerHand)m_Trigger.m_Parent.m_RightTrigger;
        leftHand.m_UseManualTarget = false;
        rightHand.m_UseManualTarget = false;
        m_Trigger.m_Parent.SetAnimatorState(m_AnimationSide, false);
        m_Trigger.UnMount(this, true);
        Destroy(gameObject);
    }

    protected override void SetPressedLayer()
    {
        base.SetPressedLayer();
        // SharpeningEdge is an optional child. When present, it follows the pressed layer together
        // with the rest of the mount.
        if (transform.Find("SharpeningEdge") != null)
        {
            LayerManager.SetLayer(transform.Find("SharpeningEdge").gameObject, LayerManager.Layers.MountPressed);
        }
    }

    protected override void SetIdleLayer()
    {
        base.SetIdleLayer();
        if (transform.Find("SharpeningEdge") != null)
        {
            // Restores the child to m_StartedLayer, matching what SetPressedLayer changed.
            LayerManager.SetLayer(transform.Find("SharpeningEdge").gameObject, m_StartedLayer);
        }
    }
}
