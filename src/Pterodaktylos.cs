/*
 * An egg creature that, while enabled, plays a random up or down fly jolt on animator layer 3
 * every 8 to 11 seconds, starting the clip from its beginning.
 */
using UnityEngine;
using System.Collections;

public class Pterodaktylos : EggCreature
{
	const string m_JoltUp = "Fly+";
	const string m_JoltDown = "Fly-";


	string m_ChosenJoltDirection;


	protected override void OnEnable ()
	{
		base.OnEnable ();
		StartCoroutine(Jolt());
	}


	IEnumerator Jolt()
	{
		while (true) {
			// The integer range excludes 12, so the wait is whole seconds from 8 to 11.
			int WaitSeconds = Random.Range (8, 12);
			yield return new WaitForSeconds (WaitSeconds);

			float RandomFloat = Random.Range (0f, 1f);
			if (RandomFloat > 0.5f) {
				m_ChosenJoltDirection = m_JoltUp;
			} else {
				m_ChosenJoltDirection = m_JoltDown;  
			}

			m_Animator.Play (m_ChosenJoltDirection, 3, 0);
		}
	}
}
