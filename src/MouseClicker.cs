/*
 * A tap on this object calls DoClick on the MouseMouthEater attached to the same GameObject.
 */
using UnityEngine;

public class MouseClicker : InteractableObject 
{
	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		m_MouseMouth.DoClick();
	}

	private MouseMouthEater m_MouseMouth { get { return GetComponent<MouseMouthEater>(); } }
}
