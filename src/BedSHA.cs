/*
 * A bed slot. When a character snaps on, every mount is removed from both hand triggers and the
 * triggers are disabled. When it is released, they are re-enabled. Both events ask the parent
 * BedContainer to re-lay out the slots. It relies on m_SnappedCharacter from the base class, so
 * the base OnSnapped runs first.
 */
using System.Linq;

public class BedSHA : SnapperHolderAnimation
{
    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);
        AnalyticsManager.Instance.SingleTimeObject("Bed_laying_revealed");

        // Counts down from the last entry, so if RemoveCurrentMount drops entries from
        // m_MountedObjects, the remaining lower indices stay valid.
        for (int i = m_SnappedCharacter.m_LeftTrigger.m_MountedObjects.Values.Count - 1; i >= 0; i--)
        {
            Mount m = m_SnappedCharacter.m_LeftTrigger.m_MountedObjects.ElementAt(i).Value;
            m_SnappedCharacter.m_LeftTrigger.RemoveCurrentMount(m, false);
        }

        for (int i = m_SnappedCharacter.m_RightTrigger.m_MountedObjects.Values.Count - 1; i >= 0; i--)
        {
            Mount m = m_SnappedCharacter.m_RightTrigger.m_MountedObjects.ElementAt(i).Value;
            m_SnappedCharacter.m_RightTrigger.RemoveCurrentMount(m, false);
        }

        m_SnappedCharacter.m_LeftTrigger.Enable(false);
        m_SnappedCharacter.m_RightTrigger.Enable(false);

        // The parent must carry a BedContainer.
        transform.parent.GetComponent<BedContainer>().Redistribute();
    }

    public override void OnReleased(Snapper snapper)
    {
        // Hands are re-enabled before the base release runs, through the character recorded at
        // snap time.
        m_SnappedCharacter.m_LeftTrigger.Enable(true);
        m_SnappedCharacter.m_RightTrigger.Enable(true);
        base.OnReleased(snapper);

        transform.parent.GetComponent<BedContainer>().Redistribute();
    }
}
