/*
 * Anchor toggle that, on enable, syncs the animator flag to the stored state and jumps to the last
 * frame of the Lowered or Raised pose. Switching it on spawns particles that wait m_ParticleDelay
 * and end two seconds after that.
 */
using UnityEngine;

public class ShipAnchorClick : SwitchStateOnClick
{
	public ParticleType m_Particles;
	public SoundType m_Sound;
	public float m_ParticleDelay;

	void OnEnable()
	{
		if(m_Animator.GetBool(m_AnimatorParameter) != m_State)
			m_Animator.SetBool(m_AnimatorParameter, m_State);

		m_Animator.Play(m_State ? "Lowered" : "Raised", 0, 1.0f);
	}

	public override void SwitchState (bool value)
	{
		base.SwitchState (value);

		if(value)
		{
			Vector3 pos = new Vector3(0, -0.1f, -0.1f);
			ParticleManager.CreateEffect(m_Particles, pos, transform, m_ParticleDelay, m_ParticleDelay + 2.0f);
		}
	}
	
}
