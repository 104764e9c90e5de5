/*
 * In Start, swaps the skinned mesh's material for the per-texture shared one and maps its first
 * four UVs onto the sprite's rectangle, normalized by texture size; the UVs are written into the
 * shared mesh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkinToMeshOptimization : MonoBehaviour
{
	public Sprite m_Sprite;

	protected Sprite m_LastSprite;

	private void Start()
	{
		Convert();
	}

	protected void Convert()
	{
		if (m_Sprite != null)
		{
			m_LastSprite = m_Sprite;

			SkinnedMeshRenderer r = GetComponent<SkinnedMeshRenderer>();

			Mesh m = r.sharedMesh;
			Vector2[] uvs = m.uv;

			Texture2D tex = m_Sprite.texture;
			int texWidth = tex.width;
			int texHeight = tex.height;
			Rect rect = m_Sprite.textureRect;

			// Example: rect (64,0) to (128,64) in a 256 by 256 texture gives min (0.25,0) and max
			// (0.5,0.25).
			Vector2 min = rect.min;
			min.x /= texWidth;
			min.y /= texHeight;
			Vector2 max = rect.max;
			max.x /= texWidth;
			max.y /= texHeight;

			r.sharedMaterial = SpriteOptimizationManager.Instance.GetMaterial(tex);

			uvs[0] = new Vector2(max.x, min.y);
			uvs[1] = max;
			uvs[2] = new Vector2(min.x, max.y);
			uvs[3] = min;

			m.uv = uvs;
		}
	}
}
