/*
 * Emotions for hens. It finds the Animator on the character or one of its parents and caches it
 * after the first lookup; a null or destroyed cache triggers a new lookup.
 */
using UnityEngine;

public class CharacterEmotionsHen : CharacterEmotionsBase
{
    public CharacterEmotionsHen(CharacterBase c) : base(c)
    {
        
    }

    protected override Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.GetComponentInParent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }
}
