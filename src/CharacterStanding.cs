/*
 * A standing character built on CharacterInGUI. InitComponents registers body parts, limb sprites,
 * four CharacterTrigger slots and the box collider in m_Components under fixed integer keys, and
 * the properties read them back by the same keys. Awake points every child CharacterTrigger at
 * this character, Start flattens the z scale unless it is locked and creates the dragging and
 * emotion helpers, and OnEnable pushes the idle and dance indices to the animator. Pointer input
 * fades a CharacterDragging animator layer weight in and out and stops or restarts the bow
 * animation through ArrowAUM. Foam and wetness particle effects are attached to named spine bones.
 */
using System;
using System.Linq;
using SVGImporter;
using UnityEngine;

public class CharacterStanding : CharacterInGUI
{
	private GameObject[] m_FoamEffect;

	private CharacterDragging m_Dragging;

	public bool m_LockedAnimation;

	public int m_IdleIndex;

	/// <summary>
	/// When this is set before Start, the z scale is left as it is.
	/// </summary>
	protected bool m_ZetLock;

	public void LockZet(bool locked)
	{
		m_ZetLock = locked;
	}

	public bool GetLockZet()
	{
		return m_ZetLock;
	}

	public bool m_IsFoamed
	{
		get
		{
			// The character counts as foamed exactly while the effect array exists; SetFoamed sets
			// it to null on removal.
			return m_FoamEffect != null && m_FoamEffect.Length > 0;
		}
	}

	protected virtual int m_FoamSize
	{
		get
		{
			// This is the uniform scale multiplier for each foam effect, and subclasses can
			// override it.
			return 2;
		}
	}

	public Transform m_BodySkin
	{
		get
		{
			// Each key must match InitComponents. Keys 81, 101, 121 and 141 are the third segments
			// of the limbs stored at 8, 10, 12 and 14.
			return Get<Transform>(2);
		}
	}

	public Transform m_BodySprite
	{
		get
		{
			return Get<Transform>(3);
		}
	}

	public Transform m_BodySprite2
	{
		get
		{
			return Get<Transform>(4);
		}
	}

	public Transform m_Skirt
	{
		get
		{
			return Get<Transform>(5);
		}
	}

	public Transform m_SkirtBone
	{
		get
		{
			return Get<Transform>(6);
		}
	}

	public Transform m_LegRightSprite1
	{
		get
		{
			return Get<Transform>(7);
		}
	}

	public Transform m_LegRightSprite2
	{
		get
		{
			return Get<Transform>(8);
		}
	}

	public Transform m_LegRightSprite3
	{
		get
		{
			return Get<Transform>(81);
		}
	}

	public Transform m_LegLeftSprite1
	{
		get
		{
			return Get<Transform>(9);
		}
	}

	public Transform m_LegLeftSprite2
	{
		get
		{
			return Get<Transform>(10);
		}
	}

	public Transform m_LegLeftSprite3
	{
		get
		{
			return Get<Transform>(101);
		}
	}

	public Transform m_ArmLeftSprite1
	{
		get
		{
			return Get<Transform>(11);
		}
	}

	public Transform m_ArmLeftSprite2
	{
		get
		{
			return Get<Transform>(12);
		}
	}

	public Transform m_ArmLeftSprite3
	{
		get
		{
			return Get<Transform>(121);
		}
	}

	public Transform m_ArmRightSprite1
	{
		get
		{
			return Get<Transform>(13);
		}
	}

	public Transform m_ArmRightSprite2
	{
		get
		{
			return Get<Transform>(14);
		}
	}

	public Transform m_ArmRightSprite3
	{
		get
		{
			return Get<Transform>(141);
		}
	}

	public CharacterTrigger m_RightTrigger
	{
		get
		{
			return Get<CharacterTrigger>(15);
		}
	}

	public CharacterTrigger m_LeftTrigger
	{
		get
		{
			return Get<CharacterTrigger>(16);
		}
	}

	public CharacterTrigger m_LeftLegTrigger
	{
		get
		{
			return Get<CharacterTrigger>(17);
		}
	}

	public CharacterTrigger m_BodyTrigger
	{
		get
		{
			return Get<CharacterTrigger>(18);
		}
	}

