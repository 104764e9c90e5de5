using UnityEngine;

/**
 *  Script class used by the Bow weapon prefabs.
 * */
public class BowAUM : Weapon
{
	public override void ResetVisual (CharacterTrigger ct)
	{
		// Stops the bow shoot animation on the parent before the base visual reset runs.
		ArrowAUM.StopBowShootAnimationIfNeeded (ct.m_Parent);
		base.ResetVisual (ct);
	}

	public override void ApplyMountVisual (CharacterTrigger ct)
	{
		base.ApplyMountVisual (ct);
		// Runs after the base mount visual so the bow shoot animation starts on the applied mount.
		ArrowAUM.StartBowShootAnimationIfNeeded (ct.m_Parent);
	}
}
