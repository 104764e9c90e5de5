/*
 * Forwards every pointer action and event it receives to each object in m_Parent, in array order,
 * without running its own base handlers. A separate collider can thus act as the press area for
 * one or more other objects.
 */
using UnityEngine;

public class ChildCollider : InteractableObject
{
    public InteractableObject[] m_Parent;

    public override void ActionClick(Vector3 mousePosition)
    {
        for (int i = 0; i < m_Parent.Length; i++)
        {
            m_Parent[i].ActionClick(mousePosition);
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        for (int i = 0; i < m_Parent.Length; i++)
        {
            m_Parent[i].ActionDown(mousePosition);
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        for (int i = 0; i < m_Parent.Length; i++)
        {
            m_Parent[i].ActionStay(mousePosition);
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        for (int i = 0; i < m_Parent.Length; i++)
        {
            m_Parent[i].ActionUp(mousePosition);
        }
    }

    /// <summary>
    /// Generic events are relayed the same way as the specific actions above.
    /// </summary>
    public override void SendEvent(ActionType type, Vector3 mousePos)
    {
        for (int i = 0; i < m_Parent.Length; i++)
        {
            m_Parent[i].SendEvent(type, mousePos);
        }
    }
}
