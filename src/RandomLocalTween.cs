/*
 * Moves the object endlessly between random entries of m_Positions: every finished tween calls
 * StartMoving again from the current local position, until StopAnimation clears the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomLocalTween : MonoBehaviour
{
	/// <summary>
	/// Starts at 0, so with several positions the first target is never entry 0.
	/// </summary>
	private int m_LastIndex;

	public List<Vector3> m_Positions;
	private TweenLocalPosition m_Tween;

	private void Start()
	{
		m_Tween = GetComponent<TweenLocalPosition>();
		StartMoving();
	}

	private void StartMoving()
	{
		m_Tween.from = this.transform.localPosition;
		m_Tween.to = GetPosition();
		m_Tween.duration = GetDuration(m_Tween.to);
		m_Tween.onFinished = StartMoving;
		m_Tween.Reset();
		m_Tween.enabled = true;
	}

	private Vector3 GetPosition()
	{
		int index = 0;
		index = UnityEngine.Random.Range(0, m_Positions.Count);
		// Draws again until the index differs from the last one, unless there is only one
		// position. An empty list throws.
		while (index == m_LastIndex && m_Positions.Count > 1)
		{
			index = UnityEngine.Random.Range(0, m_Positions.Count);
		}
		m_LastIndex = index;
		return m_Positions[index];
	}

	private float GetDuration(Vector3 pos)
	{
		// Only vertical distance counts: 250 units give 2.5 s, a purely horizontal move 0 s.
		return Mathf.Abs(pos.y - this.transform.localPosition.y) / 100.0f;
	}

	public void StopAnimation()
	{
		m_Tween.onFinished = null;
	}
}
