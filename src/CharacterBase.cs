/*
 * Shared base for animated characters. It registers the Animator as component 1 and holds the
 * emotions object, the current sound object, a wetness effect and the instruments the character
 * dances to. It also remembers one animator bool so that OnEnable can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterBase : GravityObject
{
    public CharacterEmotionsBase m_Emotions;

    [HideInInspector]
    public string m_AnimationStateName = string.Empty;
    [HideInInspector]
    public bool m_AnimationStateValue;

    [HideInInspector]
    public GameObject m_AudioSource;

    public GameObject m_WetEffect;

    protected List<InstrumentAM> m_Instruments = new List<InstrumentAM>();

    /// <summary>
    /// Reapplies the last bool set through SetAnimatorState, so a re-enabled object resumes that
    /// state.
    /// </summary>
    protected virtual void OnEnable()
    {
        if(m_AnimationStateName != string.Empty)
        {
            m_Animator.SetBool(m_AnimationStateName, m_AnimationStateValue);
        }
    }
    /// <summary>
    /// Empty names are ignored. Only the most recent name and value are remembered, so earlier
    /// bools are not restored on enable.
    /// </summary>
    public void SetAnimatorState(string name, bool value)
    {
        if (name == string.Empty)
            return;
        m_Animator.SetBool(name, value);
        m_AnimationStateName = name;
        m_AnimationStateValue = value;
    }

    public void DisableAnimator()
    {
        m_Animator.enabled = false;
    }

    public void StopSound()
    {
        if (m_AudioSource != null)
            Destroy(m_AudioSource);
    }

    public bool IsPlayingSound()
    {
        return m_AudioSource != null;
    }

    /// <summary>
    /// true creates the effect only when none exists. false destroys it, and m_IsWet reads false
    /// once the effect object is gone.
    /// </summary>
    public void SetWet(bool value)
    {
        if (value && !m_IsWet) {
            CreateWetnessEffect();
        }
        if (!value) {
            Destroy(m_WetEffect);
        }
    }

    public bool m_IsWet
    {
        get
        {
            return m_WetEffect != null;
        }
    }

    public Vector3 m_WetEffectCoords
    {
        get
        {
            return m_WetEffect.transform.localPosition;
        }
    }

    /// <summary>
    /// Keeps m_Instruments free of duplicates: true adds the instrument once, and false removes it
    /// if present.
    /// </summary>
    public virtual void SetDance(InstrumentAM instrument,bool value)
    {
        if(value && !m_Instruments.Contains(instrument))
        {
            m_Instruments.Add(instrument);
        }

        if (!value && m_Instruments.Contains(instrument))
        {
            m_Instruments.Remove(instrument);
        }
    }

    protected virtual void CreateWetnessEffect()
    {

    }

    public DataCharacterBase m_Parameters 
    {
        get
        {
            return (DataCharacterBase)m_ParameterObject;
        }
    }

    /// <summary>
    /// Key 1 in the component table holds the Animator that m_Animator returns. Subclasses such as
    /// the spider add their own entries under other keys.
    /// </summary>
    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(1, GetComponent<Animator>());
    }

    public virtual Animator m_Animator
    {
        get
        {
            return Get<Animator>(1);
        }
    }
}
