/*
 * Tapping plays a click animation, a steam effect at the "WindParticle" child, a sound and the
 * linked Kalve's flame burst. Local taps are limited to one every 1.5 s, while a received remote
 * action plays at once.
 */
using UnityEngine;

public class Dumples : InteractableObject
{
    public Kalve m_Kalve;

    Transform m_ParticlePosition
    {
        get { return Get<Transform>(1); }
    }

    Animator m_Animator
    {
        get { return Get<Animator>(2); }
    }

    float m_AnimationStartTime;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        // Example: a press at 10.0 s after an animation at 9.0 s gives 1.0, not over 1.5, so it is
        // skipped. The start time begins at 0, so an early tap within 1.5 s of game start is
        // skipped too.
        if ((m_PressedTime - m_AnimationStartTime) > 1.5f)
        {
            PlayAnimation();
        }
    }

    void PlayAnimation()
    {
        m_AnimationStartTime = Time.time;
        m_Animator.SetTrigger("Click");
        SoundManager.CreateAudio(CastleSounds.Floor3.Dumples, 0, false, transform, true);
        ParticleManager.CreateEffect(ParticleType.SteamForce, Vector3.zero, m_ParticlePosition, 2f);
        m_Kalve.BurstFlames();
    }

    public override void OnActionDownReceived()
    {
        PlayAnimation();
    }


    public override void InitComponents()
    {
        base.InitComponents();
        // Keys 1 and 2 must match the numbers used in the getters above.
        m_Components.Add(1, transform.Find("WindParticle"));
        m_Components.Add(2, transform.Find("Anim").GetComponent<Animator>());
    }
}
