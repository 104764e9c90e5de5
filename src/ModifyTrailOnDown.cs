/*
 * Shortens a particle trail's lifetime while the object is held and restores it 0.3 s after the
 * object settles, which means being mounted, snapped to a parent or hitting the ground.
 */
using UnityEngine;

public class ModifyTrailOnDown : InteractableObject
{
    public ParticleSystem m_Particles;
    private ParticleSystem.TrailModule m_Trail;
    public float m_NormalValue = 0.5f;
    public float m_DownValue = 0.1f;
	
    public override void Start()
    {
        base.Start();
        if (m_Particles == null)
        {
            m_Particles = GetComponent<ParticleSystem>();
        }

        if (m_Particles != null)
        {
            // TrailModule is a struct view onto the particle system, so writing lifetime through
            // this stored copy still changes the live system.
            m_Trail = m_Particles.trails;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (m_Particles != null)
        {
            m_Trail.lifetime = m_DownValue;
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (m_Particles != null)
        {
            if (GetComponent<Mount>() != null && GetComponent<Mount>().m_IsMounted)
            {
                Invoke("ResetTrailLife", 0.3f);
            }

            if (GetComponent<Snapper>() != null && GetComponent<Snapper>().m_Parent != null)
            {
                Invoke("ResetTrailLife", 0.3f);
            }
            
            // The ground-hit callback is assigned on every release, replacing any earlier one, so
            // a later landing also restores the trail.
            m_GravityObject.m_HitGroundDelegate = () =>
            {
                Invoke("ResetTrailLife", 0.3f);
            };
        }
    }
    
    private void ResetTrailLife()
    {
        m_Trail.lifetime = m_NormalValue;
    }
}