	public BoxCollider2D m_Collider
	{
		get
		{
			return Get<BoxCollider2D>(19);
		}
	}

	public DataCharacter m_Parameters
	{
		get
		{
			// The direct cast throws if the parameter object is not a DataCharacter.
			return (DataCharacter)m_ParameterObject;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Start assigns m_Emotions, and Unity runs it after the first OnEnable, so the null check
		// guards that first call.
		if (m_Emotions != null)
		{
			StartCoroutine(((CharacterEmotions)m_Emotions).InitEyeBlinking());
		}
		m_Animator.SetInteger("IdleIndex", m_IdleIndex);
		m_Animator.SetInteger("DanceIndex", m_Parameters.m_DanceIndex);
		// Panel characters use the static idle, which sets IdleIndex to -1.
		if (m_InGUI)
		{
			EnableStaticIdle(true);
		}
	}

    private void Awake()
    {
        // Awake runs before any Start, so each trigger already has m_Parent when its own Start
        // mounts a starting item through SetParent.
        GetComponentsInChildren<CharacterTrigger>().ToList().ForEach(delegate (CharacterTrigger x)
        {
            x.m_Parent = this;
        });
    }

    public override void Start()
	{
		if (!m_ZetLock)
		{
			Vector3 localScale = base.transform.localScale;
			// The z scale is flattened to 0.05 unless LockZet(true) was called before Start.
			localScale.z = 0.05f;
			base.transform.localScale = localScale;
		}
		base.Start();
		// The helpers are created after base.Start, and ActionStay and MoveCharacterToGame depend
		// on them.
		m_Dragging = new CharacterDragging(this);
		m_Emotions = new CharacterEmotions(this);
		if (m_InGUI)
		{
			EnableStaticIdle(true);
		}
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		if (!m_InGUI)
		{
			// StopAllCoroutines stops every coroutine this behaviour runs, so a fade already in
			// progress is cancelled before the fade to 1 starts.
			StopAllCoroutines();
			StartCoroutine(m_Dragging.MoveToLayerWeight(1f));
		}
		ArrowAUM.StopBowShootAnimationIfNeeded(this);
	}

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);
		m_Dragging.ProcessDragging();
	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);
		// On release, the drag layer fades back to 0 after any running coroutines are cancelled.
		StopAllCoroutines();
		StartCoroutine(m_Dragging.MoveToLayerWeight(0f));
		ArrowAUM.StartBowShootAnimationIfNeeded(this);
	}

	protected override void MoveCharacterToGame(Vector3 mousePosition)
	{
		base.MoveCharacterToGame(mousePosition);
		// Leaving the panel starts a fade to 1 without stopping other coroutines.
		StartCoroutine(m_Dragging.MoveToLayerWeight(1f));
	}

	public override void OnActionStayReceived()
	{
		base.OnActionStayReceived();
		// On the receiving side, dragging is processed only after the character has moved to the
		// game.
		if (m_MovedToGame)
		{
			m_Dragging.ProcessDragging();
		}
	}

	public override void SetDance(InstrumentAM instrument, bool value)
	{
		base.SetDance(instrument, value);
		// The character dances only while it has at least one instrument and nothing is mounted on
		// the left leg. While dancing, IdleIndex is -1; otherwise it returns to m_IdleIndex.
		bool dancing = m_Instruments.Count > 0 && m_LeftLegTrigger.m_MountedObjects.Values.Count == 0;
		m_Animator.SetInteger("IdleIndex", (!dancing) ? m_IdleIndex : (-1));
		m_Animator.SetBool("Dance", dancing);
	}

	public override void EnableStaticIdle(bool value)
	{
		// true sets IdleIndex to -1 with IdleStatic on, and false restores m_IdleIndex.
		m_Animator.SetInteger("IdleIndex", (!value) ? m_IdleIndex : (-1));
		m_Animator.SetBool("IdleStatic", value);
	}

	protected override void CreateWetnessEffect()
	{
		// The wet particles hang from Spine1, and their emitter shape and lifetime are overridden
		// after creation.
		m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(0f, 0.346f, -0.01f), Vector3.one, base.transform.Find("Body1/Spine1"));
		ParticleSystem.ShapeModule shape = m_WetEffect.GetComponent<ParticleSystem>().shape;
		ParticleSystem.MainModule main = m_WetEffect.GetComponent<ParticleSystem>().main;
		shape.scale = new Vector3(1.17f, 0.85304f, 0.01f);
		main.startLifetime = 1.6f;
	}

	public void SetFoamed(bool value)
	{
		// Creating effects only when not already foamed keeps repeated calls from stacking them.
		// There are four effects, one each on Body1, Spine1, Spine2 and Spine3, each scaled by
		// m_FoamSize.
		if (value && !m_IsFoamed)
		{
			m_FoamEffect = new GameObject[4]
			{
				ParticleManager.CreateEffect(ParticleType.FoamParticles, new Vector3(0f, 0f, -0.1f), Vector3.one * m_FoamSize, base.transform.Find("Body1"), -1f),
				ParticleManager.CreateEffect(ParticleType.FoamParticles, new Vector3(0f, 0f, -0.1f), Vector3.one * m_FoamSize, base.transform.Find("Body1/Spine1"), -1f),
				ParticleManager.CreateEffect(ParticleType.FoamParticles, new Vector3(0f, 0f, -0.1f), Vector3.one * m_FoamSize, base.transform.Find("Body1/Spine1/Spine2"), -1f),
				ParticleManager.CreateEffect(ParticleType.FoamParticles, new Vector3(0f, 0f, -0.1f), Vector3.one * m_FoamSize, base.transform.Find("Body1/Spine1/Spine2/Spine3"), -1f)
			};
		}
		if (!value && m_FoamEffect != null)
		{
			for (int i = 0; i < m_FoamEffect.Length; i++)
			{
				// Emission stops at once, but each object is destroyed 6 s later, so particles
				// already emitted keep playing until then.
				m_FoamEffect[i].GetComponent<ParticleSystem>().EnableEmission(false);
				UnityEngine.Object.Destroy(m_FoamEffect[i], 6f);
			}
			m_FoamEffect = null;
		}
	}

	public override void InitComponents()
	{
		base.InitComponents();
		// Dictionary.Add throws on a duplicate key, so the base keys must not overlap these. Every
		// path must exist, because GetComponent on a missing trigger path throws.
		m_Components.Add(2, base.transform.Find("Body0"));
		m_Components.Add(3, base.transform.Find("Body1/BodySprite"));
		m_Components.Add(4, base.transform.Find("Body1/BodySprite2"));
		m_Components.Add(5, base.transform.Find("Skirt"));
		m_Components.Add(6, base.transform.Find("Body1/SkirtBody"));
		m_Components.Add(7, base.transform.Find("Body1/RightLeg1 1/RightSprite1"));
		m_Components.Add(8, base.transform.Find("Body1/RightLeg1 1/RightLeg2 1/RightSprite2"));
		m_Components.Add(81, base.transform.Find("Body1/RightLeg1 1/RightLeg2 1/RightLeg3 1/RightSprite3"));
		m_Components.Add(9, base.transform.Find("Body1/LeftLeg1 1/LeftSprite1"));
		m_Components.Add(10, base.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftSprite2"));
		m_Components.Add(101, base.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1/LeftSprite3"));
		m_Components.Add(11, base.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftSprite1"));
		m_Components.Add(12, base.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftSprite2"));
		m_Components.Add(121, base.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1/LeftSprite3"));
		m_Components.Add(13, base.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightSprite1"));
		m_Components.Add(14, base.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightSprite2"));
		m_Components.Add(141, base.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1/RightSprite3"));
		m_Components.Add(15, base.transform.Find("Body1/Spine1/Spine2/Spine3/RightArm1 1/RightArm2 1/RightArm3 1").GetComponent<CharacterTrigger>());
		m_Components.Add(16, base.transform.Find("Body1/Spine1/Spine2/Spine3/LeftArm1 1/LeftArm2 1/LeftArm3 1").GetComponent<CharacterTrigger>());
		m_Components.Add(17, base.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1").GetComponent<CharacterTrigger>());
		m_Components.Add(18, base.transform.Find("Body1/BodyTrigger").GetComponent<CharacterTrigger>());
		m_Components.Add(19, GetComponent<BoxCollider2D>());
	}
}
