/*
 * Plays a drag sound only while the held comb overlaps a character or egg creature. Touching the
 * object named "HatchingHen" also triggers its cluck emotion and records it as the target, so
 * leaving the target silences the sound too.
 */
using UnityEngine;

public class Comb : LoopSoundWhileDragging
{
    Collider2D m_Target;

    public override void Start()
    {
        base.Start();
        EnableDragSound(false);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // Entries while the comb is not held are ignored, but exits below are still handled.
        if (!m_Pressed)
        {
            return;
        }

        if (c.CompareTag("Character") || c.CompareTag("EggCreature"))
        {
            EnableDragSound(true);
        }

        if (c.name == "HatchingHen")
        {
            EnableDragSound(true);
            m_Target = c;
            c.GetComponent<HatchingHen>().PlayCluckEmotion();
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag("Character") || c.CompareTag("EggCreature"))
        {
            EnableDragSound(false);
            // The volume is zeroed directly as well; m_Audio may not exist yet if no sound was
            // ever created.
            if (m_Audio != null)
            {
                m_Audio.volume = 0;
            }
            
        }
        if (c == m_Target)
        {
            EnableDragSound(false);
            m_Target = null;
            if (m_Audio != null)
            {
                m_Audio.volume = 0;
            }  
        }
    }

}
