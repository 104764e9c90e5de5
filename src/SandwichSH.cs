/*
 * Stacks snappers into the first free slot in order and grows its box collider upward by 0.1 for
 * each occupied slot after every snap.
 */
using UnityEngine;

public class SandwichSH : SnapperHolder
{
    public float m_InitialColliderSize = 0.355f;
    private BoxCollider2D m_CachedCollider;

    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);

        float addY = 0;

        for (int i = 0; i < m_SnappedObjects.Count; i++)
        {
            if(m_SnappedObjects[i] != null)
            {
                // Example: three filled slots give addY 0.3, so the height is 0.355 + 0.3 = 0.655
                // and the offset rises by 0.15, which keeps the bottom edge in place.
                addY += 0.1f;
            }
        }

        m_Collider.size = new Vector2(m_Collider.size.x, m_InitialColliderSize + addY);
        m_Collider.offset = new Vector2(0, addY / 2f);
    }

    public override void OnReleased(Snapper snapper)
    {
        // A release leaves the collider at its last grown size.
        base.OnReleased(snapper);
    }

    protected override int GetFreeClosestSpot(Snapper s)
    {
        // Returns the lowest empty index wherever the snapper is, or -1 when every slot is full.
        for (int i = 0; i < m_SnappedPlaces.Length; i++)
        {
            if (!m_SnappedPlaces[i])
            {
                return i;
            }
        }

        return -1;
    }

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add((int)Components.BoxCollider, GetComponent<BoxCollider2D>());
    }

    #region Components
    private enum Components { BoxCollider = 1 }
    private BoxCollider2D m_Collider { get { return Get<BoxCollider2D>((int)Components.BoxCollider); } }
    #endregion
}
