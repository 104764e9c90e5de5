/*
 * Snapper that runs a looping sound and a looping particle effect while it sits in a heating
 * holder. Snapping, releasing and re-enabling turn the effects on or off. The effects start only
 * when the holder is a KalveSH, or a Kaitlente whose m_Virykle is hot. The created sound and
 * particle objects are kept so that turning the effects off can destroy them.
 */
using UnityEngine;

public class SnapperHeating : Snapper
{
    public SoundType m_EffectSound;
    public ParticleType m_EffectParticles;

    protected GameObject m_Audio;
    protected GameObject m_Particles;

    protected virtual Transform m_ParticlePosition { get { return Get<Transform>(1); } }

    void OnEnable()
    {
        EnableEffects(m_Parent != null);
    }


    #region Events
    public override void OnSnapped(SnapperHolder sh)
    {
        base.OnSnapped(sh);

        EnableEffects(true);
    }

    public override void OnReleased(SnapperHolder sh)
    {
        base.OnReleased(sh);

        EnableEffects(false);
    }
    #endregion


    public virtual void EnableEffects(bool value)
    {
        // A KalveSH holder gets no heat check, so its effects start at once.
        if (value && m_Parent is KalveSH)
        {
            EnableSounds(value);
            EnableParticles(value);
            return;
        }

        // Turning off skips every check, so it also runs with a null m_Parent, as OnEnable does
        // when nothing holds this snapper.
        if (value && !(m_Parent is Kaitlente)) return;

        if (value && !m_Parent.GetComponent<Kaitlente>().m_Virykle.m_Hot) return;

        EnableSounds(value);
        EnableParticles(value);
    }

    protected virtual void EnableSounds(bool value)
    {
        if (!value)
        {
            Destroy(m_Audio);
            return;
        }

        m_Audio = SoundManager.CreateAudio(m_EffectSound.m_SoundEnum, 0, true, transform, true);

    }

    protected virtual void EnableParticles(bool value)
    {
        if (!value)
        {
            Destroy(m_Particles);
            return;
        }

        m_Particles = ParticleManager.CreateEffect(m_EffectParticles, Vector3.zero, m_ParticlePosition, -1);

        ParticleSystem pParticle = m_Particles.GetComponent<ParticleSystem>();

        ParticleSystem.MainModule module = pParticle.main;

        // Forces looping whatever the prefab sets, so the effect runs until EnableParticles(false)
        // destroys it.
        module.loop = true;

        pParticle.Play();
    }

    public override void InitComponents()
    {
        base.InitComponents();

        // Slot 1 backs m_ParticlePosition, so the child named ParticlePosition anchors the effect.
        m_Components.Add(1, transform.Find("ParticlePosition"));
    }
}
