using UnityEngine;

public class DrinkerMouthGhost : DrinkerMouth 
{
    /// <summary>
    /// Looked up on every access instead of being cached.
    /// </summary>
    protected override CharacterBase m_Char
    {
        get { return GetComponentInParent<CharacterBase>(); }
    }
}
