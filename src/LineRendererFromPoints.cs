/*
 * Draws a wire as a line through child points named Wire1, Wire2 and so on, ending at m_EndPoint.
 * Every point is placed at m_EndPoint's depth plus m_Z.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineRendererFromPoints : MonoBehaviour
{
    LineRenderer m_Renderer;
    List<Transform> m_Points = new List<Transform>();
    public Transform m_EndPoint;
    public float m_Z;

    void Start()
    {
        m_Renderer = GetComponent<LineRenderer>();
        int pointCount = transform.childCount;
        for (int i = 0; i < pointCount; i++ )
        {
            // One name is looked up per child, so the children must be named Wire1 to WireN.
            m_Points.Add(transform.Find("Wire" + (i + 1).ToString()));
        }
    }

    void Update()
    {
        Vector3 vPos = Vector3.zero;

        for (int i = 0; i < m_Points.Count; i++)
        {
            vPos = m_Points[i].position;
            vPos.z = m_EndPoint.position.z + m_Z;
            m_Renderer.SetPosition(i, vPos);
        }
        // The last index is m_Points.Count, so the LineRenderer must already hold Count + 1
        // positions.
        m_Renderer.SetPosition(m_Points.Count, new Vector3(m_EndPoint.position.x, m_EndPoint.position.y, m_EndPoint.position.z + m_Z));
    }
}
