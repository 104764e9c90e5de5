using UnityEngine;

// Curtains opened and closed by a tap: m_State true is open. m_Collider belongs to what the curtains
// hide, so it can be touched only while they are open.
public class CurtainToggle : SwitchStateOnClick
{
	public Collider2D m_Collider;

	public override void Start()
	{
		base.Start();
		ManageCollider();
	}

	public override void SwitchState(bool value)
	{
		base.SwitchState(value);
		ManageCollider();
	}

	protected virtual void ManageCollider()
	{
		m_Collider.enabled = m_State;
	}
}
