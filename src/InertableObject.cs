/*
 * Gravity object that can be flung sideways. While it is held, horizontal mouse motion fills a
 * four-sample window whose average, clamped to -1..1, becomes the drag power. On release that
 * power is kept as the initial power and the landing is searched along the predicted slide path.
 * Update then moves the object toward the predicted end while dividing the power by 1.05 each
 * frame, sets the slide sound's volume from it and fires the start and stop callbacks once each.
 */
using UnityEngine;
using System.Collections.Generic;

public class InertableObject : GravityObject {

	public ActionDelegate m_StartRide;
	public ActionDelegate m_StopRide;
	public bool m_FreeRide;
	public float m_DragPower;
	public float m_InitialDragPower;
	public bool m_CanSlide;
	public float m_Friction = 25f;
	public AudioSource m_Source;
	public List<float> m_DragPowerList = new List<float>(4);

	public override void Start () {
		base.Start();

		if (m_Source == null) {
			m_Source = GetComponent<AudioSource>();
		}
	}

	void Update () {
		if (m_CanSlide) {
			if (Mathf.Abs(m_DragPower) > 0.01f && !m_Pressed) {
				if (m_DragPower == m_InitialDragPower && m_StartRide != null) {
					m_StartRide();
					m_StartRide = null;
				}
				if (m_Source != null) {
					// The volume is twice the power, so a power of 0.3 gives 0.6.
					m_Source.volume = Mathf.Abs(m_DragPower * 2);
				}
				m_DragPower /= 1.05f;
				// Weak flings of 0.3 or less still decay and set the volume but never move the
				// object.
				if (Mathf.Abs(m_InitialDragPower) <= 0.3f) {
					return;
				}
				int sign = m_DragPower > 0 ? 1 : -1;
				// Sign times power is never negative, so each step is 10 times the frame time
				// times the absolute power, aimed at a freshly predicted end point.
				transform.position = Vector3.MoveTowards(transform.position, getOffsetPos(), sign * 10 * Time.deltaTime * m_DragPower);
				OrderObject(ZLayer.Idle);
			} else if (Mathf.Abs(m_DragPower) <= 0.01f) {
				if (m_Source != null && m_Source.isPlaying) {
					m_Source.Stop();
				}
				if (m_StopRide != null) {
					m_StopRide();
					m_StopRide = null;
				}
			}
		}
	}

	Vector3 getOffsetPos () {
		float power = m_DragPower;
		Vector3 final = transform.position;
		// Replays the Update decay using the current frame time. From a power of 1 the loop runs
		// 95 times before the power falls to 0.01, and each pass moves a full step toward a point
		// 4 units ahead.
		while (Mathf.Abs(power) > 0.01f) {
			power /= 1.05f;
			int sign = m_DragPower > 0 ? 1 : -1;
			final = Vector3.MoveTowards(final, final + new Vector3(sign * 4, 0, 0), sign * 10 * Time.deltaTime * power);
		}
		Rect floorRect = CameraControll.CallGetCurrentFloorRect();
		// Only x is clamped, to the current floor's horizontal span.
		final.x = Mathf.Clamp(final.x, floorRect.x, floorRect.x + floorRect.width);
		return final;
	}

	public override void DropSound () {
		bool notPlay = true;
		// A strong slide starts the looping source in place of the one-shot drop sound. If that
		// source is already playing, the one-shot still plays.
		if (m_CanSlide && Mathf.Abs(m_DragPower) > 0.01f && !m_Pressed) {
			if (Mathf.Abs(m_InitialDragPower) > 0.3f) {
				if (m_Source != null && !m_Source.isPlaying) {
					m_Source.Play();
					notPlay = false;
				}
			} else {
				if (m_Source != null && m_Source.isPlaying) {
					m_Source.Stop();
				}
			}
		}
		if (notPlay) {
			SoundManager.PlayAudio(m_Parameters.m_DropedSound.m_SoundEnum);
		}
	}

	public override void ActionDown (Vector3 mousePosition) {
		base.ActionDown(mousePosition);
		m_DragPowerList.Clear();
		m_DragPower = 0;
		if (m_Source != null && m_Source.isPlaying) {
			m_Source.Stop();
		}
	}

	public override void ActionStay (Vector3 mousePosition) {
		if (m_CanSlide) {
			AddDragPower(Input.GetAxis("Mouse X"));
			// AddDragPower always adds a sample first, so the average never divides by zero.
			m_DragPower = GetAvarageDragPower();
			m_DragPower = Mathf.Clamp(m_DragPower, -1f, 1f);
		}
		base.ActionStay(mousePosition);
	}

	public override void ActionUp (Vector3 mousePosition) {
		// Zero padding weakens short drags: samples of 0.8 and 0.4 average to 0.3, which still
		// counts as a weak fling.
		while(m_DragPowerList.Count < 4) {
			m_DragPowerList.Add(0);
		}
		// The initial power is the padded value at release, so Update sees it unchanged on the
		// first frame. ApplyGravity and Update test this value.
		m_DragPower = GetAvarageDragPower();
		m_DragPower = Mathf.Clamp(m_DragPower, -1f, 1f);
		m_InitialDragPower = m_DragPower;
		base.ActionUp(mousePosition);
	}

	public override void ApplyGravity (bool withsound = true) {
		if (m_CanSlide && Mathf.Abs(m_InitialDragPower) > 0.3f) {
			// Rays are cast at each fifth of the slide offset and the longest hit is used, with
			// the elevator disabled while they are cast.
			Vector3 offset = new Vector3(getOffsetPos().x - transform.position.x, 0, 0);
			GravityManager.EnableElevator(this, false);
			List<RaycastHit2D> res = new List<RaycastHit2D>();
			for (int i = 1; i <= 5; i++) {
				Vector3 partialOffset = offset * (i / 5f);
				res.AddRange(GravityManager.GetRays(this, partialOffset));
			}
			RaycastHit2D hit = GravityManager.GetMaximumDistanceRay(res);
			GravityManager.ApplyGravity(this, new List<RaycastHit2D>(){hit}, hit, withsound, offset);
			GravityManager.EnableElevator(this, true);
		} else {
			GravityManager.ApplyGravity(this, withsound);
		}
	}

	void AddDragPower (float value) {
		if (m_DragPowerList.Count >= 4) {
			for (int i = 0; i < m_DragPowerList.Count - 1; i++) {
				m_DragPowerList[i] = m_DragPowerList[i+1];
			}
			m_DragPowerList[3] = value;
		} else {
			m_DragPowerList.Add(value);
		}
	}

	float GetAvarageDragPower () {
		float res = 0;
		for (int i = 0; i < m_DragPowerList.Count; i++) {
			res += m_DragPowerList[i];
		}
		return res / m_DragPowerList.Count;
	}
}
