/*
 * Character hatched from an egg. It uses egg-creature emotions from Start onward, starts a blink
 * loop each time it is enabled, and fits its wet particle effect to its own shape and lifetime.
 */
using System.Collections;
using UnityEngine;

public class EggCreature : CharacterBase
{
    public override void Start()
    {
        base.Start();
        m_Emotions = new CharacterEmotionsEggCreatures(this);
    }

	protected override void OnEnable()
	{
        base.OnEnable ();

		// Unity stops coroutines on disable, so each enable starts exactly one new blink loop.
		StartCoroutine (Blink ());
	}

	protected override void CreateWetnessEffect()
	{
        m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(-0.13f, 0.44f, -0.01f), Vector3.one, transform);
		var shape = m_WetEffect.GetComponent<ParticleSystem>().shape;
		var main = m_WetEffect.GetComponent<ParticleSystem>().main;

		shape.scale = new Vector3(0.62879f, 0, 0.01f);
		main.startLifetime = 1.6f;
	}

	IEnumerator Blink()
    {
		while (true)
        {
			// The integer Random.Range excludes its maximum, so the wait is 4 to 7 seconds; Blink
			// then restarts from frame zero on animator layer 1.
			int WaitSeconds = Random.Range(4, 8);
			yield return new WaitForSeconds(WaitSeconds);

			m_Animator.Play("Blink", 1, 0f);
		}
	}
}
