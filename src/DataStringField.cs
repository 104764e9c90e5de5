/*
 * Asset menu entry that holds one editable string value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "String Data", menuName = "GamePlay/String Field", order = 1)]
public class DataStringField : ScriptableObject {
	public string m_String;
	
}
