/*
 * A dragged horse character that turns to face the way it is being moved and mirrors its polygon
 * collider to match. While it is held, ActionStay compares each frame's x with the previous one,
 * and a large enough move against the current facing flips it. A flip changes the sign of the
 * model's x scale and swaps the collider between the outline stored in Start and an x-negated copy
 * of it. The class also randomizes idle speed and phase, drives the dancing state and shapes its
 * wet particle effect.
 */
using UnityEngine;

public class Horse : CharacterInGUI 
{
	public float m_DirrectionChangeThreshold = 0.5f;

	/// <summary>
	/// Component slot 2 is registered in InitComponents as the "Model" child transform.
	/// </summary>
	private Transform m_Model { get { return Get<Transform>(2); } }

	private Vector2 m_LastPosition;
	private GravityManager.Dirrection m_FrontDirrection;

	/// <summary>
	/// The outline as authored; the Left facing restores it unchanged, so it is the left-facing
	/// shape.
	/// </summary>
	private Vector2[] m_ColliderPoints;

	protected override void OnEnable()
	{
		base.OnEnable();
		m_Animator.SetInteger("DanceIndex", m_Parameters.m_DanceIndex);
	}

	public override void Start()
	{
		m_Emotions = new CharacterEmotionsHorse(this);
		base.Start();
		RandomizeIdleSpeed();
		var c = GetComponent<PolygonCollider2D>();
		if (c!=null)
			m_ColliderPoints = c.points;
	}

	public override void ActionDown (Vector3 mousePosition)
	{
		// Re-seeded on press so the first ActionStay measures from the press point and not from an
		// old position.
		m_LastPosition = transform.position;
		base.ActionDown (mousePosition);
	}

	public override void ActionStay (Vector3 mousePosition)
	{
		// Zero means "unset"; a horse sitting exactly at the origin is also re-seeded, giving a
		// delta of 0 for that frame.
		if (m_LastPosition == Vector2.zero)
			m_LastPosition = transform.position;
		
		var cP = transform.position;
		// Frame movement scaled by 4: with the default threshold of 0.5, a move of more than 0.125
		// units right while facing Left turns the horse Right. Small jitters never flip it.
		float delta = (cP.x - m_LastPosition.x) * 4f;
		m_LastPosition = cP;

		var prevDir = m_FrontDirrection;
		if (m_FrontDirrection == GravityManager.Dirrection.Left && delta > m_DirrectionChangeThreshold)
			m_FrontDirrection = GravityManager.Dirrection.Right;
		else if (m_FrontDirrection == GravityManager.Dirrection.Right && delta < -m_DirrectionChangeThreshold)
			m_FrontDirrection = GravityManager.Dirrection.Left;

		if (prevDir != m_FrontDirrection)
		{
			var scale = m_Model.localScale;
			// A positive x scale faces Left and a negative one faces Right; Abs keeps the size
			// magnitude.
			scale.x = Mathf.Abs(scale.x) * (m_FrontDirrection == GravityManager.Dirrection.Left ? 1f : -1f);
			m_Model.localScale = scale;

			var c = GetComponent<PolygonCollider2D>();
			if (c!=null && m_ColliderPoints!=null)
			{
				if (m_FrontDirrection == GravityManager.Dirrection.Left)
				{
					c.points = m_ColliderPoints;
				}
				else
				{
					// The right-facing outline is a fresh copy with every x negated, so the stored
					// original stays intact for turning back.
					var pts = new Vector2[m_ColliderPoints.Length];
					for (int i=0; i<m_ColliderPoints.Length; i++)
					{
						pts[i] = m_ColliderPoints[i];
						pts[i].x = -pts[i].x;
					}

					c.points = pts;
				}
			}
		}

		base.ActionStay (mousePosition);
	}

	protected override void CreateWetnessEffect()
	{
		m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(0.05f, 1.5f, -0.05f), Vector3.one, transform, -1f);
		var shape = m_WetEffect.GetComponent<ParticleSystem>().shape;
		var main = m_WetEffect.GetComponent<ParticleSystem>().main;

		shape.scale = new Vector3(1.9f, 0f, 0.01f);
		main.startLifetime = 1.9f;
	}

	public override void SetDance(InstrumentAM instrument, bool value)
	{
		base.SetDance(instrument, value);
		// Dancing stays on while at least one instrument remains after the base update.
		m_Animator.SetBool("Dancing", m_Instruments.Count > 0);
	}

	public override void InitComponents()
	{
		base.InitComponents();

		// Slot 1 is overwritten with the Model child's Animator, while slot 2 is newly added for
		// the Model transform.
		m_Components[1] = transform.Find("Model").GetComponent<Animator>();
		m_Components.Add(2, transform.Find("Model"));
	}

	private void RandomizeIdleSpeed()
	{
		// Speed is random from 0.7 to 1.2 and the Idle clip starts at a random phase, so several
		// horses do not idle in step.
		m_Animator.SetFloat("Speed", Random.Range(0.7f, 1.2f));
		m_Animator.Play("Idle", 0, Random.Range(0f, 1f));
	}

	public override void EnableStaticIdle(bool value)
	{
		m_Animator.SetBool("IdleStatic", value);
	}
}
