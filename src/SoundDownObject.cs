/*
 * Plays m_Sound through SoundManager on each press, before the base press handling.
 */
using UnityEngine;

public class SoundDownObject : InteractableObject 
{
	public SoundType m_Sound;

	public override void ActionDown (Vector3 mousePosition)
	{
        SoundManager.PlayAudio(m_Sound.m_SoundEnum);
		base.ActionDown (mousePosition);
	}
}
