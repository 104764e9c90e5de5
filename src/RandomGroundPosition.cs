/*
 * Picks random points in a box centered at the object's position plus m_Center, m_Width wide and
 * m_Height tall, and draws that box's axes as a gizmo.
 */
using UnityEngine;

public class RandomGroundPosition : MonoBehaviour {

	public Vector3 m_Center;
	public float m_Width;
	public float m_Height = .5f;

	public float GetRandomHeight(float hitpointY)
	{
		float top = transform.position.y + m_Center.y + m_Height / 2f;
		float bottom = transform.position.y + m_Center.y- m_Height / 2f;
		
		// A hit point below the top caps the range. Example: position y 0, center 0, height 0.5
		// gives [-0.25, 0.25]; with hitpointY 0.1 it becomes [-0.25, 0.1].
		if(hitpointY < top)
		{
			top = hitpointY;
		}
		
		// Float Random.Range can return either end of the range.
		return Random.Range(bottom, top);
	}

	public float GetRandomHeight()
	{
		float top = transform.position.y + m_Center.y + m_Height / 2f;
		float bottom = transform.position.y + m_Center.y- m_Height / 2f;
		
		return Random.Range(bottom, top);
	}

	public float GetRandomWidth()
	{
		float left = transform.position.x + m_Center.x - m_Width / 2f;
		float right = transform.position.x + m_Center.x + m_Width / 2f;

		return Random.Range(left, right);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, .5f, 0f, 1f);
		// Draws four half-length lines from the center, up, down, right and left.
		Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center + Vector3.up * m_Height / 2f);
		Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center - Vector3.up * m_Height / 2f);
		Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center + Vector3.right * m_Width/ 2f);
		Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center - Vector3.right * m_Width/ 2f);
	}



}
