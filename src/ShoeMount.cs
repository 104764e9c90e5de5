/*
 * A mount with Left and Right child shoes. When worn, the shoes are reparented onto the
 * ShoeTrigger's legs using per-shoe local transforms. On reset they return to this object with
 * their recorded start values. Init runs once, from whichever of Start or ApplyMountVisual comes
 * first.
 */
using UnityEngine;

public class ShoeMount : Mount
{
	#region Variables
	bool m_Initialized;

	Vector3 m_LeftStartPosition;
	Vector3 m_LeftStartRotation;
	Vector3 m_LeftStartScale;
	Vector3 m_RightStartPosition;
	Vector3 m_RightStartRotation;
	Vector3 m_RightStartScale;

	public Vector3 m_LeftPosition;
	public Vector3 m_LeftRotation;
	public Vector3 m_LeftScale;

	public Vector3 m_RightPosition;
	public Vector3 m_RightRotation;
	public Vector3 m_RightScale;

	[HideInInspector]
	public Transform m_LeftShoe;
	[HideInInspector]
	public Transform m_RightShoe;

	public GameObject m_DeactivationObject;

	public AudioClip m_SlideSound;
	public bool m_EnableParticles;
	#endregion

	#region Methods
	public override void Start()
	{
		base.Start();
		if (!m_Initialized)
		{
			Init();
		}
	}

	public void Init()
	{
		// Replaces the scale Mount recorded in Awake with a fixed value, and the same value is
		// used as each shoe's start scale.
		m_InitScale = Vector3.one * 3.92f;

		// Init needs children named exactly Left and Right.
		m_LeftShoe = transform.Find("Left");
		m_RightShoe = transform.Find("Right");

		m_LeftStartPosition = m_LeftShoe.transform.localPosition;
		m_LeftStartRotation = m_LeftShoe.transform.localEulerAngles;
		m_LeftStartScale = Vector3.one * 3.92f;

		m_RightStartPosition = m_RightShoe.transform.localPosition;
		m_RightStartRotation = m_RightShoe.transform.localEulerAngles;
		m_RightStartScale = Vector3.one * 3.92f;

		m_Initialized = true;
	}


	public override void ApplyMountVisual(CharacterTrigger ct)
	{
		base.ApplyMountVisual(ct);

		// The trigger must carry a ShoeTrigger, which supplies the leg transforms.
		ShoeTrigger shoe = ct.GetComponent<ShoeTrigger>();

		if (!m_Initialized)
		{
			Init();
		}

		// The slide clip is placed on the parent's AudioSource.
		ct.m_Parent.GetComponent<AudioSource>().clip = m_SlideSound;
		EnableColliders(false);


		m_LeftShoe.SetParent(shoe.m_LeftLeg);
		m_RightShoe.SetParent(shoe.m_RightLeg);

		m_LeftShoe.transform.localPosition = m_LeftPosition;
		m_LeftShoe.transform.localEulerAngles = m_LeftRotation;
		m_LeftShoe.transform.localScale = m_LeftScale;

		m_RightShoe.transform.localPosition = m_RightPosition;
		m_RightShoe.transform.localEulerAngles = m_RightRotation;
		m_RightShoe.transform.localScale = m_RightScale;

		if (m_DeactivationObject != null) { m_DeactivationObject.SetActive(false); }

		// While the flag is false, the first mount skips the snap sound and effect and sets the
		// flag, so every later mount plays them.
		if (m_EnableParticles)
		{
			SoundManager.PlayAudio(CastleSounds.Snap);
			ParticleManager.CreateEffect(ParticleType.ClothesWear, transform.position + new Vector3(0f, -0.4f, -1f), 2f);
		}
		else
		{
			m_EnableParticles = true;
		}

		// Records this shoe on the trigger as the one currently worn.
		shoe.m_CurrentShoe = this;
	}

	public override void ResetVisual(CharacterTrigger ct)
	{
		// Does not call the base ResetVisual: only the first Collider2D is re-enabled, and
		// m_Trigger, and with it m_IsMounted, is left unchanged.
		GetComponent<Collider2D>().enabled = true;

		m_LeftShoe.SetParent(transform);
		m_RightShoe.SetParent(transform);

		m_LeftShoe.transform.localPosition = m_LeftStartPosition;
		m_LeftShoe.transform.localEulerAngles = m_LeftStartRotation;
		m_LeftShoe.transform.localScale = m_LeftStartScale;

		m_RightShoe.transform.localPosition = m_RightStartPosition;
		m_RightShoe.transform.localEulerAngles = m_RightStartRotation;
		m_RightShoe.transform.localScale = m_RightStartScale;

		transform.localScale = Vector3.one;
		transform.localEulerAngles = Vector3.zero;

		if (m_DeactivationObject != null) { m_DeactivationObject.SetActive(true); }

		// After resetting, the mount is moved 0.6 units down in world space.
		transform.position -= Vector3.up * 0.6f;
	}
	#endregion
}
