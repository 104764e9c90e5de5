/*
 * Adds settings for holders that drive a character's animator when it snaps.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu (fileName = "Snapper Holder Data Animation", menuName = "GamePlay/Snappers/Snapper Holder Animation", order = 1)]
public class DataSnapperHolderAnimation : DataSnapperHolder
{
    [FoldoutGroup("Snapper Holder Data")]
    public bool m_LockAnimation;
    [FoldoutGroup("Snapper Holder Data")]
    public string[] m_StateName;
    /// <summary>
    /// x and y become the snapped collider's offset, and z and w become its size.
    /// </summary>
    [FoldoutGroup("Snapper Holder Data")]
    public Vector4 m_SnappedColliderSize = new Vector4(0.006930351f, 1.298823f, 0.6749535f, 2.597646f);
}
