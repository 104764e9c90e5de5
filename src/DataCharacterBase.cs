/*
 * Base asset data shared by characters. It holds mouth sprites and SVGs, per-emotion sound lists,
 * a dance index, a hat offset and a GUI width, all grouped under one inspector foldout and
 * creatable from the asset menu.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Character Base Data", menuName = "GamePlay/Character Base", order = 1)]
public class DataCharacterBase : DataGravityObject
{
	[Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public Sprite[] m_MouthSprites;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public SVGImporter.SVGAsset[] m_MouthSVG;

	[Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public SoundList[] m_EmotionSound;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public int m_DanceIndex;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public Vector2 m_HatOffset;

    [Sirenix.OdinInspector.FoldoutGroup("Character Data")]
    public float m_WidthInGUI = 1.5f;
}
