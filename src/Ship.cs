using UnityEngine;

public class Ship : InteractableObject
{
	public SwitchStateOnClick[] m_Scripts;

	public void CallSubAnimations(int index)
	{
		// Passing false to SwitchState; index must be a valid index into m_Scripts.
		m_Scripts[index].SwitchState(false);
	}

	public void SwitchBlockOff()
	{
		ToggleSwitchBlock(false);
	}

	public void SwitchBlockOn()
	{
		ToggleSwitchBlock(true);
	}

	/// <summary>
	/// Sets the block flag on every sub-switch at once, so all parts lock or unlock together.
	/// </summary>
	public void ToggleSwitchBlock(bool toggle)
	{
		foreach(SwitchStateOnClick o in m_Scripts)
			o.m_BlockSwitch = toggle;
	}
}
