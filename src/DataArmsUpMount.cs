/*
 * Mount data adding the flag that lets ArmsUpMount mirror scale and rotation.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "ArmsUp Mount Data", menuName = "GamePlay/ArmsUp Mount Object", order = 1)]
public class DataArmsUpMount : DataMount
{
	[FoldoutGroup("Mount Data")]
	public bool m_UseMirroring = true;
}
