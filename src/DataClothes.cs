/*
 * Holds the inspector-edited data for one clothing item: sprites, texture cell IDs, a skirt
 * texture and local transforms for body, arm and leg pieces. Each public field sits in a foldout
 * titled by the item's name, and m_BodyPart decides through the predicates at the end which upper
 * or lower fields are shown. TransformStruct stores a position, Euler rotation and scale per piece
 * and copies them onto a Transform. GetTiling and GetOffset turn a grid cell ID into UV tiling and
 * offset.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "Clothes Data", menuName = "Core/Clothes Data", order = 1)]
public class DataClothes : ScriptableObject
{
    #region Body Transforms
    /// <summary>
    /// Body pieces use the one-argument constructor, which gives unmirrored scale and a z of -0.01.
    /// </summary>
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_BodyUpper = new TransformStruct(false);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_BodyLower = new TransformStruct(false);

    /// <summary>
    /// Right arm pieces get an x scale of -1 so they are mirrored; every arm piece sits at z -0.01.
    /// </summary>
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_ArmRight1 = new TransformStruct(true, true);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_ArmRight2 = new TransformStruct(true, true);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_ArmRight3 = new TransformStruct(true, true);

    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_ArmLeft1 = new TransformStruct(false, true);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_ArmLeft2 = new TransformStruct(false, true);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsUpperOrFull")]
    public TransformStruct m_ArmLeft3 = new TransformStruct(false, true);

    /// <summary>
    /// Leg pieces use z +0.01 instead of -0.01, placing them 0.02 further along local z than arm
    /// and body pieces; right legs again take an x scale of -1.
    /// </summary>
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_LegRight1 = new TransformStruct(true, false);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_LegRight2 = new TransformStruct(true, false);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_LegRight3 = new TransformStruct(true, false);

    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_LegLeft1 = new TransformStruct(false, false);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_LegLeft2 = new TransformStruct(false, false);
    [FoldoutGroup("$m_ClothesName/Transforms")]
    [ShowIf("IsLowerOrFull")]
    public TransformStruct m_LegLeft3 = new TransformStruct(false, false);
    #endregion
    #region General
    /// <summary>
    /// The leading $ in the foldout names makes Odin use this field's current value as the group
    /// title.
    /// </summary>
    [FoldoutGroup("$m_ClothesName")] public string m_ClothesName;
    /// <summary>
    /// The Is... predicates named in the ShowIf attributes read this value, so changing it hides or
    /// shows the upper and lower fields; Full shows both.
    /// </summary>
    [FoldoutGroup("$m_ClothesName")] public ClothesType m_BodyPart;
    [FoldoutGroup("$m_ClothesName")] public int m_TexturePriority;
    [FoldoutGroup("$m_ClothesName")] public bool m_UseNarrowBody;
    [FoldoutGroup("$m_ClothesName")] public bool m_MirrorSprites;
    #endregion
    #region Transforms
    [FoldoutGroup("$m_ClothesName/Transforms")] public Vector3 m_SkirtPosition;
    #endregion
    #region Upper
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsUpperOrFull")]
    public Sprite m_UpperBodySprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsUpperOrFull")]
    public Sprite m_Arm1Sprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsUpperOrFull")]
    public Sprite m_Arm2Sprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsUpperOrFull")]
    public Sprite m_Arm3Sprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsUpperOrFull")]
    public Vector2 m_UpperBodyTextureID;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsUpperOrFull")]
    public string m_BodyParentPath;
    #endregion
    #region Lower
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsLowerOrFull")]
    public Sprite m_LowerBodySprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsLowerOrFull")]
    public Sprite m_Leg1Sprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsLowerOrFull")]
    public Sprite m_Leg2Sprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsLowerOrFull")]
    public Sprite m_Leg3Sprite;
    [FoldoutGroup("$m_ClothesName")]
    [ShowIf("IsLowerOrFull")]
    public Vector2 m_LowerBodyTextureID;
    /// <summary>
    /// Unlike the other lower-body fields, this one has no ShowIf and is shown for every body part
    /// type.
    /// </summary>
    [FoldoutGroup("$m_ClothesName")]
    public Texture2D m_SkirtTexture;
    #endregion
    #region New Clothes Object Creation

    [ShowIf("IsUpper")]
    [Button("Create Upper Asset")]
    public void CreateUpperClothesObject()
    {
    }
    [ShowIf("IsLower")]
    [Button("Create Lower Asset")]
    public void CreateLowerObject()
    {

    }
    [ShowIf("IsFullBody")]
    [Button("Create Full Asset")]
    public void CreateFullObject()
    {

    }
    #endregion
    #region Testing
    /// <summary>
    /// Being private and unserialized, these fix the atlas at 2048 by 2048 pixels with 85 by 119
    /// pixel cells.
    /// </summary>
    Vector2 m_TextureSize = new Vector2(2048, 2048);
    Vector2 m_ClothesSize = new Vector2(85, 119);

    /// <summary>
    /// The ID's components are truncated to whole column and row numbers, and row 0 is the top row.
    /// For ID (2, 3): x = 2 * 85 / 2048 ≈ 0.083, and y = 1 - 4 * 119 / 2048 ≈ 0.768, which is that
    /// cell's lower edge.
    /// </summary>
    public Vector2 GetOffset(Vector2 ID)
    {
        Vector2 Tiling = GetTiling();
        return new Vector2(Tiling.x * (int)ID.x, 1f - Tiling.y * ((int)ID.y + 1));
    }
    /// <summary>
    /// This is the fraction of the texture that one cell covers: about 0.0415 by 0.0581.
    /// </summary>
    public Vector2 GetTiling()
    {
        return new Vector2(m_ClothesSize.x / m_TextureSize.x, m_ClothesSize.y / m_TextureSize.y);
    }
    #endregion
    Material GetMaterial(string path)
    {
        return null;

    }
    /// <summary>
    /// The ShowIf attributes above refer to these methods by name, so renaming one breaks the
    /// inspector condition without a compile error.
    /// </summary>
    bool IsFullBody() { return m_BodyPart == ClothesType.Full; }
    bool IsUpper() { return m_BodyPart == ClothesType.Upper; }
    bool IsLower() { return m_BodyPart == ClothesType.Lower; }
    bool IsUpperOrFull() { return m_BodyPart == ClothesType.Upper || m_BodyPart == ClothesType.Full; }
    bool IsLowerOrFull() { return m_BodyPart == ClothesType.Lower || m_BodyPart == ClothesType.Full; }
}
[System.Serializable]
public class TransformStruct
{
    /// <summary>
    /// The field initializers run first, and each constructor then sets all three fields again.
    /// </summary>
    public Vector3 m_Position = new Vector3(0f, 0f, -0.01f), m_Rotation, m_Scale = new Vector3(1f, 1f, 1f);
    public TransformStruct(bool NegativeScale)
    {
        m_Position = new Vector3(0f, 0f, -0.01f);
        m_Rotation = Vector3.zero;
        m_Scale = new Vector3(NegativeScale ? -1 : 1, 1f, 1f);
    }
    /// <summary>
    /// NegativeScale mirrors along x, and NegativePosition selects a z of -0.01 instead of +0.01.
    /// </summary>
    public TransformStruct(bool NegativeScale, bool NegativePosition)
    {
        m_Position = new Vector3(0, 0f, NegativePosition ? -0.01f : 0.01f);
        m_Rotation = Vector3.zero;
        m_Scale = new Vector3(NegativeScale ? -1 : 1, 1f, 1f);
    }
    /// <summary>
    /// Writes local position, Euler angles in degrees and local scale, so all three values are
    /// relative to the parent.
    /// </summary>
    public void ApplyToTransform(Transform t)
    {
        t.localPosition = m_Position;
        t.localEulerAngles = m_Rotation;
        t.localScale = m_Scale;
    }
}
