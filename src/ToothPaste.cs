/*
 * While pressed, reloads a touching ToothBrush and plays a sound only if the brush was empty. No
 * reload happens while that sound object still exists.
 */
using UnityEngine; 
 
 
public class ToothPaste : InteractableObject 
{
	private GameObject m_Audio;

	void OnTriggerEnter2D(Collider2D c)
	{
		if (!m_Pressed) return;

		if (m_Audio != null) return;

		ToothBrush tb = c.GetComponent<ToothBrush>();

		if(tb != null)
		{
			if(tb.EnableToothPaste(true))
			m_Audio = SoundManager.CreateAudio(CastleSounds.Floor3.Shampoo, 0, false, transform, true);
		}
	}
}
