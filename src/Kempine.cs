/*
 * A sponge that cleans foam. Dragging it over a Putos piece deactivates it, and when that was the
 * character's last active piece the character shows pleasure with magic dust and sound. Touching a
 * foamed CharacterStanding clears its foam with dust on its Body1 child.
 */
using UnityEngine;

public class Kempine : LoopSoundWhileDragging
{
	Collider2D m_Target;

	/// <summary>
	/// Returns true only if every piece is inactive, and so also for an empty array.
	/// </summary>
	private bool IsCharClean (Putos[] foams)
	{
		var clean = true;
		for (int i=0; i<foams.Length; i++)
		{
			clean &= !foams[i].m_Active;
		}
		return clean;
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (!m_Pressed)
			return;

		if (c.GetComponent<Putos>() != null)
		{
			// Deactivate returns false for a piece that is already off, so the reward fires only
			// on the touch that clears an active piece.
			bool wasCleaned = c.GetComponent<Putos>().Deactivate();
			if (wasCleaned)
			{
				var character = c.transform.GetComponentInParent<CharacterBase>();
				// Checks all foam under the character, including the piece just cleared.
				if (IsCharClean(character.GetComponentsInChildren<Putos>()))
				{
					character.m_Emotions.PlayFacialExpressionFast(ExpressionType.Pleasure);
					ParticleManager.CreateEffect(ParticleType.MagicDust, new Vector3(0, 0, -1), character.transform, 2f);
					SoundManager.CreateAudio(CastleSounds.MagicDust);
				}
			}
		}

		var standing = c.GetComponent<CharacterStanding>();

		if (standing != null && standing.m_IsFoamed)
		{
			standing.SetFoamed(false);
			ParticleManager.CreateEffect(ParticleType.MagicDust, Vector3.back, c.transform.transform.Find("Body1"), 2f, 4f);
			SoundManager.PlayAudio(CastleSounds.MagicDust, 2f);
			AnalyticsManager.Instance.SingleTimeObject("Sponge_used");
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (c == m_Target)
		{
			EnableDragSound(false);
			m_Target = null;
			m_Audio.volume = 0f;
		}
	}
}
