/*
 * On each press, plays a random clip from m_Sounds on this object's AudioSource.
 */
using UnityEngine;

public class SoundOnClick : InteractableObject
{
	private AudioSource m_Audio;
	public AudioClip[] m_Sounds;

	public override void Start ()
	{
		base.Start ();
		m_Audio = GetComponent<AudioSource>();
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);
		// Integer Random.Range excludes the maximum, so i runs from 0 to Length - 1.
		int i = Random.Range(0, m_Sounds.Length);
		m_Audio.clip = m_Sounds[i];
		m_Audio.Play();
	}
}
