/*
 * Level asset listing floor rectangles and the index of the starting floor.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Level Data", menuName = "GamePlay/Level data", order = 1)]
public class DataLevelInfo : ScriptableObject {
	public List<Rect> m_FloorRects;
	public int m_InitialFloor;
}
