/*
 * A liquid container that spills its contents when its Snapper is placed into a VerticalSH. The
 * spill plays a splash tinted with the liquid colour, plays a sound and empties the level to zero.
 * Start hooks the spill onto the Snapper's extra effect event, and pouring tips the container to
 * 30 degrees.
 */
using UnityEngine;

public class Samtis : LiquidContainerVisual
{
    public override void Start()
    {
        base.Start();
        // The event checks the parent holder each time it fires, so only placement in a VerticalSH
        // spills.
        m_Snapper.m_ExtraEffectEvent = delegate () {
            if (m_Snapper.m_Parent is VerticalSH)
            {
                SpillWater();
            }
        };
    }

    public void SpillWater()
    {
        // An empty or negative level skips the splash and the sound entirely.
        if (m_LiquidValue.m_FloatValue <= 0)
        {
            return;
        }

        // The colour is read from the LiquidContainer component, not from this visual.
        Color liquidColor = GetComponent<LiquidContainer>().m_LiquidColor;
        GameObject pe = ParticleManager.CreateEffect(ParticleType.WaterSplashEffect, Vector3.zero, Vector3.one, m_EffectPosition, 2f);
        ParticleSystem.MainModule main = pe.GetComponent<ParticleSystem>().main;
        main.startColor = liquidColor;
        SoundManager.PlayAudio(CastleSounds.WaterSplash);
        // Zeroing the level before ApplyLiquidLevel makes the visible liquid disappear, and a
        // second spill does nothing.
        m_LiquidValue.m_FloatValue = 0;
        ApplyLiquidLevel();
    }

    protected override void RotateToTarget()
    {
        Vector3 rot = new Vector3(0, 0, 30);
        m_Tween = TweenRotation.Begin(gameObject, 0.2f, rot);
    }

    public override void InitComponents()
    {
        base.InitComponents();

        m_Components.Add((int)Components.Snapper, GetComponent<Snapper>());
        m_Components.Add((int)Components.LiquidEffectTransform, transform.Find("Liquid"));
    }

    #region Components
    private enum Components { Snapper = 2, LiquidEffectTransform = 3 }
    private Snapper m_Snapper { get { return Get<Snapper>((int)Components.Snapper); } }
    private Transform m_EffectPosition { get { return Get<Transform>((int)Components.LiquidEffectTransform); } }
    #endregion
}
