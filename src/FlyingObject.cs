/*
 * Moving object that, when released with no Up event registered, takes as its parent the first
 * surface in m_Mask within 100 units below its bottom. Its ordered positions keep the current x
 * and y, so this landing changes only depth.
 */
using UnityEngine;

public class FlyingObject : MovingObject {

	public LayerMask m_Mask;

	public override void ActionUp (Vector3 mousePosition) {
		if (HasEvent(ActionType.Up)) {
			base.ActionUp(mousePosition);
		} else {
			base.ActionUp(mousePosition);
			SetParentOnGround();
		}
	}

	void SetParentOnGround () {
		RaycastHit2D hit = Physics2D.Raycast(m_Bottom.GetCenterPoint(), -Vector2.up, 100, m_Mask);
		if (hit.transform != null) {
			transform.SetParent(hit.transform);
			// The GetOrderedPosition override drops the hit point's x and y, so the object stays
			// where it is and only its z is offset by the new parent's z.
			transform.position = GetOrderedPosition(hit.point, ZLayer.Idle, m_Floor) + new Vector3(0, 0, hit.transform.position.z);
		}
	}

	public override Vector3 GetOrderedPosition (Vector3 v, ZLayer layer, int floor) {
		Vector3 res = base.GetOrderedPosition(v, layer, floor);
		res.x = transform.position.x;
		res.y = transform.position.y;
		return res;
	}
}
