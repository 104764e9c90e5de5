/// <summary>
/// Holder for the fairy inside the clock. CanSnap replaces the base checks with its own list: the
/// object must be active, pressed and not already snapped, and must match a tag or name; a spot
/// must be free, and the snapper can be neither a child nor this object's parent nor have a pending
/// Up event for it. Snap switches off the colliders of the snapper, the other holder and that
/// holder's item, and takes the clock's click lock when animated. PlayEffects then calls CloseDoor,
/// so the doors shut after the fairy snaps in.
/// </summary>
public class FejaSH : SnapperHolder
{
    public ClockClick m_Clock;

    protected override bool CanSnap(Snapper snapper)
    {
        if (!gameObject.activeSelf)
        {
            return false;
        }

        if (snapper == null)
        {
            return false;
        }
    
        if (!snapper.m_Pressed)
        {
           return false;
        }

        if (IsSnapped(snapper))
        {
            return false;
        }

        if (!m_Parameters.m_SnapTags.Contains(snapper.tag) && !m_Parameters.m_SnapNames.Contains(snapper.name))
        {
            return false;
        }
        
        if (!HasFreeSpot())
        {
            return false;
        }

        if (HasChild(snapper.transform))
        {
            return false;
        }

        if (transform.parent == snapper.transform)
        {
            return false;
        }

        if (snapper.EventExists(ActionType.Up, gameObject))
        {
            return false;
        }

        return true;
    }

    protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
    {
        if (animate)
        {
            m_Clock.DisableClick();
        }
        snapper.GetComponent<UnityEngine.Collider2D>().enabled = false;
        m_Clock.m_RaktasSH.GetComponent<UnityEngine.Collider2D>().enabled = false;
        if (m_Clock.m_RaktasSH.m_SnappedObjects[0] != null)
        {
            m_Clock.m_RaktasSH.m_SnappedObjects[0].GetComponent<UnityEngine.Collider2D>().enabled = false;
        }
        base.Snap(snapper, animate, useEffects);
    }

    protected override void PlayEffects(Snapper snapper)
    {
        base.PlayEffects(snapper);
        m_Clock.CloseDoor();
    }
}
