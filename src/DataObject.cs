/*
 * Base settings asset under the moving and gravity data types, holding save, ordering and
 * interaction flags.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Object Data", menuName = "GamePlay/Object Data", order = 1)]
public class DataObject : SerializedScriptableObject {
	public bool m_SavePosition = true;

	[HorizontalGroup("Group 1")]
	public bool m_CanOrder = true;
	[HorizontalGroup("Group 1")]
	public bool m_CanInteract = true;
}
