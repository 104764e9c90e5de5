/*
 * A body trigger that also drives a hand-reach animation. An entering AnimatingMount becomes the
 * hand target, and Update eases the arm layer weights toward 0.5 while that target is held within
 * 0.5 units. The weight returns to 0 beyond 1 unit, on release, or once anything is mounted on the
 * body. Between 0.5 and 1 unit the previous target is kept. Removing a body mount also clears both
 * arm triggers.
 */
using System.Linq;
using UnityEngine;

public class CharacterTriggerBody : CharacterTrigger
{
	public Mount m_HandTarget;

	private float m_CurrentHandWeight;

	private float m_HandWeightTarget;

	private CharacterTrigger m_LeftTrigger
	{
		get
		{
			return Get<CharacterTrigger>(1);
		}
	}

	private CharacterTrigger m_RightTrigger
	{
		get
		{
			return Get<CharacterTrigger>(2);
		}
	}

	public override void RemoveCurrentMount(Mount nextMount = null, bool callFromSelf = true)
	{
		base.RemoveCurrentMount(nextMount);
		if (nextMount != null && !(nextMount is AnimatingMount))
		{
			m_HandTarget = null;
			m_HandWeightTarget = 0f;
		}
		// Arm triggers are cleared backwards because each removal shrinks their dictionaries.
		if (callFromSelf)
		{
			for (int i = m_LeftTrigger.m_MountedObjects.Values.Count - 1; i >= 0; i--)
			{
				Mount leftMount = m_LeftTrigger.m_MountedObjects.ElementAt(i).Value;
				m_LeftTrigger.RemoveCurrentMount(leftMount, false);
			}
			for (int j = m_RightTrigger.m_MountedObjects.Values.Count - 1; j >= 0; j--)
			{
				Mount rightMount = m_RightTrigger.m_MountedObjects.ElementAt(j).Value;
				m_RightTrigger.RemoveCurrentMount(rightMount, false);
			}
		}
	}

	protected override void AddMountDelegate(Mount mount)
	{
		if (mount is AnimatingMount)
		{
			m_HandTarget = mount;
		}
		base.AddMountDelegate(mount);
	}

	private void Update()
	{
		if (m_MountedObjects.Count > 0)
		{
			m_HandWeightTarget = 0f;
		}
		else if (m_HandTarget != null)
		{
			if (Vector2.Distance(base.transform.position, m_HandTarget.transform.position) < 0.5f && m_HandTarget.m_Pressed)
			{
				m_HandWeightTarget = 0.5f;
			}
			if (Vector2.Distance(base.transform.position, m_HandTarget.transform.position) > 1f || !m_HandTarget.m_Pressed)
			{
				m_HandWeightTarget = 0f;
			}
		}
		if (m_CurrentHandWeight != m_HandWeightTarget)
		{
			// The weight moves 3 units per second, so 0 to 0.5 takes about 0.17 s.
			m_CurrentHandWeight = Mathf.MoveTowards(m_CurrentHandWeight, m_HandWeightTarget, Time.deltaTime * 3f);
			SetLayerWeight(m_CurrentHandWeight);
		}
	}

	public void SetLayerWeight(float weight)
	{
		// A layer is driven only while that arm holds nothing: layer 5 for the left arm, layer 4
		// for the right.
		if (m_LeftTrigger.m_MountedObjects.Values.Count == 0)
		{
			m_Parent.m_Animator.SetLayerWeight(5, weight);
		}
		if (m_RightTrigger.m_MountedObjects.Values.Count == 0)
		{
			m_Parent.m_Animator.SetLayerWeight(4, weight);
		}
	}

	public override void InitComponents()
	{
		base.InitComponents();
		// These keys read the parent's trigger properties, so m_Parent must already be assigned.
		m_Components.Add(1, m_Parent.m_LeftTrigger);
		m_Components.Add(2, m_Parent.m_RightTrigger);
	}
}
