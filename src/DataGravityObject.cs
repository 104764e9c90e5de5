/*
 * Inspector settings asset for GravityObject, extending the moving-object settings. GravityObject
 * reads it through its m_Parameters cast. The fall-on-start and disabled-gravity flags decide
 * whether it calls the gravity manager, and the two sound entries give the sounds played on
 * pick-up and on drop.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Gravity Object Data", menuName = "GamePlay/Gravity Object", order = 1)]
public class DataGravityObject : DataMovingObject {
	[FoldoutGroup("Gravity Object Data")]
	public bool m_FallOnStart;
	[FoldoutGroup("Gravity Object Data")]
	public bool m_DisabledGravity;
	[FoldoutGroup("Pick Sounds Data")]
	public SoundType m_PickedSound = new SoundType(PickSounds.Pick);
	[FoldoutGroup("Pick Sounds Data")]
	public SoundType m_DropedSound = new SoundType(DropSounds.Drop);
	[FoldoutGroup("Gravity Object Data")]
	public bool m_CanRecycle = true;
	[FoldoutGroup("Gravity Object Data")]
	public bool m_CanChangeFloor = true;
	[FoldoutGroup("Gravity Object Data")]
	public bool m_CanChangeParent = true;
	[FoldoutGroup("Gravity Object Data")]
	public LayerMask m_Mask = int.MinValue;
	[FoldoutGroup("Gravity Object Data")]
	public UITweener.Method m_FallMethod = UITweener.Method.EaseIn;
}
