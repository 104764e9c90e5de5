/*
 * Sail toggle that, on enable, syncs the animator flag and snaps to the last Folded or Unfolded
 * frame.
 */
using UnityEngine;

public class ShipSailClick : SwitchStateOnClick 
{
	void OnEnable()
	{
		if(m_Animator.GetBool(m_AnimatorParameter) != m_State)
			m_Animator.SetBool(m_AnimatorParameter, m_State);

		GetComponent<Animator>().Play(m_State ? "Folded" : "Unfolded", 0, 1.0f);
	}
}
