/*
 * Expression player for horses. The Animator on the Mouth under the model's neck and head plays
 * facial expressions; it is looked up on first access and cached.
 */
using UnityEngine;

public class CharacterEmotionsHorse : CharacterEmotionsBase
{
    public CharacterEmotionsHorse (CharacterBase c) : base (c)
    {

    }

    protected override Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.transform.Find("Model/Body/Neck/Head/Mouth").GetComponent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }
}
