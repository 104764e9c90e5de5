/*
 * While the object is dragged, scales the held sound's volume with drag speed. Each ActionStay
 * measures the planar speed since the last call and eases the volume toward speed / 10, capped at
 * 1. Calling EnableDragSound(false) mutes the sound without stopping it.
 */
using UnityEngine;

public class LoopSoundWhileDragging : EnableAudioOnDown
{
    private bool m_PlayDragSound = true;

    protected Vector3 m_LastPosition;
    private float m_SoundVolume;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Turns off the distance fade on the created source so it cannot overwrite the speed-based
        // volume.
        m_Audio.GetComponent<AudioController>().enabled = false;
        // The speed of a new drag is measured from where it starts.
        m_LastPosition = transform.position;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        if (m_Audio != null)
        {
            if (!m_PlayDragSound)
            {
                m_Audio.volume = 0;
            }
            else
            {
                Vector3 velocity = (transform.position - m_LastPosition) / Time.deltaTime;
                velocity.z = 0;
                // Volume moves halfway to the target on each call. Starting from 0 at 4 units/s,
                // the target is 0.4, so the volume becomes 0.2 and then 0.3. m_SoundVolume carries
                // over between drags.
                m_SoundVolume = m_SoundVolume + ((Mathf.Min(velocity.magnitude / 10, 1) - m_SoundVolume) * 0.5f);
                m_Audio.volume = m_SoundVolume;
                m_LastPosition = transform.position;
            }
        }
    }

    public void EnableDragSound(bool on)
    {
        m_PlayDragSound = on;
    }
}
