/*
 * Animation holder that parents snapped objects under m_SnapParent instead of under itself.
 */
using UnityEngine;

public class CustomParentAnimationSnapper : SnapperHolderAnimation
{
    public Transform m_SnapParent;

    protected override void SetParent (Transform snapper)
    {
        snapper.transform.SetParent(m_SnapParent);
    }
}
