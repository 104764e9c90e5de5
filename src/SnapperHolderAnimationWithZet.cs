/*
 * Animation holder that, on snap, sets the character's z scale to 1 and locks it through
 * CharacterStanding.LockZet. On release, it unlocks the character and sets the z scale to 0.05.
 */
using UnityEngine;

public class SnapperHolderAnimationWithZet : SnapperHolderAnimation
{
    /// <summary>
    /// The last snapped object; it is cleared on release.
    /// </summary>
    protected Snapper m_Zeted;

    protected override void Release (Snapper snapper)
    {
        // The base release runs first, then the z changes are undone.
        base.Release (snapper);

        if (m_Zeted != null)
        {
            m_Zeted.GetComponent<CharacterStanding>().LockZet(false);
            Vector3 scale = m_Zeted.transform.localScale;
            scale.z = 0.05f;
            m_Zeted.transform.localScale = scale;
            m_Zeted = null;
        }
    }

    protected override void Snap (Snapper snapper, bool animate = true, bool useEffects = true)
    {
        m_Zeted = snapper;
        Vector3 scale = snapper.transform.localScale;
        scale.z = 1;
        snapper.transform.localScale = scale;
        snapper.GetComponent<CharacterStanding>().LockZet(true);
        base.Snap (snapper, animate, useEffects);
    }
}
