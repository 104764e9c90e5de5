/*
 * A liquid container that tips to 30 degrees to pour and emits particles tinted with its liquid
 * colour while pouring. It also switches an optional eyelid object when a pour starts and ends,
 * but only while its Snapper has no parent holder.
 */
using UnityEngine;

public class KettleLC : LiquidContainer
{
    public ParticleSystem Particles;
    public GameObject m_Eyelid;
    /// <summary>
    /// The eyelid's active state during a pour; it takes the opposite value when the pour ends.
    /// </summary>
    public bool m_ShowOnAction;

    public override void StartPour(LiquidActionType actionType)
    {
        base.StartPour(actionType);
        if (m_Eyelid != null && GetComponent<Snapper>().m_Parent == null)
        {
            m_Eyelid.SetActive(m_ShowOnAction);
        }
        EnableParticles(true);
    }

    protected void EnableParticles(bool value)
    {
        Particles.EnableEmission(value);

        if (value)
        {
            // The colour is set only when emission turns on, so each pour's particles match the
            // liquid colour at that moment.
            Particles.SetStartColor(m_LiquidColor);
        }
    }

    public override void EndPour(bool actionUp = false)
    {
        // The base always receives false, whatever value of actionUp was passed in.
        base.EndPour(false);
        if (m_Eyelid != null && GetComponent<Snapper>().m_Parent == null)
        {
            m_Eyelid.SetActive(!m_ShowOnAction);
        }
        EnableParticles(false);
    }

    protected override void RotateToTarget()
    {
        // The tween targets an absolute Z angle of 30 over 0.2 seconds and is kept in m_Tween.
        Vector3 rot = new Vector3(0, 0, 30);
        m_Tween = TweenRotation.Begin(gameObject, 0.2f, rot);
    }
}
