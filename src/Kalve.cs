/*
 * Acts as a holder that consumes whatever is snapped into it. Snap never calls the base. Instead
 * it removes the snapper's delegate, destroys the snapper's object, and plays flame bursts, sparks
 * and a fire sound. A looping burn sound at volume 0.3 starts in Start.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

public class Kalve : SnapperHolder
{
    private ParticleSystem m_FlamesBurst
    {
        get { return Get<ParticleSystem>(1); }

    }
    
    private ParticleSystem m_FlamesTopBurst
    {
        get { return Get<ParticleSystem>(2); }
    }

    private ParticleSystem m_Sparks
    {
        get { return Get<ParticleSystem>(3); }
    }

    public override void Start()
    {
        base.Start();
        GameObject sound = SoundManager.CreateAudio(CastleSounds.FireplaceBurn, 0f, true, transform);
        sound.GetComponent<AudioController>().m_MaxVolume = 0.3f;
    }

    protected override void Snap(Snapper snapper, bool animate = true, bool useEffects = true)
    {
        RemoveSnapDelegate(snapper);
        Destroy(snapper.gameObject);
        
        BurstFlames();
    }

    public void BurstFlames()
    {
        SoundManager.CreateAudio(CastleSounds.FireSnapAdditive, 0, false, transform);
        m_FlamesBurst.Play();
        m_FlamesTopBurst.Play();
        // Sparks are optional. When there is no SparksParticle child, InitComponents stores null
        // under key 3, so this check skips them.
        if (m_Sparks != null)
        {
            m_Sparks.Play();
        }
    }
    
    public override void InitComponents()
    {
        base.InitComponents();
        
        m_Components.Add(1, transform.Find("FlameBurst").GetComponent<ParticleSystem>());
        m_Components.Add(2, transform.Find("FlameTopBurst").GetComponent<ParticleSystem>());
        m_Components.Add(3, transform.Find("SparksParticle")?.GetComponent<ParticleSystem>());
    }
}
