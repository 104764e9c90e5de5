/*
 * Adds a random integer z tilt from -10 to 9 degrees to the base rotation offset.
 */
using UnityEngine;

public class VegetableSnapper : Snapper
{
	public override Vector3 GetRotationOffset ()
	{
		return base.GetRotationOffset() + new Vector3(0,0, Random.Range(-10,10));
	}
}
