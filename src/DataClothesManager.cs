/*
 * An asset, created from the editor menu, that only stores a list of clothes data assets.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Clothes Manager Data", menuName = "Core/Clothes Manager Data", order = 1)]
public class DataClothesManager : ScriptableObject
{
    public List<DataClothes> m_Clothes = new List<DataClothes>();
}
