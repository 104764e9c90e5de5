/*
 * Swaps the BoxCollider2D shape between a picked-up offset and size while held and the ground
 * shape on release.
 */
using UnityEngine;

public class ResizeCollider : InteractableObject
{
    public Vector2 m_GroundOffset;
    public Vector2 m_GroundSize;
    public Vector2 m_PickedOffset;
    public Vector2 m_PickedSize;

    public override void Start()
    {
        base.Start();
        // Start overwrites any inspector ground values with the collider's initial shape, so only
        // the picked values need setting.
        m_GroundOffset = GetComponent<BoxCollider2D>().offset;
        m_GroundSize = GetComponent<BoxCollider2D>().size;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        GetComponent<BoxCollider2D>().offset = m_PickedOffset;
        GetComponent<BoxCollider2D>().size = m_PickedSize;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        GetComponent<BoxCollider2D>().offset = m_GroundOffset;
        GetComponent<BoxCollider2D>().size = m_GroundSize;
    }
}
