/*
 * An animal mouth eater that restores the base food rules, the Food tag and m_CanBeEaten, with its
 * character found on its own object.
 */
using UnityEngine;

public class MouthFeja : AnimalMouthEater
{
	#region Methods
	protected override bool IsEdibleFood(FoodColor f)
	{
		return f.m_CanBeEaten;
	}
	
	protected override bool IsFood(GameObject g)
	{
		return g.CompareTag("Food");
	}

	public override CharacterBase m_Character
	{
		get
		{
			return GetComponent<CharacterBase>();
		}
	}	
	#endregion
}
