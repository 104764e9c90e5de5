/*
 * Adds animator control to a mount: applying the visual turns the parent's named animator state on
 * and resetting turns it off. A locking state also blocks any further AnimatingMount on that
 * parent until it is reset.
 */
using UnityEngine;

public class AnimatingMount : Mount
{
    public DataAnimatingMount m_Parameters
    {
        get
        {
            return (DataAnimatingMount)m_ParameterObject;
        }
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        SetAnimationState(ct, true);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        SetAnimationState(ct, false);
    }

    public override bool CanMount(CharacterTrigger ct)
    {
        if (ct.m_Parent.m_LockedAnimation)
            return false;

        return base.CanMount(ct);
    }


    public virtual void SetAnimationState(CharacterTrigger ct,bool value)
    {
        // An empty state name makes the call a no-op, lock included.
        if (m_Parameters.m_AnimationStateName == string.Empty)
            return;

        ct.m_Parent.SetAnimatorState(m_Parameters.m_AnimationStateName, value);

        if (m_Parameters.m_LockingAnimation)
            ct.m_Parent.m_LockedAnimation = value;
    }
}
