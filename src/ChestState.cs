/*
 * Toggles a chest open or closed when pressed. The animator's Open flag follows m_IsOpen, and the
 * colliders under the objects holder are enabled only while open. The holder object is shown or
 * hidden after a delay. The open state is saved and restored as JSON through a BoolVariable, and
 * restoring replays the matching animation at its end.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ChestState : InteractableObject
{
	[HideInInspector]
	public bool m_IsOpen;
	public 	GameObject m_ObjectsSH;
	public 	float m_HideTimer;
	private	BoolVariable m_StateData = new BoolVariable();

	private void OnEnable()
	{
		SwitchState();
		string state = (m_IsOpen) ? "Open" : "Close";
		// Playing at normalized time 1 puts the chest straight into its final pose without
		// animating.
		m_Animator.Play(state, 0, 1);
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

		m_IsOpen = !m_IsOpen;
		if (m_IsOpen) 
		{
			// Opening reveals the contents after 0.2 seconds, while closing waits m_HideTimer
			// seconds before hiding them.
			Invoke("RevealSH", 0.2f);
		}
		else 
		{
			Invoke("RevealSH", m_HideTimer);
		}
		ToggleSnappedColliders(m_IsOpen);
		SoundManager.PlayAudio(m_IsOpen ? CastleSounds.ChestOpen : CastleSounds.ChestClose);
		SwitchState();
	}

	private	void SwitchState()
	{
		m_Animator.SetBool("Open", m_IsOpen);
	}

	private	void RevealSH()
	{
		m_ObjectsSH.SetActive(m_IsOpen);
		// Re-activates the holder's last snapped object whenever the holder is revealed or hidden.
		if(m_ObjectsSH.GetComponent<SnapperHolder>().m_SnappedObjects.Last() != null)
		{
			m_ObjectsSH.GetComponent<SnapperHolder>().m_SnappedObjects.Last().gameObject.SetActive(true);
		}
	}

	private	void ToggleSnappedColliders(bool isOn)
	{
		foreach (Collider2D coll in m_SnappedColliders) 
		{
			coll.enabled = isOn;
		}
	}

	// Get serialized state.
	public override string GetState()
	{
		m_StateData.m_BoolValue = m_IsOpen;
		return JsonUtility.ToJson( m_StateData );
	}

	// Apply serialized state.
	public override void ApplyState( string json )
	{
		m_StateData = JsonUtility.FromJson<BoolVariable>( json );
		m_IsOpen = m_StateData.m_BoolValue;

		OnEnable();
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add((int)ComponentType.Animator, transform.parent.GetComponent<Animator>());
		m_Components.Add((int)ComponentType.SnappedColliders, m_ObjectsSH.GetComponentsInChildren<Collider2D>().ToList<Collider2D>());
	}

	private enum ComponentType { Animator = 1, SnappedColliders = 2 }
	Animator m_Animator { get {return Get<Animator>((int)ComponentType.Animator);} }
	List<Collider2D> m_SnappedColliders { get {return Get<List<Collider2D>>((int)ComponentType.SnappedColliders);} }
}
