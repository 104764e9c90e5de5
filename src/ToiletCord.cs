/*
 * Pull cord that flushes by playing every particle system under its parent plus the flush sound. A
 * click starts a 1.4-second tween along m_AnimationCurve and flushes, at most once per 1.4 seconds
 * of press time. Dragging the cord below local y 1.3 flushes once per hold. Release clears that
 * flag and may tween the cord back up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ToiletCord : MovingObject
{
	#region Variables
	private float m_TimeFlushed;
	public AnimationCurve m_AnimationCurve;
	private bool m_Flushed;
	#endregion

	#region Components
	List<ParticleSystem> m_Flush { get { return Get<List<ParticleSystem>>(1); } }
	#endregion

	public override void ActionClick(Vector3 mousePosition)
	{
		base.ActionClick(mousePosition);

		// This is the cooldown: with the last flush at press time 2.0, a press at 3.0 is ignored
		// and a press at 3.5 flushes.
		if(m_PressedTime - m_TimeFlushed > 1.4f)
		{
			m_TimeFlushed = m_PressedTime;

			TweenLocalPosition.Begin(this.gameObject, 1.4f, new Vector3(-0.9f, 1.74f, 0), new Vector3(-0.9f, 1.2f, 0), m_AnimationCurve);

			PlayFlushEffects();
		}
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);

		// m_Flushed stops a held drag from replaying the effects every frame while the cord stays
		// below 1.3.
		if (transform.localPosition.y < 1.3f &&  !m_Flushed)
		{
			PlayFlushEffects();
			m_Flushed = true;
		}
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

		m_Flushed = false;

		// When clicking is not allowed, the cord eases back to local y 1.74 over 0.7 seconds.
		if (!CanClick()) TweenLocalPosition.Begin(this.gameObject, 0.7f, new Vector3(-0.9f, 1.74f, 0), UITweener.Method.EaseInOut);
	}

	void PlayFlushEffects()
	{
		foreach (ParticleSystem p in m_Flush) { p.Play(); }

		SoundManager.PlayAudio(CastleSounds.Floor3.ToiletFlush);
	}

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();

		// Collects particle systems across the parent's whole hierarchy, including systems on
		// sibling objects.
		m_Components.Add(1, transform.parent.GetComponentsInChildren<ParticleSystem>().ToList());
	}
	#endregion
}
