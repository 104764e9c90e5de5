using UnityEngine;

public class Drawer : InteractableObject
{
	public AudioClip m_OpenSound;
	public AudioClip m_CloseSound;
	AudioSource m_Source;

	[HideInInspector]
	public bool m_IsOpened = false;
	public Vector3 m_OpenPosition = Vector3.zero;

	Vector3 m_StartPosition = Vector3.zero;
	TweenLocalPosition m_DrawerTween;

    /// <summary>
    /// The closed position is wherever the drawer sits at Start. m_OpenPosition is in local space.
    /// </summary>
    public override void Start()
    {
        base.Start();

		m_DrawerTween = GetComponent<TweenLocalPosition>();

		m_StartPosition = transform.localPosition;

		m_Source = GetComponent<AudioSource>();
    }

    public override void ActionClick(Vector3 mousePosition)
	{
		// The flag flips first, so the tween and the sound follow the new state.
		m_IsOpened = !m_IsOpened;

		ToggleDrawer(m_IsOpened);

		base.ActionClick(mousePosition);

		m_Source.clip = (m_IsOpened ? m_OpenSound  : m_CloseSound);

		m_Source.Play();
	}

	void ToggleDrawer(bool open)
	{
		m_DrawerTween.from = open ? m_StartPosition : m_OpenPosition;
		m_DrawerTween.to   = open ? m_OpenPosition  : m_StartPosition;

		// HoldParent hides only after closing finishes and shows at once on opening. The callback
		// clears itself, and opening drops it so a quick reopen is not hidden.
		if(!open) m_DrawerTween.onFinished = () => 
		{
			transform.Find("HoldParent").gameObject.SetActive(false);

			m_DrawerTween.onFinished = null;
		};
		else
		{
			m_DrawerTween.onFinished = null;
			transform.Find("HoldParent").gameObject.SetActive(true);
		}

		// Reset restarts the tween from its new start position.
		m_DrawerTween.Reset();

		m_DrawerTween.enabled = true;
	}
}
