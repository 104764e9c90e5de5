/*
 * Runs a chamber with a sliding door. A snapped object is moved 0.2 along x over 0.6 s, after
 * which the door tweens up 3.35 over 3 s and the object's collider comes back on; releasing the
 * object drives the door back to its local origin. The colliders under m_ChamberFloor are enabled
 * only while something is snapped. A looping gate sound is created when a door move starts and
 * destroyed by the callback that ends it.
 */
using UnityEngine;

public class SpynaMiegamojo : SnapperHolder
{
	private TweenLocalPosition m_Tw;
	public GameObject m_Door;
	public bool m_DoorClosed = true;
	public ParticleSystem m_TopParticles, m_BotParticles;
	AudioSource m_Audio;
	public Collider2D m_ChamberFloor;

	protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
	{
		//Disable snapper coll to avoid the snapped collides with door
		snapper.GetComponent<Collider2D>().enabled = false;
		base.Snap(snapper, animate, useEffects);
	}

	public override void OnSnapped(Snapper snapper)
	{
		base.OnSnapped(snapper);

		m_DoorClosed = false;
		// The first snapped object's collider stays off until OnDoorsOpened turns it back on.
		m_SnappedObjects[0].GetComponent<Collider2D>().enabled = false;
		m_ChamberFloor.enabled = true;

		// GetComponentsInChildren also returns m_ChamberFloor's own collider, so this toggles it
		// along with its children.
		ToggleColliders(true);
	}

	public override void OnReleased(Snapper snapper)
	{
		base.OnReleased(snapper);
		ToggleDoor(false);
		m_ChamberFloor.enabled = false;

		ToggleColliders(false);
	}

	protected override void PlayEffects(Snapper snapper)
	{
		base.PlayEffects(snapper);

		// Moves the first snapped object between its position and a point 0.2 further along x over
		// 0.6 s.
		var startPos = m_SnappedObjects[0].transform.position;
		var endPos = startPos;
		endPos.x = startPos.x + 0.2f;

		TweenPosition.Begin(m_SnappedObjects[0].gameObject, 0.6f, endPos, startPos, delegate
		{
			// The door opens only after this tween ends, so the snapped object finishes its move
			// first.
			ToggleDoor(true);
			snapper.GetComponent<Collider2D>().enabled = true;
		});
	}

	public void ToggleDoor(bool open)
	{
		// The closed position is the local origin, and the open position is 3.35 up in local
		// space.
		Vector3 pos = new Vector3(0f, 0f, 0f);
		Vector3 newPos = new Vector3(0f, 3.35f, 0f);

		// A sound source from a move still under way is reused rather than duplicated, and each
		// door callback destroys it.
		if (m_Audio == null)
			m_Audio = SoundManager.CreateAudioSource(CastleSounds.GateLoop, true, transform);

		if (open)
		{
			TweenLocalPosition.Begin(m_Door, 3f, newPos, delegate { OnDoorsOpened(); });
		}
		else
		{
			TweenLocalPosition.Begin(m_Door, 3f, pos, delegate { OnDoorsClosed(); });
		}
	}

	void OnDoorsClosed()
	{
		m_DoorClosed = true;
		SoundManager.PlayAudio(CastleSounds.GateClose);
		m_BotParticles.Play();
		Destroy(m_Audio);
	}

	void OnDoorsOpened()
	{
		AnalyticsManager.Instance.SingleTimeObject("Fairy_doors_opened");
		SoundManager.PlayAudio(CastleSounds.GateClose);
		m_SnappedObjects[0].GetComponent<Collider2D>().enabled = true;
		m_TopParticles.Play();
		Destroy(m_Audio);
	}

	void ToggleColliders(bool enable)
	{
		Collider2D[] colliders = m_ChamberFloor.GetComponentsInChildren<Collider2D>();
		foreach (var coll in colliders)
		{
			coll.enabled = enable;
		}
	}
}
