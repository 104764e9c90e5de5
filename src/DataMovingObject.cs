/*
 * Inspector settings asset for movement, which the gravity-object settings build on. It holds a
 * speed, an optional radius limit around a center transform, an optional rectangular border given
 * by minimum and maximum corners, and a pick offset that defaults to 0.6 units downward.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Moving Object Data", menuName = "GamePlay/Moving Object", order = 1)]
public class DataMovingObject : DataObject {
	[FoldoutGroup("Moving Object Data")]
	public float m_Speed;

	[FoldoutGroup("Moving Object Data/Limit Radius")]
	public bool m_LimitRadius;
	[FoldoutGroup("Moving Object Data/Limit Radius")]
	public Transform m_CenterObj;
	[FoldoutGroup("Moving Object Data/Limit Radius")]
	public float m_Radius;
	[FoldoutGroup("Moving Object Data/Limit Border")]
	public bool m_LimitBorder;
	[FoldoutGroup("Moving Object Data/Limit Border")]
	public Vector2 m_MinXY;
	[FoldoutGroup("Moving Object Data/Limit Border")]
	public Vector2 m_MaxXY;

	[FoldoutGroup("Moving Object Data")]
	public bool m_LockPickPosition = true;
	[FoldoutGroup("Moving Object Data")]
	public Vector3 m_PickOffset = new Vector3(0, -0.6f, 0);
}
