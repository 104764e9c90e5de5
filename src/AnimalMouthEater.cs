/*
 * A mouth eater that accepts every food as edible and also accepts objects named MountHay.
 */
using UnityEngine;

public class AnimalMouthEater : MouthEater
{
	#region Methods
	protected override bool IsEdibleFood(FoodColor f)
	{
		return true;
	}
	
	protected override bool IsFood(GameObject g)
	{
		return base.IsFood(g) ||
			   g.name == "MountHay";
	}
	#endregion
}
