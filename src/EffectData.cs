/*
 * Serializable pairing of a ParticleType with its prefab, shown side by side in the inspector.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public struct EffectData
{
    [HorizontalGroup("Split"),VerticalGroup("Split/Left"),HideLabel]
    public ParticleType m_EffectType;
    [VerticalGroup("Split/Right"),HideLabel]
    public GameObject m_Prefab;
}
