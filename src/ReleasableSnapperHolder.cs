/*
 * Holder that swaps its contents. When an accepted snapper is dropped on it, whatever sits in slot
 * 0 is released, tweened aside and left to fall, and then the new snapper is snapped. Its CanSnap
 * leaves out the free-slot and already-snapped checks of the base holder, so a holder that is
 * already full still accepts drops.
 */
using UnityEngine;

public class ReleasableSnapperHolder : SnapperHolder
{
    protected override bool CanSnap (Snapper snapper)
    {
        if (snapper == null)
            return false;

        if (!snapper.m_Pressed)
            return false;

        if(!m_Parameters.m_SnapTags.Contains(snapper.tag) && !m_Parameters.m_SnapNames.Contains(snapper.name))
            return false;

        if (HasChild (snapper.transform))
            return false;

        if (transform.parent == snapper.transform)
            return false;

		// Rejects a snapper that already has an Up entry keyed to this holder, so it is not
		// registered twice.
		if (snapper.m_ExtraUpEvent.ContainsKey(gameObject))
			return false;

		return true;
    }

    protected override void AddSnapDelegate (Snapper snapper)
    {
        m_SnapTargets.Add (snapper);

        snapper.AddEvent (ActionType.Up, gameObject, delegate
            {
                if (m_SnappedObjects[0] != null)
                {
                    Snapper tempSnap = m_SnappedObjects[0];
                    Vector3 releasePos = transform.position;
                    // m_Parent of the slot-0 object is this holder, so the start point is based on
                    // this holder's parent position. x and z follow the holder, and y is raised by
                    // the parent's ObjectBottom center.
                    Vector3 placePos =  tempSnap.m_Parent.transform.parent.transform.position;
                    placePos.x = transform.position.x;
                    placePos.y += tempSnap.m_Parent.transform.parent.GetComponent<ObjectBottom>().m_Center.y;
                    placePos.z = transform.position.z-0.1f;
                    releasePos.z -= .1f;
                    tempSnap.RemoveEvent (ActionType.Down, tempSnap.gameObject);
                    Release (tempSnap);
                    // The released object goes through the same trigger check as a new arrival.
                    OnTriggerEnter2D(tempSnap.GetComponent<Collider2D>());
                    
                    // Moves from placePos to releasePos over half a second, and only then applies
                    // gravity.
                    TweenPosition.Begin(tempSnap.gameObject,.5f,placePos,releasePos, delegate
                        {
                            tempSnap.GetComponent<GravityObject>().ApplyGravity(true);
                        },UITweener.Method.EaseIn);
                    
                }
                Snap (snapper);
                OnSnapped (snapper);
            }, m_Parameters.m_MinimumDistanceToSnap);
    }
}
