/*
 * Keeps the leg weight's "Pressed" animation flag in step with whether the wearing character is
 * held, and clears the flag when the visual is reset.
 */
using UnityEngine;

public class LegWeight : Mount 
{
	public override void ApplyMountVisual (CharacterTrigger ct)
	{
		base.ApplyMountVisual (ct);
	}

	public override void ResetVisual (CharacterTrigger ct)
	{
		base.ResetVisual (ct);
		OnReleased();
	}

	void Update()
	{
		// Polled every frame, but only while the weight is mounted.
		if (m_IsMounted)
			m_Animator.SetBool("Pressed", m_Trigger.m_Parent.m_Pressed);
	}

	public void OnReleased()
	{
		m_Animator.SetBool("Pressed", false);
	}

	public override void InitComponents()
	{
		base.InitComponents();

		m_Components.Add(1, transform.Find("Animation").GetComponent<Animator>());
	}

	Animator m_Animator { get { return Get<Animator>(1); } }
}
