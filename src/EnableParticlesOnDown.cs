/*
 * Emits particles only while the object is held, starting on press and stopping on release, and
 * uses the object's own ParticleSystem when none is assigned.
 */
using UnityEngine;

public class EnableParticlesOnDown : InteractableObject
{
    public ParticleSystem m_Particles;

    public override void Start()
    {
        base.Start();
        if (m_Particles == null)
        {
            m_Particles = GetComponent<ParticleSystem>();
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Particles.EnableEmission(true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_Particles.EnableEmission(false);
    }
}
