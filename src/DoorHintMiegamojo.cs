/*
 * Same press-to-hint behaviour, reading the closed-door flag from a SpynaMiegamojo; nothing plays
 * while that door is open.
 */
using UnityEngine;

public class DoorHintMiegamojo : InteractableObject
{
	public Animation m_Anim;
	public SpynaMiegamojo m_Spyna;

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
