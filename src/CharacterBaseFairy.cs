/*
 * Gives the fairy its own emotions object, created before the base Start runs. Its wetness effect
 * is tuned with a flat 0.35-wide emission shape, 1.3-second particle lifetime and an emission rate
 * of 3.
 */
using UnityEngine;

public class CharacterBaseFairy : CharacterBase
{
	public override void Start()
	{
		m_Emotions = new CharacterEmotionsFairy(this);
		base.Start();
	}
	protected override void CreateWetnessEffect()
	{
		m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(-0.015f, 0.3f, -0.01f), Vector3.one, transform, -1);
		ParticleSystem.ShapeModule sm = m_WetEffect.GetComponent<ParticleSystem>().shape;
		ParticleSystem.MainModule lm = m_WetEffect.GetComponent<ParticleSystem>().main;
		ParticleSystem.EmissionModule em = m_WetEffect.GetComponent<ParticleSystem>().emission;
		sm.scale = new Vector3(0.35f, 0, 0.01f);
		lm.startLifetime = 1.3f;
		em.rate = 3;
	}

}
