/*
 * Offers a method that fires the serialized UnityEvent, doing nothing when it is unset.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayAction : MonoBehaviour
{
	public UnityEvent m_Event;

	public void PlayEvent()
	{
		if (m_Event != null)
			m_Event.Invoke();
	}
}
