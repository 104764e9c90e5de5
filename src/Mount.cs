/*
 * A gravity object that can be worn by a character trigger. Awake records the starting local
 * rotation and scale, and Start may replace them with manual values from the DataMount parameters.
 * ApplyMountVisual stores the trigger, which makes m_IsMounted true, applies the rotation, scale
 * and position from the parameters, and turns colliders off. ResetVisual clears the trigger and
 * restores the recorded rotation and scale. Each of these two methods then raises its optional
 * extra event.
 */
using UnityEngine;

public class Mount : GravityObject
{
	#region Variables
	public ActionDelegate m_ExtraOnMountedEvent;
	public ActionDelegate m_ExtraOnUnmountedEvent;
	[HideInInspector]
	public CharacterTrigger m_Trigger;
	/// <summary>
	/// Rotation and scale that ResetVisual restores; they are filled in Awake and can be overridden
	/// in Start, so Start must run after Awake for the manual values to win.
	/// </summary>
	protected Vector3 m_InitRotation;
	protected Vector3 m_InitScale;
	#endregion
	
	#region Properties
	public DataMount m_Parameters { get { return (DataMount)m_ParameterObject; } }
	/// <summary>
	/// True exactly while a trigger is stored: ApplyMountVisual sets it and ResetVisual clears it.
	/// </summary>
	public bool m_IsMounted { get { return m_Trigger != null; } }
	#endregion

	#region Method

	void Awake()
	{
		m_InitRotation = transform.localEulerAngles;
		m_InitScale = transform.localScale;		
	}
	
	public override void Start()
	{
		base.Start();

		if (m_Parameters.m_UseManualInitScale)
		{
			m_InitScale = m_Parameters.m_ManualInitScale;
		}

		if (m_Parameters.m_UseManualInitRotation)
		{
			m_InitRotation = m_Parameters.m_ManualInitRotation;
		}
	}
	
	protected override void SetPressedLayer() { SetLayer(LayerManager.Layers.MountPressed); }
	
	public virtual void SetParent(Transform t, CharacterStanding character)
	{
		// An empty custom path parents the mount to the given transform; any other path is looked
		// up under the character's own transform.
		if (m_Parameters.m_CustomParentPath == string.Empty)
		{
			transform.SetParent(t);	
		}
		else
		{
			transform.SetParent(character.transform.Find(m_Parameters.m_CustomParentPath));	
		}
	}
	
	public virtual bool CanMount(CharacterTrigger ct)	{ return true; }
	
	public virtual void ResetVisual(CharacterTrigger ct)
	{	
		
		// The tween check runs before m_Trigger is cleared, so the rotation tween is disabled only
		// when the mount was actually worn.
		if (m_Trigger &&GetComponent<TweenRotation>())
		{
			GetComponent<TweenRotation>().enabled=false;
		}
		
		m_Trigger = null;
		
		transform.localEulerAngles = m_InitRotation;
		transform.localScale = m_InitScale;
		
		EnableColliders(true);
		
		if (m_ExtraOnUnmountedEvent != null)
		{
			m_ExtraOnUnmountedEvent();
		}
	}
	
	public virtual void ApplyMountVisual(CharacterTrigger ct)
	{
		m_Trigger = ct;

		if (m_Trigger && GetComponent<TweenRotation>())
		{
			GetComponent<TweenRotation>().enabled=false;
		}
				
		transform.localEulerAngles = m_Parameters.m_Rotation;
		// Hats take the parameter scale as local scale; other mounts divide it by the parents'
		// accumulated scale. Example: parameter scale (2,2,1) with parents multiplying to
		// (0.5,0.5,1) gives a local scale of (4,4,1).
		transform.localScale = ct.m_AvailableTypes.Contains(MountType.Hat) ? m_Parameters.m_Scale : DivideVector(m_Parameters.m_Scale, GetLossyScale());
		transform.localPosition = m_Parameters.m_Position;

		// Only for a Character parent: its size replaces the position that was just set.
		if(m_Parameters.m_UsePositionByScale && ct.m_Parent is Character)
		{
			switch(((Character)ct.m_Parent).m_Size)
			{
				case CharacterSize.Small:
					transform.localPosition = m_Parameters.m_DwarfPosition;
				break;
				case CharacterSize.Normal:
					transform.localPosition = m_Parameters.m_Position;
				break;
				case CharacterSize.Big:
					transform.localPosition = m_Parameters.m_GiantPosition;
				break;
			}
			
		}

		EnableColliders(false);
			
		if (m_ExtraOnMountedEvent != null)
		{
			m_ExtraOnMountedEvent();
		}
	}
	
	public virtual void MountSound()
	{
		if (m_Parameters.m_SoundType.m_SoundEnum != CastleSounds.Null)
		{
			SoundManager.PlayAudio(m_Parameters.m_SoundType.m_SoundEnum);
		}
	}
	
	public virtual void MountEffect()
	{
		if (m_Parameters.m_EffectType != ParticleType.Null)
		{
			ParticleManager.CreateEffect(	m_Parameters.m_EffectType, transform.position + new Vector3(0f,0f,-0.1f), 2f);
		}
	}
	
	protected void EnableColliders(bool value)
	{
		// Colliders are toggled only on mounts that cannot be unmounted; all other mounts keep
		// their colliders as they are.
		if (!m_Parameters.m_CanUnmount)
		{
			Collider2D[] cArray = GetComponents<Collider2D>();
			for (int i=0;i<cArray.Length;i++)
			{
				cArray[i].enabled = value;
			}
		}
	}
	
	protected Vector3 GetLossyScale()
	{
		Vector3 result = Vector3.one;
		// Multiplies the x and y local scales of every ancestor, while z stays 1, so DivideVector
		// leaves the z component unchanged.
		for (Transform t=transform.parent;t!=null;t=t.parent) 
		{ 
			result = new Vector3(result.x * t.localScale.x, result.y * t.localScale.y, result.z);
		}
		return result;
	}
	
	protected Vector3 DivideVector(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}
	#endregion
}
