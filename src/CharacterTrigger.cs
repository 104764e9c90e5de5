/*
 * Lets a character body part pick up Mount items. When a pressed mount of an allowed type overlaps
 * the trigger, a release handler is attached, so letting go swaps out any mount of the same type
 * and mounts the new one. Mounting reparents the item, turns off its gravity and ordering, and
 * stores it by type in m_MountedObjects; pressing it again unmounts it onto the current floor.
 * GetState saves mounted items as registered object IDs, and PreApplyState followed by ApplyState
 * clears and remounts them. IntAndFloat3 is the serializable record CharacterInGUI uses for
 * network sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class IntAndFloat3
{
	public float3 m_Float3Variable = new float3();

	/// <summary>
	/// A value of -1 means no move is waiting to be sent.
	/// </summary>
	public int m_IntVariable = -1;
}

public class CharacterTrigger : InteractableObject, IDataLoader
{
	public Mount m_StartingMount;

	[HideInInspector]
	public CharacterStanding m_Parent;

	public Dictionary<MountType, Mount> m_MountedObjects = new Dictionary<MountType, Mount>();

	public List<MountType> m_AvailableTypes = new List<MountType>();

	private bool m_Enabled = true;

	/// <summary>
	/// This timer makes OnTriggerStay2D re-run the enter check every 0.5 s.
	/// </summary>
	private float m_Timer = 0.5f;

	private bool m_StateApplied;

	private void Awake()
	{
		LayerManager.SetLayer(base.gameObject, LayerManager.Layers.CharacterTrigger);
	}

	public override void Start()
	{
		base.Start();
		// A restored state, applied before Start, already holds what the character had.
		if (m_StartingMount != null && !m_StateApplied)
		{
			Mount(m_StartingMount, false);
		}
	}

	protected virtual bool CanMount(Mount mount)
	{
		// A mount qualifies only while it is held, its type is listed, and it accepts this
		// trigger.
		if (!mount.m_Pressed)
		{
			return false;
		}
		if (!m_AvailableTypes.Contains(mount.m_Parameters.m_Type))
		{
			return false;
		}
		if (!mount.CanMount(this))
		{
			return false;
		}
		return true;
	}

	protected virtual void AddMountDelegate(Mount mount)
	{
		// The handler is keyed by this trigger's object, so OnTriggerExit2D can remove it when the
		// mount leaves.
		mount.AddEvent(ActionType.Up, base.gameObject, delegate
		{
			// The mount of the same type is removed first, because m_MountedObjects allows one
			// mount per type and Add throws on a duplicate.
			RemoveCurrentMount(GetMountByType(mount.m_Parameters.m_Type));
			Mount(mount);
		});
	}

	public virtual void Mount(Mount mount, bool useEffects = true)
	{
		mount.RemoveEvent(ActionType.Up, base.gameObject);
		mount.EnableGravity(false);
		mount.EnableOrder(false);
		mount.SetParent(base.transform, m_Parent);
		m_MountedObjects.Add(mount.m_Parameters.m_Type, mount);
		mount.ApplyMountVisual(this);
		if (useEffects)
		{
			mount.MountSound();
			mount.MountEffect();
			if (mount.m_Parameters.m_Emotion != 0)
			{
				m_Parent.m_Emotions.PlayFacialExpressionDelayed(mount.m_Parameters.m_Emotion);
			}
		}
		// Pressing a mounted item afterwards unmounts it.
		mount.AddEvent(ActionType.Down, mount.gameObject, delegate
		{
			UnMount(mount);
		});
	}

	public virtual void UnMount(Mount mount, bool force = false)
	{
		// Items with m_CanUnmount false stay mounted unless forced, as PreApplyState does.
		if (!mount.m_Parameters.m_CanUnmount && !force)
		{
			return;
		}
		mount.RemoveEvent(ActionType.Down, mount.gameObject);
		// The item is dropped onto the character's floor and reparented to the current floor
		// object.
		mount.m_Floor = m_Parent.m_Floor;
		mount.transform.SetParent(CameraControll.CallGetCurrentFloorObject().transform);
		mount.EnableGravity(true);
		mount.EnableOrder(true);
		mount.ResetVisual(this);
		m_MountedObjects.Remove(mount.m_Parameters.m_Type);
		m_Parent.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);
	}

	public virtual void RemoveCurrentMount(Mount mount, bool callFromSelf = true)
	{
		if (!(mount == null))
		{
			UnMount(mount);
			mount.ApplyGravity(false);
			if (!mount.m_Parameters.m_DisabledGravity)
			{
				TweenMountDown(mount, Vector3.zero);
			}
		}
	}

	public virtual void TweenMountDown(Mount mount, Vector3 offset)
	{
		// The tween target uses the mount's x, and a point 0.1 units in front of the character's
		// position. Y drops by the distance of a 100-unit downward ray using the mount's gravity
		// mask, then by the mount's bottom centre. For example, parent y 2, hit distance 1.5 and
		// bottom 0.2 give y 0.3. A miss leaves the distance at 0.
		Vector3 target = m_Parent.transform.position - Vector3.forward * 0.1f;
		target.x = mount.transform.position.x;
		RaycastHit2D raycastHit2D = Physics2D.Raycast(target, Vector2.down, 100f, (int)mount.m_GravityObject.m_Parameters.m_Mask);
		target.y -= raycastHit2D.distance;
		target.y -= mount.m_Bottom.m_Center.y;
		// If the trigger is below the floor rect, the target is clamped to 0.2 above it; gravity
		// resumes after the 0.2 s tween.
		if (base.transform.position.y < CameraControll.CallGetCurrentFloorRect().y)
		{
			target.y = CameraControll.CallGetCurrentFloorRect().y + 0.2f;
		}
		TweenPosition.Begin(mount.gameObject, 0.2f, target, mount.transform.position + offset, delegate
		{
			mount.m_GravityObject.ApplyGravity();
		}, UITweener.Method.EaseOut);
	}

	public void Enable(bool value)
	{
		m_Enabled = value;
	}

	public Mount GetMountByType(MountType type)
	{
		if (!m_MountedObjects.ContainsKey(type))
		{
			return null;
		}
		return m_MountedObjects[type];
	}

	public override string GetState()
	{
		IntListVariable data = new IntListVariable();
		for (int i = 0; i < m_MountedObjects.Keys.Count; i++)
		{
			// Entries are saved in the dictionary's enumeration order.
			data.m_IntListValue.Add(RegisterManager.GetRegisteredObjectID(m_MountedObjects.ElementAt(i).Value.gameObject));
		}
		return JsonUtility.ToJson(data);
	}

	public override void PreApplyState()
	{
		// Force-removes items before a saved state is applied, walking backwards as each removal
		// shrinks the dictionary.
		m_StateApplied = true;
		// Removals are forced and made backwards, because each UnMount shrinks the dictionary.
		for (int i = m_MountedObjects.Keys.Count - 1; i >= 0; i--)
		{
			UnMount(m_MountedObjects.ElementAt(i).Value, true);
		}
	}

	public override void ApplyState(string json)
	{
		IntListVariable intListVariable = JsonUtility.FromJson<IntListVariable>(json);
		for (int i = 0; i < intListVariable.m_IntListValue.Count; i++)
		{
			// Each ID must resolve to a registered object with a Mount; restoring plays no sound
			// or effects.
			Mount(RegisterManager.GetRegisteredObject(intListVariable.m_IntListValue[i]).GetComponent<Mount>(), false);
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		// Nothing is offered while the character itself is being dragged.
		if (!m_Enabled || m_Parent.m_Pressed)
		{
			return;
		}
		Mount[] mounts = c.GetComponents<Mount>();
		for (int i = 0; i < mounts.Length; i++)
		{
			if (CanMount(mounts[i]))
			{
				AddMountDelegate(mounts[i]);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D c)
	{
		if (m_Enabled && !m_Parent.m_Pressed)
		{
			Mount[] mounts = c.GetComponents<Mount>();
			for (int i = 0; i < mounts.Length; i++)
			{
				mounts[i].RemoveEvent(ActionType.Up, base.gameObject);
			}
		}
	}

	private void OnTriggerStay2D(Collider2D c)
	{
		if (m_Timer < 0f)
		{
			OnTriggerEnter2D(c);
			m_Timer = 0.5f;
		}
		else
		{
			// The fixed step is used because stay callbacks run in the physics update.
			m_Timer -= Time.fixedDeltaTime;
		}
	}
}
