/*
 * Elevator button that hides its idle renderer and plays a click while pressed, then sends the
 * camera to its floor on release or on click. The floor switch and the button reactivation run
 * only when m_FloorNumber differs from the floor the camera reports as current.
 */
using UnityEngine;

public class ElevatorButton : InteractableObject {

	public int m_FloorNumber;

	Renderer m_IdleRenderer;

	public override void Start () {
		m_IdleRenderer = transform.Find("Idle").GetComponent<Renderer>(); 
		base.Start();
	}
	
	public override void ActionDown (Vector3 mousePosition) {
		base.ActionDown(mousePosition);
		m_IdleRenderer.enabled = false;
		SoundManager.CreateAudio(PickSounds.Plastic, 0f, false, this.transform);
		AnalyticsManager.Instance.guiLogEvent("Game_"+transform.name);
	}

	public override void ActionUp (Vector3 mousePosition) {
		base.ActionUp(mousePosition);
		m_IdleRenderer.enabled = true;
		SwitchFloor();
	}

	public override void ActionClick (Vector3 mousePosition) {
		SwitchFloor();
		base.ActionClick(mousePosition);
	}

	void SwitchFloor () {
		if (m_FloorNumber != CameraControll.CallGetCurrentFloor()) {
			CameraControll.CallElevatorSwitchFloor(m_FloorNumber, 0);
			GameHUD.CallReactivateButtons();
		}
	}
}
