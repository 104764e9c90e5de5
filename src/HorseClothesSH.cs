/*
 * A clothing holder that accepts a pressed snapper matching its tags or names, and on release
 * swaps out whatever it already holds for the new item.
 */
using UnityEngine;

public class HorseClothesSH : SnapperHolder 
{
	protected override bool CanSnap(Snapper snapper)
	{
		if (snapper == null)
			return false;

		if (!snapper.m_Pressed)
			return false;

		if (IsSnapped(snapper))
			return false;

		// A snapper passes if either its tag or its name is listed.
		if (!m_Parameters.m_SnapTags.Contains(snapper.tag) && !m_Parameters.m_SnapNames.Contains(snapper.name))
			return false;

		if (HasChild(snapper.transform))
			return false;

		// Rejects the object this holder is parented to, so an item cannot snap into a holder on
		// itself.
		if (transform.parent == snapper.transform)
			return false;

		// An Up event already registered for this holder means a snap is pending.
		if (snapper.EventExists(ActionType.Up, gameObject))
			return false;

		return true;
	}

	protected override void AddSnapDelegate(Snapper snapper)
	{
		if (!m_SnapTargets.Contains(snapper))
			m_SnapTargets.Add(snapper);

		snapper.AddEvent(ActionType.Up, gameObject, delegate()
		{
			// On release within m_MinimumDistanceToSnap, the first held item is released and
			// dropped through its gravity object. The event is then removed so it fires once, and
			// the new item is snapped.
			var toRelease = GetFirstSnapped(); 
			if (toRelease!=null)
			{
				ReleaseDelegate(toRelease);
				toRelease.m_GravityObject.ActionUp(Vector3.zero);
			}
			snapper.RemoveEvent(ActionType.Up, gameObject);
			Snap(snapper);
			OnSnapped(snapper);
		}, m_Parameters.m_MinimumDistanceToSnap);
	}
}
