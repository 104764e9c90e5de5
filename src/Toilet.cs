/*
 * Toilet lid that opens or closes when pressed or when it receives a press, unless a character is
 * snapped onto the seat. The open flag drives an animator on the parent, switches between two
 * colliders, picks the door sound, and is the state saved and restored as JSON. Enabling and
 * restoring jump the animation with a fast trigger. A press animates normally.
 */
using UnityEngine;


public class Toilet : InteractableObject
{
	#region Serialized Vars
	/// <summary>
	/// This is the lid flag; ToiletSHA reads it to refuse a snap while the lid is closed.
	/// </summary>
	public BoolVariable m_isOpen = new BoolVariable();
	#endregion

	#region Components
	Animator m_Animator { get { return Get<Animator>(1); } }
	Collider2D[] m_Colliders { get { return Get<Collider2D[]>(2); } }
	SnapperHolderAnimation m_SHA { get { return Get<SnapperHolderAnimation>(3); } }
	#endregion

	#region Unity Functions
	/// <summary>
	/// On each enable, snaps the animator to the stored lid state without a sound.
	/// </summary>
	void OnEnable()
	{
		Animate(true);
	}
	#endregion

	#region Action Functions
	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

		ToggleLid();
	}

	/// <summary>
	/// A seated character locks the lid, so the press is ignored and no sound plays.
	/// </summary>
	public void ToggleLid()
	{
		if (!IsCharSeated())
		{
			m_isOpen.m_BoolValue = !m_isOpen.m_BoolValue;

			Animate(false);

			SetCollidersToOpen(m_isOpen.m_BoolValue);

			PlaySound(m_isOpen.m_BoolValue);
		}
	}
	#endregion

	#region Animate Functions
	/// <summary>
	/// When fast is set, a FastOpen or FastClose trigger is fired before Open is set. The animator
	/// is skipped entirely while it is inactive or disabled.
	/// </summary>
	void Animate(bool fast)
	{
		if (!m_Animator.isActiveAndEnabled) return;

		if (fast) m_Animator.SetTrigger(m_isOpen.m_BoolValue ? "FastOpen" : "FastClose");

		m_Animator.SetBool("Open", m_isOpen.m_BoolValue);
	}

	void PlaySound(bool open)
	{
		SoundManager.CreateAudio(open ? CastleSounds.DoorsOpen : CastleSounds.DoorsClose);
	}
	#endregion

	#region Collider Functions
	void SetCollidersToOpen(bool open)
	{
		// Collider 0, in GetComponents order, is active while closed and collider 1 while open.
		m_Colliders[0].enabled = !open;
		m_Colliders[1].enabled = open;
	}
	#endregion

	#region Char Functions
	bool IsCharSeated()
	{
		// The seat counts as occupied when slot 0 of the snap holder is filled.
		return m_SHA.m_SnappedObjects[0] != null;
	}
	#endregion


	public override void OnActionDownReceived()
	{
		base.OnActionDownReceived();

		ToggleLid();
	}


	#region Data Serialisation
	public override string GetState()
	{
		return JsonUtility.ToJson(m_isOpen);
	}

	public override void ApplyState(string json)
	{
		m_isOpen = JsonUtility.FromJson<BoolVariable>(json);

		Animate(true);

		SetCollidersToOpen(m_isOpen.m_BoolValue);
	}
	#endregion

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();

		// The animator belongs to the parent object, not to the lid.
		m_Components.Add(1, transform.parent.GetComponent<Animator>());
		m_Components.Add(2, GetComponents<Collider2D>());
		m_Components.Add(3, GetComponent<SnapperHolderAnimation>());
	}
	#endregion

}
