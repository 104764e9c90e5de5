using UnityEngine;

/**
 * Script attached to an object on which the ballistic motion will be applied.
 * */
public class BlazingStone : InteractableObject
{
	/// <summary>
	/// Set once by SetBallistic; nothing shown clears it, so the stone stays out of drag handling
	/// from then on.
	/// </summary>
	bool m_BallisticMovement;

	public void SetBallistic()
	{
		m_BallisticMovement = true;
		GetComponent<BallisticMotion>().enabled = true;
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		// Once launched, the stone ignores drag input so the ballistic motion is not overridden.
		if(m_BallisticMovement)
			return;
		base.ActionStay(mousePosition);
	}
}
