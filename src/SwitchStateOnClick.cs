/*
 * Flips a boolean state on each press and mirrors it into an animator bool named by
 * m_AnimatorParameter. The new value picks which of two sounds plays, and m_BlockSwitch freezes
 * the state.
 */
using UnityEngine;

public class SwitchStateOnClick : InteractableObject
{
	#region Public variables
	public string m_AnimatorParameter;
	public bool m_State = true;
	public SoundType m_ToggleSound1;
	public SoundType m_ToggleSound2;
	public bool m_BlockSwitch = false;
	#endregion

	#region Components
	protected Animator m_Animator { get { return Get<Animator>(1); } }
	#endregion

	public override void ActionDown(Vector3 mousePosition)
	{
        base.ActionDown(mousePosition);

		SwitchState(!m_State);
	}

	public virtual void SwitchState(bool value)
	{
		if (m_BlockSwitch) return;

		// When the requested value differs from the animator's bool, the parameter is first set to
		// the current m_State.
		if (value != m_Animator.GetBool(m_AnimatorParameter))
		{
			m_Animator.SetBool(m_AnimatorParameter, m_State);
		}

		// Requesting the current state does nothing more and plays no sound.
		if (m_State == value) return;

		m_State = value;

		SoundManager.CreateAudio(m_State ? m_ToggleSound1.m_SoundEnum : m_ToggleSound2.m_SoundEnum, 0, false, transform, true);

		m_Animator.SetBool(m_AnimatorParameter, m_State);
	}

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();

		m_Components.Add(1, GetComponent<Animator>());
	}
	#endregion
}
