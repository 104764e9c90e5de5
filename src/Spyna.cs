/*
 * Door holder whose snapped key opens a pair of doors. Snapping turns off the key's collider and
 * turns on the ground, table and candle colliders. A short slide of the key then starts the door
 * tweens, smoke and crumble particles. Releasing turns those colliders off and plays the doors
 * closed. DoorDone, called from outside, stops the smoke and the looping gate audio, marks a
 * finished close as closed and sets the state to Still.
 */
using UnityEngine;

public class Spyna : SnapperHolder
{
	enum Direction{Open, Close, Still}

	public GameObject m_DoorLeft;
	public GameObject m_DoorRight;
	TweenLocalPosition[] m_TweensL;
	TweenLocalPosition[] m_TweensR;
	/// <summary>
	/// Open or Close while the doors move. Crumbles play when opening starts and, through DoorDone,
	/// when closing ends.
	/// </summary>
	Direction m_State;

	public GameObject m_GroundParticles;
	public GameObject m_TopParticles;
	public Collider2D m_GroundCollider;
	public Collider2D m_TableCollider;
	public Collider2D m_TableCollider2;
	public Collider2D m_Candle1;
	public bool m_DoorClosed = true;

	AudioSource m_Audio;

	protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
	{
		// The key's collider stays off until the slide in PlayEffects finishes.
		snapper.GetComponent<Collider2D>().enabled = false;
		base.Snap(snapper, animate, useEffects);
	}

	public override void OnSnapped(Snapper snapper)
	{
		base.OnSnapped(snapper);
		// m_DoorClosed becomes false as soon as a key snaps, before the doors move, and is set
		// back to true only by DoorDone after a close.
		m_DoorClosed = false;
		m_GroundCollider.enabled = true;
		m_TableCollider.enabled = true;
		m_TableCollider2.enabled = true;
		m_Candle1.enabled = true;

		ToggleColliders(true);
		AnalyticsManager.Instance.SingleTimeObject("Locked_doors_open");

	}

	public override void OnReleased(Snapper snapper)
	{
		base.OnReleased(snapper);

		// Undoes the _UseMask value of 1 set in PlayEffects.
		if(snapper.GetComponent<Renderer>() != null)
			snapper.GetComponent<Renderer>().material.SetFloat("_UseMask", 0);

		m_GroundCollider.enabled = false;
		m_TableCollider.enabled = false;
		m_TableCollider2.enabled = false;
		m_Candle1.enabled = false;


		ToggleColliders(false);
		// Close is set before ToggleDoor so no crumbles play at the start of closing.
		m_State = Direction.Close;
		ToggleDoor(false);
	}

	protected override void PlayEffects(Snapper snapper)
	{
		base.PlayEffects(snapper);

		if(snapper.GetComponent<Renderer>() != null)
			snapper.GetComponent<Renderer>().material.SetFloat("_UseMask", 1);

		// The key is tweened for 0.6 s between its position and a point 0.2 units along x. Only
		// when that finishes do the doors open and the key's collider come back.
		Vector3 startPos = m_SnappedObjects[0].transform.position;
		Vector3 endPos = startPos;
		endPos.x = startPos.x + 0.2f;

		TweenPosition.Begin(m_SnappedObjects[0].gameObject, 0.6f, endPos, startPos, delegate()
		{
			m_State = Direction.Open;
			ToggleDoor(true);
			snapper.GetComponent<Collider2D>().enabled = true;
		});
	}

	void ToggleDoor(bool open)
	{
		if(m_State == Direction.Open)
			ToggleTopParticles();

		m_DoorLT.Play(open);
		m_DoorRT.Play(open);

		// The gate loop source is destroyed in DoorDone. A second ToggleDoor before then reuses
		// the existing source.
		if(m_Audio == null)
			m_Audio = SoundManager.CreateAudioSource(CastleSounds.GateLoop, true, transform);

		ToggleGroundTweens(open);
		// Smoke plays in both directions. Only the smoke tweens take the direction.
		ToggleGroundParticles(true);
	}

	public void DoorDone()
	{
		ToggleGroundParticles(false);

		if(m_State == Direction.Close)
		{
			ToggleTopParticles();
			m_DoorClosed = true;
		}

		if(m_Audio != null)
		{
			m_Audio.Stop();
			Destroy(m_Audio.gameObject);
		}

		// The close sound plays at the end of every movement, opening included.
		SoundManager.PlayAudio(CastleSounds.GateClose);

		m_State = Direction.Still;
	}

	void ToggleGroundParticles(bool play)
	{
		if(play)
			foreach(ParticleSystem p in m_Smoke)
				p.Play();
		else
			foreach(ParticleSystem p in m_Smoke)
				p.Stop();
	}

	void ToggleGroundTweens(bool forward)
	{
		foreach(UITweener t in m_SmokeTweens)
			t.Play(forward);
	}

	void ToggleTopParticles()
	{
		foreach(ParticleSystem p in m_Crumbles)
			p.Play();
	}

	protected override Vector3 GetSnapRotation(Snapper snapper)
	{
		return new Vector3(0, 180, 0);
	}

	void ToggleColliders(bool enable)
	{
		// GetComponentsInChildren includes each object's own collider. m_Candle1 is switched only
		// by the direct assignments.
		Collider2D[] clds=  m_GroundCollider.GetComponentsInChildren<Collider2D>();
		foreach(Collider2D cld in clds)
			cld.enabled = enable;
		clds = m_TableCollider.GetComponentsInChildren<Collider2D>();
		foreach(Collider2D cld in clds)
			cld.enabled = enable;
		clds = m_TableCollider2.GetComponentsInChildren<Collider2D>();																				
		foreach(Collider2D cld in clds)
			cld.enabled = enable;
	}


	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, m_DoorLeft.GetComponent<TweenLocalPosition>());
		m_Components.Add(2, m_DoorRight.GetComponent<TweenLocalPosition>());
		m_Components.Add(3, m_GroundParticles.GetComponentsInChildren<ParticleSystem>());
		m_Components.Add(4, m_GroundParticles.GetComponentsInChildren<UITweener>());
		m_Components.Add(5, m_TopParticles.GetComponentsInChildren<ParticleSystem>());
	}

	TweenLocalPosition m_DoorLT{get{return Get<TweenLocalPosition>(1);}}
	TweenLocalPosition m_DoorRT{get{return Get<TweenLocalPosition>(2);}}
	ParticleSystem[] m_Smoke{get{return Get<ParticleSystem[]>(3);}}
	UITweener[] m_SmokeTweens{get{return Get<UITweener[]>(4);}}
	ParticleSystem[] m_Crumbles{get{return Get<ParticleSystem[]>(5);}}
}
