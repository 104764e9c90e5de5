/*
 * Plays a sound for as long as the object is held down. Pressing creates an audio source for
 * m_Sound under this transform, and releasing destroys that source's game object.
 */
using UnityEngine;

public class EnableAudioOnDown : InteractableObject
{
    public SoundType m_Sound;
    protected AudioSource m_Audio;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // This check keeps a repeated press from creating a second source while one already
        // exists.
        if (m_Audio == null)
        {
            m_Audio = SoundManager.CreateAudioSource(m_Sound.m_SoundEnum, true, this.transform);
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        if (m_Audio != null)
        {
            Destroy(m_Audio.gameObject);
        }
        base.ActionUp(mousePosition);
    }
}
