/*
 * A foam piece on a character that can be turned on and off. Activation tweens its colour, grows
 * it from zero to 0.8 scale and starts a timer. If the piece is still active after 10 to 14
 * seconds, the timer fades its colour and marks it inactive.
 */
using UnityEngine;
using System.Collections;

public class Putos : MonoBehaviour 
{
	/// <summary>
	/// Read by the sponge to tell whether a character still has foam.
	/// </summary>
	public bool m_Active;

	protected Coroutine m_Timer;

	TweenSpriteColor m_ColorTween { get { return GetComponent<TweenSpriteColor>(); } }

	public void Activate()
	{
		if (m_Active)
			return;

		AnalyticsManager.Instance.SingleTimeObject("Soup_used");

		m_Active = true;
		CreateFoam(m_Active);
	}

	public bool Deactivate()
	{
		// Returns whether this call turned the piece off; a piece already off returns false.
		if (!m_Active)
			return false;

		AnalyticsManager.Instance.SingleTimeObject("Sponge_used");

		m_Active = false;
		CreateFoam(m_Active);
		return true;
	}

	protected virtual void CreateFoam(bool FoamEnabled)
	{
		m_ColorTween.Play(FoamEnabled);
		if (FoamEnabled)
		{
			TweenScale.Begin(gameObject, 1.0f, new Vector3(0f, 0f, 0f), new Vector3(0.8f,0.8f,0.8f), 0f, UITweener.Method.EaseInOut);
			m_Timer = StartCoroutine(CheckForDisable());
		}
		else
		{
			StopCoroutine(m_Timer);
		}
	}

	protected virtual IEnumerator CheckForDisable()
	{
		yield return new WaitForSeconds(Random.Range(10f, 14f));
		if (m_Active)
		{
			m_ColorTween.Play(false);
			// Only the colour fades back; the scale stays as it is.
			m_Active = false;//turn off actions
		}
	}
}
