/*
 * Per-snapper placement settings; Snapper.GetOffset and GetRotationOffset return the offset and
 * rotation.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Snapper Data", menuName = "GamePlay/Snappers/Snapper", order = 1)]
public class DataSnapper : DataObject
{
    public Vector3 m_Offset;
    public Vector3 m_Rotation;
    public bool m_CanRotateOnSnap = true;
}
