/*
 * Asset type, created from the Unity asset menu, that stores a liquid container's settings as
 * public fields: capacity, transfer permissions, ground rotation, liquid type and a list of
 * drinker types. Every field sits under one Odin Inspector foldout.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Liquid Container Data", menuName = "GamePlay/Liquid Container", order = 1)]
public class DataLiquidContainer : DataObject
{
    [FoldoutGroup("Liquid Container Data")]
    public float m_MaxValue;

    [FoldoutGroup("Liquid Container Data")]
    public bool m_CanRecieveWater;

    [FoldoutGroup("Liquid Container Data")]
    public bool m_CanGiveWater;

    [FoldoutGroup("Liquid Container Data")]
    public bool m_CanTakeWater;

    [FoldoutGroup("Liquid Container Data")]
    public bool m_CanSpillWater;
    
    [FoldoutGroup("Liquid Container Data")]
    public float m_GroundRotation;

    [FoldoutGroup("Liquid Container Data")]
    public bool m_RotateToTarget;

    [FoldoutGroup("Liquid Container Data")]
    public LiquidType m_Type;

    /// <summary>
    /// Starts as an empty list rather than null on a newly created asset.
    /// </summary>
    [FoldoutGroup("Liquid Container Data")]
    public List<LiquidDrinkerType> m_DontDrinkThisTypes = new List<LiquidDrinkerType>();
}
