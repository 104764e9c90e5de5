/*
 * Drives the wick countdown. Once the state's normalized time passes 1, each update shrinks the
 * wick material's _Size. On the first such update it also shows the particles, plays the burn
 * sound and chains position tweens through the cannon's m_Positions. Leaving the state resets that
 * one-shot flag, plays the smoke and restores the wick size to 0.4.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonCountdownSeqStateBehavior : StateMachineBehaviour
{
	List<Transform> m_Positions;
	GameObject m_Particles;
	GameObject m_Smoke;
	GameObject m_Wick;
	bool m_StopProcessing = false;

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_Positions = animator.GetComponent<Cannon>().m_Positions;
		m_Particles = animator.GetComponent<Cannon>().m_Particles;
		m_Wick = animator.GetComponent<Cannon>().m_Wick;

		if (stateInfo.normalizedTime > 1)
		{
			m_Wick.GetComponent<Renderer>().material.SetFloat("_Size", Mathf.Max(0, GetRadius(stateInfo.normalizedTime)));
			if(m_StopProcessing == false) 
			{
				m_Particles.SetActive(true);
				m_StopProcessing = true;
				SoundManager.PlayAudio(CastleSounds.Floor3.CannonWickBurn);
				CascadeTweens(0);
			}
		}
	}

	private void CascadeTweens(int n)
	{
		if (n < 3)
		{
			TweenPosition.Begin(m_Particles, 0.5f, m_Positions[n].position, m_Particles.transform.position, delegate 
			{ 
				CascadeTweens (n+1);
				return;
			} , UITweener.Method.Linear);
		}
		else
		{
			TweenPosition.Begin(m_Particles, 0.5f, m_Positions[n].position, m_Particles.transform.position, delegate 
			{ 
				m_Particles.SetActive (false);
				m_Particles.transform.position = m_Positions [4].position;
			} , UITweener.Method.Linear);
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_StopProcessing = false;

		m_Smoke = animator.GetComponent<Cannon>().m_Smoke;
		m_Smoke.GetComponent<ParticleSystem>().Play();
		m_Wick.GetComponent<Renderer>().material.SetFloat("_Size", 0.4f);
	}

	/// <summary>
	/// The radius falls 0.08 per unit of normalized time from 0.4, e.g. t=2 gives 0.24 and t=5
	/// gives 0. The caller clamps negative values to 0.
	/// </summary>
	private float GetRadius(float t)
	{
		return 0.4f - 0.08f * t;
	}
}
