/*
 * Spins the object about its local z axis at m_Speed degrees per second.
 */
using UnityEngine;

public class RotatingElement : MonoBehaviour
{
	public float m_Speed;

	private void Update()
	{
		transform.Rotate(0, 0, m_Speed * Time.deltaTime);
	}
}
