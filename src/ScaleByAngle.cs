/*
 * Scales by 1 / clamp(angle / 2, 1, 180), where angle lies between camera forward and this forward
 * yawed by a random whole -20..19 degrees; 40 degrees gives 0.05.
 */
using UnityEngine;

public class ScaleByAngle : MonoBehaviour
{
	private float m_Offset;

	void Start()
	{
		m_Offset = Random.Range(-20, 20);
	}

	void Update()
	{
		float angle = Vector3.Angle(CameraControll.CallGetCamera().transform.forward, Quaternion.Euler(0, m_Offset, 0) * transform.forward);
		transform.localScale = Vector3.one / Mathf.Clamp(angle / 2, 1, 180);
	}
}
