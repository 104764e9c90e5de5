/*
 * Looks up the parent character on each access instead of using the cache.
 */
using UnityEngine;

public class DrinkerMouthAnimal : DrinkerMouth 
{
    protected override CharacterBase m_Char
    {
        get { return GetComponentInParent<CharacterBase>(); }
    }
}
