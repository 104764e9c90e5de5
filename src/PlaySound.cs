/*
 * Plays the sound named by the argument at m_Position through SoundManager.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
	public Transform m_Position;
	public SoundType m_Type;

	public void PlaySoundEffect(string soundType)
	{
		SoundManager.CreateAudio(soundType, 0.0f, false, m_Position, true);
	}
}
