/*
 * On enable, loops forever: waits 3 to 6 seconds, emits one droplet particle, waits 1.8 seconds,
 * then plays a random clip from m_Sounds on the attached AudioSource.
 */
using UnityEngine;
using System.Collections;

public class WaterDropplets : MonoBehaviour
{
	public ParticleSystem m_PartSyst;
	public AudioClip[] m_Sounds; 
	AudioSource m_Audio{get{return GetComponent<AudioSource>();}}

	void OnEnable()
	{
		StartCoroutine(WaterDrop());
	}

	IEnumerator WaterDrop()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(3f,6f));
			m_PartSyst.Emit(1);
			yield return new WaitForSeconds(1.8f);
			m_Audio.Stop();
			m_Audio.clip = m_Sounds[Random.Range(0,m_Sounds.Length)];
			m_Audio.Play();
		}
	}
}
