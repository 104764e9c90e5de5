/*
 * Snap holder for a bucket. When a character snaps onto it and the bucket's parent has a
 * WellSnapperHolder, it takes off whatever the character holds in both hands or on its left leg
 * and disables the character's hand triggers. Releasing the character there enables the hand
 * triggers again. Both callbacks run the base behaviour before checking for the well.
 */
using UnityEngine;

public class BucketCharSnapper : SnapperHolderAnimation
{
	public override void OnSnapped (Snapper snapper)
	{
		base.OnSnapped (snapper);
        // ClearSittingCharacter reads index 0 of m_SnappedObjects, so it relies on the base call
        // above having put the arrival into that list.
        if (IsOnWell())
		{
			ClearSittingCharacter ();
			EnableItemPicking (false);
		}
    }

	public override void OnReleased (Snapper snapper)
	{
        base.OnReleased (snapper);
		if (IsOnWell())
		{
            // The released snapper is passed in, so EnableItemPicking reads its own
            // CharacterStanding instead of m_SnappedCharacter.
            EnableItemPicking(true, snapper);
        }
    }

	public void ClearSittingCharacter()
	{
		// Only the first snapped object is treated as the seated character; an empty list throws
		// here, before the null check runs.
		GameObject m_Character = m_SnappedObjects [0].gameObject;
		
		if (m_Character != null)
		{
			Character m_CharacterScript = m_Character.GetComponent<Character> ();
			
			if (m_CharacterScript != null)
            {
                // The hands are searched by MountType.BothHands and the leg by MountType.LeftLeg.
                // Each mount found is unmounted first and then tweened down to Vector3.zero.
                Mount RightMount = m_CharacterScript.m_RightTrigger.GetMountByType(MountType.BothHands);
                if (RightMount != null)
                {
                    m_CharacterScript.m_RightTrigger.UnMount(RightMount);
                    m_CharacterScript.m_RightTrigger.TweenMountDown(RightMount, Vector3.zero);
                }

                Mount LeftMount = m_CharacterScript.m_LeftTrigger.GetMountByType(MountType.BothHands);
                if (LeftMount != null)
                {
                    m_CharacterScript.m_LeftTrigger.UnMount(LeftMount);
                    m_CharacterScript.m_LeftTrigger.TweenMountDown(LeftMount, Vector3.zero);
                }

                Mount LeftLegMount = m_CharacterScript.m_LeftLegTrigger.GetMountByType(MountType.LeftLeg);
                if (LeftLegMount != null)
                {
                    m_CharacterScript.m_LeftLegTrigger.UnMount(LeftLegMount);
                    m_CharacterScript.m_LeftLegTrigger.TweenMountDown(LeftLegMount, Vector3.zero);
                }
            }
        }
	}

	public void EnableItemPicking(bool state, Snapper snapper = null)
	{
		// With no snapper given, this falls back to m_SnappedCharacter, which is the OnSnapped
		// path.
		CharacterStanding m_SittingCharacter = (snapper == null) ? m_SnappedCharacter : snapper.GetComponent<CharacterStanding>(); 
		// Picking is switched on both levels: the BoxCollider2D on each trigger here, and the
		// trigger components themselves at the end.
		m_SittingCharacter.m_LeftTrigger.GetComponent<BoxCollider2D> ().enabled = state;
		m_SittingCharacter.m_RightTrigger.GetComponent<BoxCollider2D> ().enabled = state;

		// These casts require both triggers to be CharacterTriggerHand; any other type throws
		// InvalidCastException.
		CharacterTriggerHand m_LeftHandTrigger = (CharacterTriggerHand)m_SittingCharacter.m_LeftTrigger;
		CharacterTriggerHand m_RightHandTrigger = (CharacterTriggerHand)m_SittingCharacter.m_RightTrigger;

		// Layer weights are set to zero only when picking is disabled; enabling leaves them as
		// they were.
		if(!state)
		{
            m_LeftHandTrigger.SetLayerWeight(0);
            m_RightHandTrigger.SetLayerWeight(0);
		}

        m_SittingCharacter.m_LeftTrigger.enabled = state;
        m_SittingCharacter.m_RightTrigger.enabled = state;
    }

	public bool IsOnWell()
	{
		// This reads transform.parent directly, so a bucket with no parent throws instead of
		// returning false.
		return transform.parent.GetComponent<WellSnapperHolder> () != null;
    }

    public bool IsCharSnapped()
    {
        return m_SnappedCharacter != null;
    }
}
