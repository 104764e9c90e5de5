/*
 * A seat on a horse. Snapping a rider starts the horse's jog, plays a smile and turns any spear
 * held in both hands into a riding pose. Releasing undoes the spear pose on both hands, makes the
 * rider's x scale positive and stops the jog.
 */
using UnityEngine;

public class HorseSHA : SnapperHolderAnimation
{
	private Horse m_Horse {get{return Get<Horse>(1);}}

	public override void OnReleased(Snapper snapper)
	{
		//force release
		RotateBackSpear(m_SnappedCharacter.m_RightTrigger, true);
		RotateBackSpear(m_SnappedCharacter.m_LeftTrigger, false);

		base.OnReleased(snapper);
		var lS = snapper.transform.localScale;
		// A negative x scale becomes positive, so the rider leaves with its default facing.
		snapper.transform.localScale = new Vector3(Mathf.Abs(lS.x), lS.y, lS.z);
		m_Horse.SetAnimatorState("Jog", false);
	}

	public override void OnSnapped(Snapper snapper)
	{
		base.OnSnapped(snapper);
		m_Horse.SetAnimatorState("Jog", true);
		m_Horse.m_Emotions.PlayFacialExpressionDelayed(ExpressionType.Smile, Color.clear, false);

		RotateSpear(m_SnappedCharacter.m_RightTrigger, true);
		RotateSpear(m_SnappedCharacter.m_LeftTrigger, false);
	}

	public override void InitComponents()
	{
		base.InitComponents();

		// The Horse is found among the parents, so this holder must sit under one.
		m_Components.Add(1, GetComponentInParent<Horse>());
	}

	public void RotateSpear(CharacterTrigger ct, bool right, Mount m = null)
	{
		// With no mount given, the trigger's both-hands mount is used; only a mount tagged "Spear"
		// is changed.
		if(m == null)
			m = ct.GetMountByType(MountType.BothHands);
		if (m!=null && m.CompareTag("Spear"))
		{
			ct.m_Parent.m_Animator.SetBool(right ? "HoldRight_WithSpear" : "HoldLeft_WithSpear", true);
			// The right hand turns to -267 degrees and the left to -125 around z.
			m.transform.localEulerAngles = new Vector3(0f, 0f, right ? -267 : -125);
		}
	}

	public void RotateBackSpear(CharacterTrigger ct, bool right)
	{
		// The hold flag is cleared even without a spear; the mount visual is reapplied only for a
		// spear.
		ct.m_Parent.m_Animator.SetBool(right ? "HoldRight_WithSpear" : "HoldLeft_WithSpear", false);

		var m = ct.GetMountByType(MountType.BothHands);
		if (m!=null && m.CompareTag("Spear"))
		{
			m.ApplyMountVisual(ct);
		}
	}

}
