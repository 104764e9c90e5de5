/*
 * Editor-created asset listing particle effects under an Effects tab; GetEffect scans the list in
 * order and returns the prefab of the first entry whose type matches.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu(fileName = "Particle Manager Data", menuName = "Core/Particle Manager Data", order = 1)]
public class DataParticleManager : ScriptableObject
{
    [TabGroup("Effects")] public List<EffectData> m_Particles = new List<EffectData>();
    public GameObject GetEffect(ParticleType type)
    {
        return m_Particles.FirstOrDefault(x => x.m_EffectType == type).m_Prefab;
    }
}
