/*
 * A mount that can move itself onto a specific hand. For Left or Right, when the given transform's
 * name lacks that side, the mount is parented to that side's arm trigger, which is found by a
 * fixed path under the trigger's parent and stored in m_OtherHand. Otherwise the base parenting
 * runs. Both leaves the parent unchanged.
 */
using UnityEngine;

public class MountToOtherHand : AnimatingMount
{
	#region Variables
	public enum HandType
	{
		Both,
		Left,
		Right
	}
	
	CharacterTrigger m_OtherHand;

	public HandType m_HandType;
	#endregion	

	#region Methods
	public override void SetParent(Transform t, CharacterStanding character)
	{
		if (m_HandType == HandType.Left)
		{
			if (!t.name.Contains("Left"))
			{
				// The path is taken from the character's root object, so it needs that exact bone
				// hierarchy and a CharacterTrigger at its end.
				m_OtherHand = t.GetComponent<CharacterTrigger>().m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1").GetComponent<CharacterTrigger>();
				transform.SetParent(m_OtherHand.transform);
			}
			else
			{
				base.SetParent(t, character);
			}
				
		}
		else if (m_HandType == HandType.Right)
		{
			if (!t.name.Contains("Right"))
			{
				m_OtherHand = t.GetComponent<CharacterTrigger>().m_Parent.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1").GetComponent<CharacterTrigger>();
				transform.SetParent(m_OtherHand.transform);
			}
			else
			{
				base.SetParent(t, character);
			}
		}
	}
	#endregion
}
