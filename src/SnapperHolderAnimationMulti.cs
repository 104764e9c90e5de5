/*
 * Cycles through the configured animation state names, moving on by one with each snap.
 */
using UnityEngine;

public class SnapperHolderAnimationMulti : SnapperHolderAnimation
{
    int m_CurrentAnim;

    protected override void Snap (Snapper snapper, bool animate = true, bool useEffects = true)
    {
        // Advances before base.Snap so that MoveToHolder plays the new name. With three names,
        // successive snaps use indexes 1, 2, then 0.
        m_CurrentAnim++;

        if (m_CurrentAnim >= m_Parameters.m_StateName.Length)
            m_CurrentAnim = 0;

        base.Snap (snapper, animate, useEffects);
    }

    public override string GetStateName ()
    {
        if (m_Parameters.m_StateName == null || m_Parameters.m_StateName.Length < 1)
            return string.Empty;

        return  m_Parameters.m_StateName[m_CurrentAnim];
    }
}
