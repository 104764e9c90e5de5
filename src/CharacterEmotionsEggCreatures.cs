/*
 * Expression player for egg creatures. The Animator on the character itself plays facial
 * expressions; it is found on first access and cached.
 */
using UnityEngine;

public class CharacterEmotionsEggCreatures : CharacterEmotionsBase
{
    public CharacterEmotionsEggCreatures (CharacterBase c) : base (c)
    {

    }

    protected override Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.GetComponent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }
}
