/*
 * Stretches a two-point LineRenderer between two attachment transforms found under the parent.
 * Both ends are updated every frame, so the rope follows the moving catapult parts.
 */
using UnityEngine;

public class CatapultRope : MonoBehaviour
{
	LineRenderer m_Rope;
	Transform m_Start;
	Transform m_End;

	Vector3[] m_Positions = new Vector3[2];
	void Start()
	{
		m_Rope = GetComponent<LineRenderer>();
		m_Start = transform.parent.Find ("Svirtis/virvės_viršutinis_tvirtinimo_taškas");
		m_End = transform.parent.Find ("Katapultos dalys/virvės_apatinis_tvirtinimo_taškas");
	}

	void Update()
	{
		m_Positions[0] = m_Start.position;
		m_Positions[1] = m_End.position;
		m_Rope.SetPositions(m_Positions) ;
	}
}
