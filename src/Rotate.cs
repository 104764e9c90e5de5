/*
 * Turns the object at per-axis degrees per second by accumulating its own Euler angles from the
 * start rotation instead of reading them back each frame.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float m_SpeedY = 50.0f;
	public float m_SpeedX;
	public float m_SpeedZ;

	private Vector3 m_Angle;

	private void Start()
	{
		m_Angle = this.transform.eulerAngles;
	}

	private void Update()
	{
		m_Angle.y += Time.deltaTime * m_SpeedY;
		m_Angle.x += Time.deltaTime * m_SpeedX;
		m_Angle.z += Time.deltaTime * m_SpeedZ;
		this.transform.eulerAngles = m_Angle;
	}
}
