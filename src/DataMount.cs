/*
 * Inspector-editable asset of mount settings grouped under "Mount Data". It holds local position,
 * rotation and scale, size-specific positions, initial overrides, a particle effect, emotion and
 * sound, a custom parent path, an unmount switch and a minimum distance.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Mount Data", menuName = "GamePlay/Mount Object", order = 1)]
public class DataMount : DataGravityObject {
	[FoldoutGroup("Mount Data")]
    public MountType m_Type;
    [FoldoutGroup("Mount Data")]
    public Vector3 m_Position;
    [FoldoutGroup("Mount Data")]
    public Vector3 m_Rotation;
    /// <summary>
    /// When true, ArmsUpMount uses m_DwarfPosition for small characters and m_GiantPosition for big
    /// ones instead of m_Position.
    /// </summary>
    [FoldoutGroup("Mount Data")]
    public bool m_UsePositionByScale = false;
    [FoldoutGroup("Mount Data")]
    public Vector3 m_DwarfPosition;
    [FoldoutGroup("Mount Data")]
    public Vector3 m_GiantPosition;

    [FoldoutGroup("Mount Data")]
    public ParticleType m_EffectType; // particle effect on cast
    [FoldoutGroup("Mount Data")]
    public ExpressionType m_Emotion; // emotion on cast

    [FoldoutGroup("Mount Data")]
    public bool m_UseManualInitScale = false;
    [FoldoutGroup("Mount Data")]
    public bool m_UseManualInitRotation = false;
    [FoldoutGroup("Mount Data")]
    public Vector3 m_ManualInitScale;
    [FoldoutGroup("Mount Data")]
    public Vector3 m_ManualInitRotation;

    /// <summary>
    /// Defaults to (1, 1, 1); ArmsUpMount hands it with GetLossyScale() to DivideVector before
    /// applying it.
    /// </summary>
    [FoldoutGroup("Mount Data")]
    public Vector3 m_Scale = new Vector3(1, 1, 1); //should be scale of custom parent

    [FoldoutGroup("Mount Data")]
    public SoundType m_SoundType = new SoundType(CastleSounds.Null);
    [FoldoutGroup("Mount Data")]
    public string m_CustomParentPath = string.Empty;

    [FoldoutGroup("Mount Data")]
    public bool m_CanUnmount = true;

	[FoldoutGroup("Mount Data")]
	public float m_MinDistance = 1;
}
