/*
 * Ghost character that creates ghost emotions and a CharacterDragging helper before the base
 * Start. It records an analytics event when pressed and processes dragging on each held-input
 * frame after the base handling. It zeroes DragPowerHorizontal on release and uses a wider, taller
 * wetness emission shape than the fairy.
 */
using UnityEngine;

public class CharacterBaseGhost : CharacterBase
{
	CharacterDragging m_Dragging;
	public override void Start()
	{
		m_Emotions = new CharacterEmotionsGhost(this);
		m_Dragging = new CharacterDragging(this);

		base.Start();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		AnalyticsManager.Instance.SingleTimeObject("Ghost_released");
		base.ActionDown(mousePosition);
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);
		m_Dragging.ProcessDragging();
	}
	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		m_Animator.SetFloat("DragPowerHorizontal", 0);
	}

	protected override void CreateWetnessEffect()
	{
		m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(-0.015f, 0.3f, -0.01f), Vector3.one, transform, -1);
		ParticleSystem.ShapeModule sm = m_WetEffect.GetComponent<ParticleSystem>().shape;
		ParticleSystem.MainModule lm = m_WetEffect.GetComponent<ParticleSystem>().main;
		ParticleSystem.EmissionModule em = m_WetEffect.GetComponent<ParticleSystem>().emission;
		sm.scale = new Vector3(0.8f, 1, 0.01f);
		lm.startLifetime = 1.3f;
		em.rate = 3;
	}

	public override void InitComponents()
	{
		base.InitComponents();
		// Replaces whatever the base registered under key 1 with the Animator found on this object
		// or its children.
		m_Components[1] = GetComponentInChildren<Animator>();
	}
}
