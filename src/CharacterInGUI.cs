/*
 * A draggable character that can sit in the selection panel (m_InGUI) or in the scene. While it is
 * held, dragging it out of the GUI area moves it into the game and dragging it back moves it to
 * the GUI, both through CharacterSelectionRefactor. Input on a panel character is passed to the
 * selection panel until the character has moved to the game. Each move is stored in m_SyncData as
 * code 1 (to game) or 2 (to GUI), serialized by SendCustomData, and replayed by
 * OnActionStayReceived on the receiving side; m_RealyMovedToGame and m_LastToGameTime feed screen
 * scrolling.
 */
using System.Linq;
using UnityEngine;

public class CharacterInGUI : CharacterBase
{
	public bool m_InGUI;
	[HideInInspector]
	public bool m_MovedToGame;

	protected float m_LastToGameTime;

	private IntAndFloat3 m_SyncData = new IntAndFloat3();

	public bool m_RealyMovedToGame = true;

	public float m_WidthInGUI
	{
		get
		{
			return m_Parameters.m_WidthInGUI;
		}
	}

	public override void Start()
	{
		base.Start();
		CharRepositioning.RegisterCharacter(this);
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		// Scene characters start latched as moved, while panel characters start unlatched so
		// SetPosition keeps them in place until a clear upward drag.
		m_MovedToGame = !m_InGUI;
		if (m_InGUI)
		{
			CharacterSelectionRefactor.m_Instance.ActionDown(mousePosition);
		}
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);
		if (m_InGUI && !InputProcess.IsInGUIArea(mousePosition, m_InGUI) && CharacterSelectionRefactor.IsOpened())
		{
			MoveCharacterToGame(mousePosition);
		}
		if (!m_InGUI && InputProcess.IsInGUIArea(mousePosition, m_InGUI) && CharacterSelectionRefactor.IsOpened())
		{
			MoveCharacterToGUI(mousePosition);
		}
		// Once the character has left the panel, drag input stops going to the selection panel.
		if (m_InGUI && !m_MovedToGame)
		{
			CharacterSelectionRefactor.m_Instance.ActionStay(mousePosition);
		}
	}

	protected override void SetPosition(Vector3 position)
	{
		// A panel character follows the pointer only after it has latched, or when the target is
		// more than 0.4 units above it. For example, at y=1 a target of y=1.3 is ignored, but
		// y=1.5 latches and moves it; after latching every position applies.
		if (m_MovedToGame || position.y - base.transform.position.y > 0.4f)
		{
			m_MovedToGame = true;
			base.transform.position = position;
		}
	}

	protected virtual void MoveCharacterToGame(Vector3 mousePosition)
	{
		// Code 1 waits here until SendCustomData transmits it and resets it to -1.
		m_SyncData.m_IntVariable = 1;
		// This is the start time for GetGameForScreenScrollingIntensity.
		m_LastToGameTime = Time.realtimeSinceStartup;
		CharacterSelectionRefactor.CallMoveCharactersToGame(this, base.transform.position);
		m_Animator.enabled = true;
		m_MovedToGame = true;
		m_RealyMovedToGame = true;
	}

	protected virtual void MoveCharacterToGUI(Vector3 mousePosition)
	{
		m_SyncData.m_IntVariable = 2;
		CharacterSelectionRefactor.CallMoveCharacterToGUI(this, base.transform.position);
		m_RealyMovedToGame = false;
	}

	public void EnableMounts(bool value)
	{
		CharacterTrigger[] triggers = GetComponentsInChildren<CharacterTrigger>();
		for (int i = 0; i < triggers.Length; i++)
		{
			for (int j = 0; j < triggers[i].m_MountedObjects.Count; j++)
			{
				// Every transform under each item mounted on any child trigger is switched between
				// Default and IgnoreRaycast.
				Transform[] mountTransforms = triggers[i].m_MountedObjects.ElementAt(j).Value.GetComponentsInChildren<Transform>();
				for (int k = 0; k < mountTransforms.Length; k++)
				{
					mountTransforms[k].gameObject.layer = (int)((!value) ? LayerManager.Layers.IgnoreRaycast : LayerManager.Layers.Default);
				}
			}
		}
	}

	public void EnableTriggers(bool value)
	{
		Collider2D ownCollider = GetComponent<Collider2D>();
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		for (int i = 0; i < colliders.Length; i++)
		{
			// GetComponentsInChildren also returns this object's own collider, so it is skipped
			// and only the child colliders are toggled.
			if (ownCollider != colliders[i])
			{
				colliders[i].enabled = value;
			}
		}
	}

	/// <summary>
	/// This does nothing here; CharacterStanding overrides it.
	/// </summary>
	public virtual void EnableStaticIdle(bool value)
	{
	}

	public override void SendCustomData(ActionType type, Vector3 mousePos)
	{
		switch (type)
		{
		case ActionType.Down:
			m_SyncData.m_Float3Variable = mousePos;
			break;
		case ActionType.Up:
			m_SyncData.m_Float3Variable = mousePos;
			break;
		case ActionType.Hold:
			// A hold sends the current transform position, not the pointer; other action types
			// resend the previous value.
			m_SyncData.m_Float3Variable = base.transform.position;
			break;
		}
		m_SyncPosition = m_SyncData.m_Float3Variable;
		m_NetworkData.data = JsonUtility.ToJson(m_SyncData);
		// A move is sent once, so later holds don't replay it.
		m_SyncData.m_IntVariable = -1;
	}

	public override void CollectReceivedData(ActionType type, string data)
	{
		// The whole record is replaced, including the move code that OnActionStayReceived replays.
		m_SyncData = JsonUtility.FromJson<IntAndFloat3>(data);
		m_SyncPosition = m_SyncData.m_Float3Variable;
	}

	public override void OnActionStayReceived()
	{
		base.OnActionStayReceived();
		if (m_SyncData.m_IntVariable == 1)
		{
			MoveCharacterToGame(m_SyncPosition);
		}
		if (m_SyncData.m_IntVariable == 2)
		{
			MoveCharacterToGUI(m_SyncPosition);
		}
	}

	public bool IsInGameForScreenScrolling()
	{
		return m_RealyMovedToGame;
	}

	public float GetGameForScreenScrollingIntensity()
	{
		// The value ramps from 0 to 1 over 0.7 s after the last move to the game. For example,
		// 0.35 s after the move gives 0.5, and anything after 0.7 s is clamped to 1.
		return Mathf.Clamp((Time.realtimeSinceStartup - m_LastToGameTime) / 0.7f, 0f, 1f);
	}
}
