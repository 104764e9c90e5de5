/*
 * Expression player whose Animator sits on a direct child of the character named Mouth. It is
 * found on first access and cached for every later expression.
 */
using UnityEngine;

public class CharacterEmotionsMouthInChild : CharacterEmotionsBase
{
 
    public CharacterEmotionsMouthInChild (CharacterBase c) : base(c)
    {
        m_Character = c;
    }

    protected override Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.transform.Find("Mouth").GetComponent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }
}
