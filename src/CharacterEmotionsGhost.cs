/*
 * Expression player for ghosts. The Animator on the Mouth joint under the Ghost@Idle model plays
 * facial expressions; it is looked up on first access and cached.
 */
using UnityEngine;

public class CharacterEmotionsGhost : CharacterEmotionsBase
{
    public CharacterEmotionsGhost (CharacterBase c) : base (c)
    {
        m_Character = c;
    }

    protected override Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.transform.Find("Ghost@Idle/joint1/Mouth").GetComponent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }
}
