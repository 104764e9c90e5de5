/*
 * An animal mouth eater that looks up its character on its own object.
 */
using UnityEngine;

public class AnimalMouthEaterSmall : AnimalMouthEater
{
	#region Methods
	public override CharacterBase m_Character
	{
		get
		{
			return GetComponent<CharacterBase>();
		}
	}	
	#endregion
}
