/*
 * Keeps a two-point LineRenderer stretched between two transforms, updating in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererOfTransforms : MonoBehaviour
{
    LineRenderer m_LineRenderer;
    public Transform m_Point1;
    public Transform m_Point2;

    void Start()
    {
        m_LineRenderer = GetComponent<LineRenderer>();
    }

    void Update()
    {
        // World positions are written here, so they line up only if the renderer uses world space.
        m_LineRenderer.SetPosition(0, m_Point1.position);
        m_LineRenderer.SetPosition(1, m_Point2.position);
    }
}
