/*
 * A crumbling wall that reveals a key after three taps. Each counted tap spawns rock shards at the
 * tap point, plays a random knock sound and advances the sprites from KeyPeek1 to KeyPeek2 to
 * KeyPeek3. The third tap shows KeyRevealed and calls RevealKey, which activates the key and its
 * holder and disables the wall's collider.
 */
using UnityEngine;

public class KeyCrumble : InteractableObject 
{
	public GameObject m_Key;
	public GameObject m_KeySH;

	private int m_Clicks;

	public AudioClip[] m_KnockSounds;

	public override void ActionDown(Vector3 mousePosition)
	{
		// Taps after the count passes 3 skip even the base press.
		if (m_Clicks > 3)
			return;

		base.ActionDown(mousePosition);

		m_Clicks++;
		Vector3 particlePosition = mousePosition;
		// The shards are drawn at z -8, in front of the wall.
		particlePosition.z = -8f;
		ParticleManager.CreateEffect(ParticleType.RockShards, particlePosition, 2f);
		// The integer Range upper bound is exclusive, so any index of a non-empty array can be
		// picked.
		SoundManager.PlayAudio(m_KnockSounds[Random.Range(0,m_KnockSounds.Length)]);
		if (m_Clicks == 1)
		{
			transform.Find("KeyPeek1").gameObject.SetActive(false);
			transform.Find("KeyPeek2").gameObject.SetActive(true);
		}

		if (m_Clicks == 2)
		{
			transform.Find("KeyPeek2").gameObject.SetActive(false);
			transform.Find("KeyPeek3").gameObject.SetActive(true);
		}

		if (m_Clicks == 3)
		{
			transform.Find("KeyPeek3").gameObject.SetActive(false);
			transform.Find("KeyRevealed").gameObject.SetActive(true);
			RevealKey();
		}
	}

	public void RevealKey()
	{
		Vector3 particlePosition = transform.position;
		particlePosition.z -= 0.1f;
		ParticleManager.CreateEffect(ParticleType.MagicDust, particlePosition, 2f);
		SoundManager.PlayAudio(CastleSounds.MagicDust, 0.1f);

		m_Key.SetActive(true);
		// The key's initial rotation is set to 90 degrees around z.
		m_Key.GetComponent<Snapper>().m_InitialRotation = new Vector3(0f, 0f, 90f);
		m_KeySH.SetActive(true);
		GetComponent<BoxCollider2D>().enabled = false;
		AnalyticsManager.Instance.SingleTimeObject("Hidden_wall_key");
	}
}
