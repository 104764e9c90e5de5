/*
 * Drives a clothed, resizable standing character. Start initializes the parameters, picks a random
 * idle animation, applies the starting lower garment and spawns a hidden copy of that garment as a
 * child, which fills both the upper and lower slots. Size is an enum kept in m_CharacterSize.
 * ChangeCharacterSize steps that enum, spawns a resize particle and tweens the scale. The wetness
 * effect reads the same size to shape its particles. The Odin buttons let the inspector rerun
 * initialization, reapply clothes and preview each facial expression.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class Character : CharacterStanding
{
    public CharacterClothes m_Clothes;

    [HideInInspector]
    public GameObject m_LowerPart;
    [HideInInspector]
    public GameObject m_UpperPart;

    /// <summary>
    /// -1 means the slot is empty, and CharacterClothes.ApplyClothes skips any slot that holds -1.
    /// </summary>
    [HideInInspector]
    public int m_ClothesUpperID = -1;

    [HideInInspector]
    public int m_ClothesLowerID = -1;

    /// <summary>
    /// Uniform scale factors for each size. GetCharacterSize and ChangeCharacterSize map
    /// CharacterSize values to them.
    /// </summary>
    public const float m_CharacterSizeSmall = 0.65f;
    public const float m_CharacterSizeNormal = 1f;
    public const float m_CharacterSizeBig = 1.35f;

    CharacterSize m_CharacterSize = CharacterSize.Normal;

    /// <summary>
    /// Overrides the inherited foam size with a constant 1.
    /// </summary>
    protected override int m_FoamSize
    {
        get
        {
            return 1;
        }
    }

    public float m_SizeDuration = 3f;

    public override void Start()
    {
        base.Start();
        m_Parameters.InitializeCharacter(this);

        m_Clothes = new CharacterClothes(this);

        // Random.Range with int arguments excludes the upper bound, so the idle index is 0 to 5.
        m_IdleIndex = Random.Range(0, 6);
        m_Animator.SetInteger("IdleIndex", this.m_IdleIndex);
        m_Animator.SetInteger("DanceIndex", m_Parameters.m_DanceIndex);

        m_ClothesLowerID = m_Parameters.m_InitialClothesID;
        // At this point m_LowerPart and m_UpperPart still hold whatever they had before Start,
        // because the garment object is created only below.
        m_Clothes.ApplyClothes();

        // Looks up the starting garment's name and prefab, then instantiates it under this
        // character at its position. The copy is named after the prefab entry and hidden, and the
        // same instance fills both part slots.
        var clothName = ClothesManager.CallGetNameByID(m_ClothesLowerID);
        var clothGo = ClothesManager.m_Instance.GetObject(clothName);

        var cloth = Instantiate(clothGo, transform.position, Quaternion.identity, transform);
        cloth.name = clothName;

        cloth.SetActive(false);
        m_LowerPart = cloth;
        m_UpperPart = cloth;
    }

    /// <summary>
    /// Inspector buttons that rerun parameter initialization and clothes application by hand.
    /// </summary>
    [Button("init")]
    public void init()
    {
        m_Parameters.InitializeCharacter(this);
    }

    [Button("clothes")]
    public void cloth()
    {
        m_Clothes.ApplyClothes();
    }

    public float GetCharacterSize()
    {
        // Any value outside the three sizes falls back to the normal factor, 1.
        switch (m_Size)
        {
            case CharacterSize.Small:
                return m_CharacterSizeSmall;
            case CharacterSize.Normal:
                return m_CharacterSizeNormal;
            case CharacterSize.Big:
                return m_CharacterSizeBig;
            default:
                return m_CharacterSizeNormal;
        }
    }

    /// <summary>
    /// change shifts the enum by its integer value with no clamping. For example, Normal with +1
    /// gives Big and a target scale of 1.35. The switch below reads the size after this update. A
    /// positive change spawns the grow particle, and zero or a negative change spawns the shrink
    /// one.
    /// </summary>
    public void ChangeCharacterSize(int change, Transform book)
    {
        m_Size = (CharacterSize)((int)m_Size + change);

        GameObject go = ParticleManager.CreateEffect(change > 0 ? ParticleType.ResizeToBig : ParticleType.ResizeToSmall, new Vector3(0,0,0.5f), transform, 6f);
        // The particle first copies the character's scale. The switch then overwrites it with the
        // target size, keeping z at 0.05.
        go.transform.localScale = transform.localScale;

        switch (m_CharacterSize)
        {
            case CharacterSize.Small:
                go.transform.localScale = new Vector3(m_CharacterSizeSmall, m_CharacterSizeSmall, 0.05f);

                // Starts a 3 second scale tween with the size's target vector, the current local
                // scale and the scale curve from the parameters. The completion callback only
                // logs.
                TweenScaleWithIgnore.Begin(gameObject, book, 3f, new Vector3(m_CharacterSizeSmall, m_CharacterSizeSmall, 0.05f), transform.localScale, m_Parameters.m_ScaleCurve, () =>
                {
                    Debug.Log("Ended");
                });
                break;
            case CharacterSize.Normal:
                go.transform.localScale = new Vector3(m_CharacterSizeNormal, m_CharacterSizeNormal, 0.05f);
                TweenScaleWithIgnore.Begin(gameObject, book, 3f, new Vector3(m_CharacterSizeNormal, m_CharacterSizeNormal, 0.05f), transform.localScale, m_Parameters.m_ScaleCurve, () =>
                {
                    Debug.Log("Ended");
                });
                break;
            case CharacterSize.Big:
                go.transform.localScale = new Vector3(m_CharacterSizeBig, m_CharacterSizeBig, 0.05f);
                TweenScaleWithIgnore.Begin(gameObject, book, 3f, new Vector3(m_CharacterSizeBig, m_CharacterSizeBig, 0.05f), transform.localScale, m_Parameters.m_ScaleCurve, () =>
                {
                    Debug.Log("Ended");
                });
                break;
        }
    }

    /// <summary>
    /// Public accessor over m_CharacterSize. Writing it does not rescale the object; only
    /// ChangeCharacterSize does.
    /// </summary>
    public CharacterSize m_Size
    {
        set
        {
            m_CharacterSize = value;
        }
        get
        {
            return m_CharacterSize;
        }
    }

    /// <summary>
    /// Each inspector button plays one expression at once through the emotions object, with the
    /// default color, no loop and no callback.
    /// </summary>
    [ButtonAttribute("Play smile")]
    public void PlaySmile()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Smile);
    }
    [ButtonAttribute("Play open")]
    public void PlayOpen()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Open);
    }
    [ButtonAttribute("Play eat")]
    public void PlayEat()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Eat);
    }
    [ButtonAttribute("Play laugh")]
    public void PlayLaugh()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Laugh);
    }
    [ButtonAttribute("Play wow")]
    public void PlayWow()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Wow);
    }
    [ButtonAttribute("Play mad")]
    public void PlayMad()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Mad);
    }

    [ButtonAttribute("Play Talk")]
    public void PlayTalk()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Talk);
    }

    [ButtonAttribute("Play Warcry")]
    public void PlayWarCry()
    {
        this.m_Emotions.PlayFacialExpressionFast(ExpressionType.Warcry);
    }

    /// <summary>
    /// Attaches a wet particle effect to the Body1/Spine1 child and fits its emitter shape and
    /// particle lifetime to the current size. Small narrows the shape and shortens the lifetime to
    /// 1. Big makes the shape taller than normal.
    /// </summary>
    protected override void CreateWetnessEffect()
    {
        m_WetEffect = ParticleManager.CreateEffect(ParticleType.WetParticle, new Vector3(0f, 0.346f, -0.01f), Vector3.one, transform.Find("Body1/Spine1"), -1f);
        // ParticleSystem module structs write through to their system, so assigning shape.scale
        // and main.startLifetime below changes the live effect.
        var shape = m_WetEffect.GetComponent<ParticleSystem>().shape;
        var main = m_WetEffect.GetComponent<ParticleSystem>().main;
        switch (m_Size)
        {
            case CharacterSize.Small:
                shape.scale = new Vector3(0.27928f, 0.53537f, 0.01f);
                main.startLifetime = 1f;
                break;
            case CharacterSize.Normal:
                shape.scale = new Vector3(0.62879f, 0.53537f, 0.01f);
                main.startLifetime = 1.6f;

                break;
            case CharacterSize.Big:
                shape.scale = new Vector3(0.62879f, 0.85304f, 0.01f);
                main.startLifetime = 1.6f;

                break;
        }
    }

}
