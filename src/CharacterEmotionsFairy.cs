/*
 * Expression player for fairies. The Animator on the Body/Mouth child plays facial expressions; it
 * is looked up by path on first access and cached.
 */
using UnityEngine;

public class CharacterEmotionsFairy : CharacterEmotionsBase
{ 

    public CharacterEmotionsFairy (CharacterBase c) : base (c)
    {
        m_Character = c;
    }

    protected override Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.transform.Find("Body/Mouth").GetComponent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }
}
