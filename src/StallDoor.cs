/*
 * Door that swings open or shut on each press by playing its rotation tween forward or backward,
 * with an open or close sound. The open flag is saved and restored as JSON. Restoring jumps the
 * tween to its end and plays no sound. Optionally the first child, the handle, is hidden once the
 * tween is more than 60% through.
 */
using UnityEngine;


public class StallDoor : InteractableObject
{
    #region Serialzed variables
	public bool m_HideHandle = false;
	public SoundType m_OpenSound, m_CloseSound;
	#endregion

	#region Variables
	/// <summary>
	/// This flag is the only saved state; false is the closed side, and the first press flips it to
	/// true and plays the open sound.
	/// </summary>
	BoolVariable m_TweenToOpen = new BoolVariable();
	#endregion

	#region Components
	TweenRotation m_RotateTween { get { return Get<TweenRotation>(1); } }
	Transform m_Handle { get { return Get<Transform>(2); } }
	#endregion 

	#region Action Functions
	public override void ActionDown(Vector3 mousePosition)
	{
        base.ActionDown(mousePosition);

        AnalyticsManager.Instance.SingleTimeObject("Bathroom_wardrobe_revealed");

        m_TweenToOpen.m_BoolValue = !m_TweenToOpen.m_BoolValue;

		// The flipped flag selects the play direction, so a press in mid-swing reverses from where
		// the tween is.
		m_RotateTween.Play(m_TweenToOpen.m_BoolValue);		

		SoundManager.PlayAudio(m_TweenToOpen.m_BoolValue ? m_OpenSound.m_SoundEnum : m_CloseSound.m_SoundEnum);
	}

	public void Update()
	{
		// This runs every frame: at a tweenFactor of 0.6 or below the handle shows, and at 0.7 it
		// is hidden.
		if(m_HideHandle)
		{ m_Handle.gameObject.SetActive(m_RotateTween.tweenFactor > 0.6f ? false : true); }
	}
    #endregion

    #region Data Serialisation
	public override string GetState()
	{
		return JsonUtility.ToJson(m_TweenToOpen);
	}

	public override void ApplyState(string json)
	{
		m_TweenToOpen = JsonUtility.FromJson<BoolVariable>(json);
 
		// Sets the tween straight to factor 1 or 0 instead of playing it, so a loaded door appears
		// already open or closed.
		m_RotateTween.ApplyPosition(m_TweenToOpen.m_BoolValue ? 1 : 0);
    }

    public override void OnActionDownReceived()
    {
        base.OnActionDownReceived();
    }
    #endregion

    #region Init
    public override void InitComponents()
    {
        base.InitComponents();

		m_Components.Add(1, GetComponent<TweenRotation>());

		// The handle is taken to be the first child of this object.
		m_Components.Add(2, transform.GetChild(0));
	}
    #endregion
}
