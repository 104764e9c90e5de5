/*
 * Works out UV tiling for an 85 by 119 pixel cell on a 2048 pixel texture, and scales the stored
 * m_Tiling by a column and row to get a UV offset.
 */
using UnityEngine;

public class ClothesTest : MonoBehaviour
{
    #region Testing
    Vector2 m_Tiling;
    Vector2 m_TextureSize = new Vector2(2048, 2048);
    Vector2 m_ClothesSize = new Vector2(85, 119);
    Vector2 GetClothesParameters(int X, int Y)
    {
        // Rows count down from the top edge, so Y + 1 gives that row's lower edge.
        return new Vector2(m_Tiling.x * X, 1f - (m_Tiling.y * (Y + 1)));
    }
    Vector2 GetTiling()
    {
        return new Vector2(m_ClothesSize.x / m_TextureSize.x, m_ClothesSize.y / m_TextureSize.y);
    }
    #endregion
    
}
