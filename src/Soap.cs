/*
 * Soap snapper that, while pressed, activates any Putos it touches and foams a standing character
 * after half a second of contact. Leaving the character stops the pending check.
 */
using UnityEngine;
using System.Collections;

public class Soap : Snapper
{
	bool m_EnteredOnCharacter = false;

	void OnTriggerEnter2D(Collider2D c)
	{
		if(!m_Pressed)
			return;

		Putos p = c.GetComponent<Putos>();
		if(p != null)
			p.Activate();

		if(c.GetComponent<CharacterStanding>())
		{
			m_EnteredOnCharacter = true;
			StartCoroutine(DelayedClean(c.GetComponent<CharacterStanding>()));
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if(c.GetComponent<CharacterStanding>())
		{
			m_EnteredOnCharacter = false;
			// A later contact must not finish this contact's check early.
			StopAllCoroutines();
		}
	}

	IEnumerator DelayedClean(CharacterStanding c)
	{
		yield return new WaitForSeconds(0.5f);

		// All three conditions are checked again after the wait, because the soap may have been
		// let go or the character foamed in the meantime.
		if(m_EnteredOnCharacter && !c.m_IsFoamed && m_Pressed)
		{
			c.SetFoamed(true);
			AnalyticsManager.Instance.SingleTimeObject("Soap_used");
		}
	}
}
