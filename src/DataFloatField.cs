/*
 * Asset menu entry that holds one editable float value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Float Data", menuName = "GamePlay/Float Field", order = 1)]
public class DataFloatField : ScriptableObject {
	public float m_Float;
	
}
