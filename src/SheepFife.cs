/*
 * Fife that, mounted on a parent other than Character, replaces the base mount pose with a fixed
 * rotation and offset.
 */
using UnityEngine;

public class SheepFife : InstrumentAM 
{
	public override void ApplyMountVisual(CharacterTrigger ct)
	{
		base.ApplyMountVisual(ct);

		if(!(ct.m_Parent is Character))
		{
			transform.localEulerAngles = new Vector3(0,0,-141);
			transform.localPosition = new Vector3(0.375f, 0.017f, 0);
		}
	}
}
