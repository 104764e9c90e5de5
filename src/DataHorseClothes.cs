/*
 * Asset holding clothing parameters per horse. GetParameter returns the first entry whose
 * m_HorseName matches exactly, or the type's default when none does.
 */
using Sirenix.OdinInspector;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Horse Clothes Data", menuName = "GamePlay/Horse Clothes", order = 1)]
public class DataHorseClothes : DataSnapper
{
	public HorseClothesParameters[] m_ClothesData;

	public HorseClothesParameters GetParameter(string name)
	{
		return m_ClothesData.FirstOrDefault(x => x.m_HorseName == name);
	}
}
