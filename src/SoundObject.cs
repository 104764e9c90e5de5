/*
 * Plays the attached AudioSource, which RequireComponent makes Unity add, each time the object is
 * clicked.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : InteractableObject 
{
	protected AudioSource m_Source;

	public override void Start ()
	{
		base.Start ();
		m_Source = GetComponent<AudioSource>();
	}

	public override void ActionClick (Vector3 mousePosition)
	{
		base.ActionClick (mousePosition);
		m_Source.Play();
	}
}
