using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

/// <summary>
/// Forge holder that plays a heating sound only for snapped Metal.
/// </summary>
public class KalveSH : SnapperHolder
{
    private GameObject m_Sound;

    public override void OnSnapped(Snapper snapper)
    {
        base.OnSnapped(snapper);
        if (!snapper.CompareTag("Metal"))
            return;
        
        m_Sound = SoundManager.CreateAudio(CastleSounds.Floor3.KalveMetalHeating, 0, false, snapper.transform);
        m_Sound.GetComponent<AudioController>().m_MaxVolume = 0.3f;
    }

    /// <summary>
    /// Passes the release on to the snapper, so hot Metal starts cooling and heating snappers stop.
    /// </summary>
    public override void OnReleased(Snapper snapper)
    {
        base.OnReleased(snapper);
    }

    public void CheckMetals()
    {
    }
}
