/*
 * A mountable prop that, when mounted by a Character, records a one-time analytics event and moves
 * m_Snake out, then moves it back in on reset. When the mounter is not a Character, the prop is
 * instead placed at a fixed local pose. MountSound keeps a handle to a looping sound, and
 * ResetVisual destroys it.
 */
using UnityEngine;

public class SnakeFifeAM : AnimatingMount
{
    public SnakeGO m_Snake;
    private GameObject m_Audio;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        if(!(ct.m_Parent is Character))
        {
            // A fixed pose used when the mounter is not a Character.
            transform.localEulerAngles = new Vector3(0, 0, -141);
            transform.localPosition = new Vector3(0.375f, 0.017f, 0);
        }
        else
        {
            AnalyticsManager.Instance.SingleTimeObject("Snake_flute_use");

            if (m_Snake != null)
            {
                m_Snake.MoveOut();
            }
        }
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        if(m_Audio != null)
        {
            Destroy(m_Audio);
            m_Audio = null;
        }

        if (m_Snake != null)
        {
            m_Snake.MoveIn();
        }
    }

    public override void MountSound()
    {
        // The looping audio is parented to this transform, and the reference is kept so
        // ResetVisual can destroy it.
        m_Audio = SoundManager.CreateAudio(m_Parameters.m_SoundType.m_SoundEnum, 0f, true, transform, true);
    }
}
