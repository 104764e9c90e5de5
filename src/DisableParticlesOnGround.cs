/*
 * Turns a particle system's emission on when pressed and off on release, unless an attached Mount
 * reports that it is mounted.
 */
using UnityEngine;

public class DisableParticlesOnGround : InteractableObject
{
    public ParticleSystem m_Particles;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Particles.EnableEmission(true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (GetComponent<Mount>() != null && GetComponent<Mount>().m_IsMounted)
        {
            return;
        }

        m_Particles.EnableEmission(false);
    }
}
