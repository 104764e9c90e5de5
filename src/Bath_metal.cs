/*
 * Pressing it records a one-time analytics event, then runs the base press handling.
 */
using UnityEngine;

public class Bath_metal : InteractableObject
{
	public override void ActionDown(Vector3 mousePosition)
	{
		AnalyticsManager.Instance.SingleTimeObject("Bed_hidden_metal_revealed");
		base.ActionDown(mousePosition);
	}
}
