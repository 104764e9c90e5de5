using UnityEngine;

public class MouseClicker : InteractableObject 
{
	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		// Needs a MouseMouthEater on the same object.
		m_MDM.DoClick();
	}

	private MouseMouthEater m_MDM { get { return GetComponent<MouseMouthEater>(); } }
}
