/*
 * A foam variant that uses a particle effect child instead of the sprite tween. Turning it off, or
 * the timer running out, stops emission and destroys the effect later.
 */
using UnityEngine;
using System.Collections;

public class PutosParticles : Putos 
{
	private GameObject m_Foam;

	protected override void CreateFoam(bool create)
	{
		if (create)
		{
			m_Foam = ParticleManager.CreateEffect(ParticleType.FoamParticlesAdditive, new Vector3(0f,0f,-0.5f), transform, -1f);
			// The effect is shown at double scale, 0.5 units in front of the piece.
			m_Foam.transform.localScale = new Vector3(2f, 2f, 2f);
			m_Timer = StartCoroutine(CheckForDisable());
		}
		else
		{
			QueueDestroy(m_Foam);
			StopCoroutine(m_Timer);
		}
	}

	protected override IEnumerator CheckForDisable()
	{
		yield return new WaitForSeconds(Random.Range(10f, 14f));
		if (m_Active)
		{
			QueueDestroy(m_Foam);
			m_Active = false;
		}
	}

	private void QueueDestroy(GameObject FoamParticles)
	{
		FoamParticles.GetComponent<ParticleSystem>().EnableEmission(false);
		// Emission stops at once, but destruction waits 6 seconds so the particles already emitted
		// can play out.
		Destroy(FoamParticles, 6);
	}
}
