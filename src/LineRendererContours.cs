/*
 * Draws a closed outline with a LineRenderer through a list of point transforms, in the editor as
 * well as at play. SetVertices replaces the list. CreateContours then writes each point's offset
 * from this object, plus a repeat of the first point to close the loop.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererContours : MonoBehaviour
{
    LineRenderer m_Contour;
    List<Transform> m_Vertices = new List<Transform>();

    public void SetVertices(List<Transform> verts)
    {
        ClearPoints();
        for (int i = 0; i < verts.Count; i++)
        {
            m_Vertices.Add(verts[i]);
        }
    }

    public void CreateContours()
    {
        CheckComponents();
        m_Contour.useWorldSpace = false;
        // One extra position closes the loop: four points give five positions, with the last equal
        // to the first. This needs at least one vertex, because the closing position reads
        // m_Vertices[0].
        m_Contour.positionCount = m_Vertices.Count + 1;
        m_Contour.startWidth = 0.1f;
        for (int i = 0; i < m_Vertices.Count; i++)
        {
            // The cast to Vector2 drops z. With useWorldSpace off, these world-space differences
            // are used as local positions.
            m_Contour.SetPosition(i, (Vector2)(m_Vertices[i].position - transform.position));
        }
        m_Contour.SetPosition(m_Vertices.Count, (Vector2)(m_Vertices[0].position - transform.position));
    }

    public void ClearPoints()
    {
        m_Vertices.Clear();
        CheckComponents();
        m_Contour.positionCount = 0;
    }

    /// <summary>
    /// Caches the LineRenderer, adding one if the object has none.
    /// </summary>
    void CheckComponents()
    {
        if (m_Contour != null)
        {
            return;
        }
        if (GetComponent<LineRenderer>() == null)
        {
            m_Contour = gameObject.AddComponent<LineRenderer>();
        }
        else
        {
            m_Contour = GetComponent<LineRenderer>();
        }
    }
}
