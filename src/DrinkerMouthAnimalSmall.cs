/*
 * Replaces the cached character with the one on this object itself.
 */
using UnityEngine;

public class DrinkerMouthAnimalSmall : DrinkerMouth 
{
    public override void InitComponents()
    {
        base.InitComponents();
        // Overwrites key 2, which the base call has just added.
        m_Components[2] = GetComponent<CharacterBase>();
    }
}
