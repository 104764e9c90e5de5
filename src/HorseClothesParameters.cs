/*
 * Serializable per-horse record of head, neck and body transforms, keyed by a horse name.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct HorseClothesParameters
{
    #region Variables

    public string           m_HorseName;
    public TransformStruct  m_HeadTransform;
    public TransformStruct  m_NeckTransform;
    public TransformStruct  m_BodyTransform;

    #endregion
}
