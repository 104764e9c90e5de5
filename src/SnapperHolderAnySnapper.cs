/*
 * Holder that accepts any pressed snapper that is not a character, and treats the tag and name
 * lists as exclusions.
 */
using UnityEngine;

public class SnapperHolderAnySnapper : SnapperHolder
{
    protected override bool CanSnap(Snapper snapper)
    {
        if (snapper == null)
            return false;

        if (!snapper.m_Pressed)
            return false;

        // Objects with a CharacterBase component are never accepted.
        if (snapper.GetComponent<CharacterBase>())
            return false;

        if (IsSnapped(snapper))
            return false;

        // This inverts the base rule: a match in either list rejects the snapper.
        if (m_Parameters.m_SnapTags.Contains(snapper.tag) || m_Parameters.m_SnapNames.Contains(snapper.name))
            return false;

        if (!HasFreeSpot())
            return false;

        if (HasChild(snapper.transform))
            return false;

        if (transform.parent == snapper.transform)
            return false;

        if (snapper.EventExists(ActionType.Up, gameObject))
            return false;

        return true;
    }
}
