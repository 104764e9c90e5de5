/*
 * Extends the liquid container settings asset with an ordered list of liquid layers, shown in its
 * own inspector foldout.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Liquid Container Visual Data", menuName = "GamePlay/Liquid Container Visual", order = 1)]
public class DataLiquidContainerVisual : DataLiquidContainer
{
    [FoldoutGroup("Liquid Container Visual Data")]
    public List<LiquidLayer> m_LiquidLayers = new List<LiquidLayer>();

}
