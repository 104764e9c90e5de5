/*
 * Clickable hint: each press plays m_Anim, but only while the referenced Spyna reports its door
 * closed.
 */
using UnityEngine;

public class DoorHint : InteractableObject
{
	public Animation m_Anim;
	public Spyna m_Spyna;

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		ShowHint ();

	}

	void ShowHint ()
	{

		if (m_Spyna.m_DoorClosed) {
			m_Anim.Play ();
		}

	}

}
