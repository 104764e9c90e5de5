/*
 * Plays the looping drag sound only while the pressed brush overlaps a character, and silences it
 * when that same collider leaves.
 */
using UnityEngine;

public class HorseBrush : LoopSoundWhileDragging
{
	private Collider2D m_CurrentTarget;

	private GameObject m_LaughSound;

	public override void Start()
	{
		base.Start();

		EnableDragSound(false);
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (!m_Pressed)
			return;

		if (c.GetComponent<CharacterBase>() != null)
		{
			EnableDragSound(true);
			m_CurrentTarget = c;
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (!m_Pressed)
			return;

		// Only the collider recorded on enter stops the sound, and exits while not pressed are
		// ignored.
		if (c == m_CurrentTarget)
		{
			EnableDragSound(false);
			m_CurrentTarget = null;
			m_Audio.volume = 0f;
		}
	}
}
