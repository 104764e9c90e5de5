/*
 * Sheep character that swaps in sheep emotions after base start-up, drives a dance flag from its
 * registered instruments, takes its animator slot from the Model/Body child, and spawns a wet
 * particle effect shaped to its body.
 */
using UnityEngine;

public class Sheep : CharacterBase
{
	public override void Start()
	{
		base.Start();
		m_Emotions = new CharacterEmotionsSheep(this);
	}

    public override void SetDance(InstrumentAM instrument, bool value)
    {
        base.SetDance(instrument, value);
        // Dance stays true while any instrument remains in m_Instruments, so stopping one of two
        // keeps the sheep dancing.
        m_Animator.SetBool("Dance", m_Instruments.Count > 0);
    }

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components[1] = transform.Find("Model/Body").GetComponent<Animator>();
	}

    protected override void CreateWetnessEffect()
    {
        m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(-0.15f, 1f, -0.04f), Vector3.one, transform);
        ParticleSystem.ShapeModule shape = m_WetEffect.GetComponent<ParticleSystem>().shape;
        ParticleSystem.MainModule main = m_WetEffect.GetComponent<ParticleSystem>().main;
        shape.scale = new Vector3(1.25f, 0f, 0.01f);
        main.startLifetime = 1.6f;
    }
}
