/*
 * Character base whose emotions animate its direct child named Mouth.
 */
using UnityEngine;

public class CharacterBaseMouthInChild : CharacterBase
{

    public override void Start()
    {
        m_Emotions = new CharacterEmotionsMouthInChild(this);
        base.Start();

    }
}
