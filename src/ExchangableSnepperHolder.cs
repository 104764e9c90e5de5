/*
 * Snap holder that still accepts a pressed, matching snapper when it is full, by ejecting a random
 * occupant. CanSnap rejects snappers that are already held, not listed by tag or name, already a
 * child, the holder's own parent, or carrying an Up event tied to this holder. A snapped object
 * takes the sign of the holder's x scale, and its x scale turns positive again on release.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ExchangableSnepperHolder : SnapperHolder {

	protected override bool CanSnap (Snapper snapper) {
		if (snapper == null) {
			return false;
		}
		if (!snapper.m_Pressed) {
			return false;
		}
		if (IsSnapped(snapper)) {
			return false;
		}
		if(!m_Parameters.m_SnapTags.Contains(snapper.tag) && !m_Parameters.m_SnapNames.Contains(snapper.name)) {
			return false;
		}
		if(HasChild(snapper.transform)) {
			return false;
		}
		if (transform.parent == snapper.transform) {
			return false;
		}
		if (snapper.EventExists(ActionType.Up, this.gameObject)) {
			return false;
		}
		return true;
	}

	protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true) {
		if (GetFreeClosestSpot(snapper) < 0) {
			// The index is drawn from m_SnappedPlaces but used on m_SnappedObjects, so both arrays
			// must be the same length. The evicted object is released and then falls under
			// gravity.
			int index = UnityEngine.Random.Range(0, m_SnappedPlaces.Length);

			Snapper obj = m_SnappedObjects[index];
			ReleaseDelegate(obj);
			GravityObject gravity = obj.GetComponent<GravityObject>();
			if (gravity != null) {
				gravity.ApplyGravity();
			}
		}

		base.Snap(snapper, animate, useEffects);
		Vector3 lscale = snapper.transform.localScale;
		// For example, a holder x scale of -2 and a snapper x scale of 0.8 give -0.8, and
		// releasing the snapper restores 0.8.
		snapper.transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x) * Mathf.Abs(lscale.x), lscale.y, lscale.z);
	}

	public override void OnReleased(Snapper snapper) {
		base.OnReleased(snapper);
		Vector3 lscale = snapper.transform.localScale;
		snapper.transform.localScale = new Vector3(Mathf.Abs(lscale.x), lscale.y, lscale.z);
	}
}
