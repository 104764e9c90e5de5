/*
 * Places one transform along the closet's x span using a fraction of that span. The constructor
 * records the starting fraction, and SetFactor adds the closet's shift to it. A nonzero visible
 * range hides the object outside that range and sets a cut-off flag on a ScrollingSH near its
 * edges.
 */
using UnityEngine;

public class ObjectInCloset
{
    Transform m_Transform;
    Vector3 m_InitPosition;
    Vector2 m_VisibleSize;
    Vector2 m_ClosetSize;
    float m_InitFactor;

    public ObjectInCloset(Transform t, Vector2 range, Vector2 visibleRange)
    {
        m_Transform = t;
        m_ClosetSize = range;
        m_VisibleSize = visibleRange;
        m_InitPosition = t.position;
        // Example: edges at x 0 and 10 with the item at x 2.5 give a starting fraction of 0.25.
        m_InitFactor = (m_InitPosition.x - m_ClosetSize.x) / (m_ClosetSize.y - m_ClosetSize.x);
    }

    public void SetFactor(float factor)
    {
        float newFactor = 0.0f;
        newFactor = factor + m_InitFactor;
        // Continuing the example, a shift of 0.5 gives 0.75, which places x at 7.5; y and z keep
        // their starting values.
        m_Transform.position = new Vector3(newFactor * (m_ClosetSize.y - m_ClosetSize.x) + m_ClosetSize.x, m_InitPosition.y, m_InitPosition.z);
        // A zero range, as the closet gives its background, leaves the object always active.
        if (m_VisibleSize != Vector2.zero)
        {
            m_Transform.gameObject.SetActive(newFactor > m_VisibleSize.x && newFactor < m_VisibleSize.y);
        }

        // cutOff stays true only within 0.035 of either visible edge. With range (0,1), 0.02 is
        // visible but inside the margin, so it stays true; 0.5 and hidden positions give false,
        // and a zero range leaves it true.
        bool cutOff = true;
        if (m_VisibleSize != Vector2.zero)
        {
            bool isVisible = newFactor > m_VisibleSize.x && newFactor < m_VisibleSize.y;
            if (!isVisible)
            {
                cutOff = false;
            }
            else if (newFactor > (m_VisibleSize.x + 0.035f) && newFactor < (m_VisibleSize.y - 0.035f))
            {
                cutOff = false;
            }
        }

        ScrollingSH sh = m_Transform.GetComponent<ScrollingSH>();
        if (sh)
        {
            sh.SetCutOff(cutOff);
        }
    }
}
