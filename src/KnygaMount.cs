/*
 * A book mount that can change a character's size. A press closes the book and forgets the current
 * character; a release while mounted opens it. When it is mounted on a Character whose size
 * differs from m_ScaleTarget, a coroutine plays a talk face for the length of the character's
 * audio clip, then a neutral face, waits 0.4 s, may spawn an effect, plays the mount sound and
 * grows or shrinks the character one step. A character already at the target size gets a Mad face.
 */
using UnityEngine;
using System.Collections;

public class KnygaMount : AnimatingMount
{
	public CharacterSize m_ScaleTarget;
	public ParticleSystem m_GlowClosedP;
	public ParticleSystem m_GlowOpenP;
	public ParticleSystem m_DustP;

	Character m_CurrentChar;

	/// <summary>
	/// Cleared after each spell and set again only when a size change happens, so a spell that
	/// changes nothing suppresses the effect of the next one.
	/// </summary>
	bool m_UseEffects = true;

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		ToggleVisual(false);
		// A null here also makes a running SayMagicWords stop at its next check.
		m_CurrentChar = null;
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		if (m_IsMounted)
			ToggleVisual(true);
	}

	private void ToggleVisual(bool open)
	{
		transform.Find("Knyga_Closed").gameObject.SetActive(!open);
		transform.Find("Knyga_Open").gameObject.SetActive(open);
		if (!open)
		{
			m_GlowClosedP.gameObject.SetActive(true);
			m_GlowOpenP.gameObject.SetActive(false);
			m_DustP.Play();
		}
		else
		{
			m_GlowClosedP.gameObject.SetActive(false);
			m_GlowOpenP.gameObject.SetActive(true);
			m_DustP.Stop();
		}
	}

	public override void ApplyMountVisual(CharacterTrigger ct)
	{
		base.ApplyMountVisual(ct);
		// Only Character parents get the size logic.
		if (!(ct.m_Parent is Character))
			return;

		AnalyticsManager.Instance.SingleTimeObject("Book_mount_" + transform.name);

		m_CurrentChar = ct.m_Parent as Character;
		if (m_ScaleTarget != m_CurrentChar.m_Size)
			StartCoroutine(SayMagicWords());
		else
			m_CurrentChar.m_Emotions.PlayFacialExpressionDelayed(ExpressionType.Mad);
	}

	IEnumerator SayMagicWords()
	{
		m_CurrentChar.m_Emotions.PlayFacialExpressionFast(ExpressionType.Talk);
		// Waits the length of the clip on the AudioSource found through m_AudioSource.
		yield return new WaitForSeconds(m_CurrentChar.m_AudioSource.GetComponent<AudioSource>().clip.length);

		if (m_CurrentChar == null)
			yield break;
		m_CurrentChar.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);

		yield return new WaitForSeconds(0.4f);

		if (m_CurrentChar == null)
			yield break;

		if (m_Parameters.m_EffectType != ParticleType.Null && m_UseEffects)
		{
			ParticleManager.CreateEffect(m_Parameters.m_EffectType, m_Trigger.m_Parent.transform.position - Vector3.forward, 4);
		}
		m_UseEffects = false;

		// Calls the base sound directly, because the overrides below silence the automatic mount
		// sound and effect.
		base.MountSound();

		if (m_ScaleTarget == CharacterSize.Big && m_CurrentChar.m_Size != CharacterSize.Big)
		{
			m_UseEffects = true;
			// +1 grows the character to Big; -1 below shrinks it back to Normal.
			m_CurrentChar.ChangeCharacterSize(1, transform);
		}
		if (m_ScaleTarget == CharacterSize.Normal && m_CurrentChar.m_Size != CharacterSize.Normal)
		{
			m_UseEffects = true;
			m_CurrentChar.ChangeCharacterSize(-1, transform);
		}
	}

	public override void MountSound()
	{}									//empty on purpose

	public override void MountEffect()
	{}									//empty on purpose
}
