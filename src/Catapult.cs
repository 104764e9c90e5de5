/*
 * Lets the player fire the catapult by pressing it, using the animator two levels up in the
 * hierarchy.
 */
using UnityEngine;

public class Catapult : InteractableObject
{
	public override void ActionDown(Vector3 mousePosition)
	{
		AnimatorStateInfo asi = m_Animator.GetCurrentAnimatorStateInfo(0);
		// Firing is refused until the Idle state has fully played. It is also refused when a
		// projectile is loaded while auto-fire is on, since the holder then fires it after its
		// delay.
		if (!(asi.IsName("Idle") && asi.normalizedTime >= 1) || ((m_CataSH.m_SnappedObjects[0] != null) && m_CataSH.m_AutoFire))
			return;
			
		m_Animator.SetTrigger("Fire");
		m_CataSH.PlaySounds();
		base.ActionDown(mousePosition);
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add((int)ComponentType.Animator, transform.parent.parent.GetComponent<Animator>());
		m_Components.Add((int)ComponentType.CatapultSnapperHolder, GetComponent<CatapultSnapperHolder>());
	}

	private enum ComponentType { Animator = 1, CatapultSnapperHolder = 2 }
	Animator m_Animator { get {return Get<Animator>((int)ComponentType.Animator);} }
	CatapultSnapperHolder m_CataSH { get { return Get<CatapultSnapperHolder>((int)ComponentType.CatapultSnapperHolder); } }
}
