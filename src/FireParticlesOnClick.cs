/*
 * On press, spawns a particle effect lasting 2 seconds and plays a sound, placed either at the
 * object's position or at the pointer position.
 */
using UnityEngine;

/// <summary>
/// turns on specified particle emitter when clicked
/// </summary>
public class FireParticlesOnClick : InteractableObject
{
    public ParticleType m_Particles;
    public SoundType m_Sound;
    public bool m_UseTransformPosition = false;
    
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        Vector3 effectPosition = new Vector3(0f, 0f, 0f);
        if (m_UseTransformPosition)
        {
            effectPosition = transform.position;
            // The effect sits one unit lower in z than the object.
            effectPosition.z -= 1;
        }
        else
        {
            effectPosition = mousePosition;  
            // Pointer positions get a fixed depth of -10 instead of keeping their own z.
            effectPosition.z = -10;
        }
        
        ParticleManager.CreateEffect(m_Particles, effectPosition, 2f);

        SoundManager.PlayAudio(m_Sound.m_SoundEnum);
    }
}
