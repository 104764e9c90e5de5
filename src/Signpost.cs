/*
 * Clicking the signpost makes the ship mover sail out. Animator slot 1 holds the ship's animator,
 * so enabling restarts its layer-1 swing.
 */
using UnityEngine;

public class Signpost : InteractableObject
{
	public ShipMoving m_ShipMover;
	public Ship m_Ship;

	void OnEnable()
	{
		m_Animator.Play("SwingLeftRight", 1, 0);
	}

	public override void ActionClick(Vector3 mousePosition)
	{
		m_ShipMover.SailOut(true);
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, m_Ship.GetComponent<Animator>());
	}

	Animator m_Animator{get{return Get<Animator>(1);}}
}
