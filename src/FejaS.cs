/*
 * A snapper whose flying animation follows one bool, kept in a field so OnEnable can apply it
 * again when the object is re-enabled.
 */
using UnityEngine;

public class FejaS : Snapper
{
    bool m_IsFlying;

    private void OnEnable()
    {
        SetFlying(m_IsFlying);
    }

    public void SetFlying(bool value)
    {
        m_IsFlying = value;
        m_Animator.SetBool("IsFlying", value);
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(1, GetComponent<Animator>());
    }

    Animator m_Animator
    {
        get { return Get<Animator>(1); }
    }
}
