/*
 * Sets a character's mouth image by index, using a raster sprite from the character's parameters
 * when one exists and falling back to the SVG list otherwise.
 */
using SVGImporter;
using UnityEngine;

public class CharacterMouthSpriteChanger : MonoBehaviour
{
	private SVGRenderer m_SVGRenderer;

	private SpriteRenderer m_Renderer;

	private CharacterBase m_Character;

	private void Start()
	{
		m_SVGRenderer = GetComponent<SVGRenderer>();
		m_Renderer = GetComponent<SpriteRenderer>();
		m_Character = GetComponentInParent<CharacterBase>();
	}

	public void SetMouthSprite(int ID)
	{
		// An empty sprite array or a null entry falls back to the SVG at the same index, so ID
		// must be in range for whichever array is read.
		if (m_Character.m_Parameters.m_MouthSprites.Length <= 0)
		{
			SetMouthSVG(ID);
		}
		else if (m_Character.m_Parameters.m_MouthSprites[ID] == null)
		{
			SetMouthSVG(ID);
		}
		else
		{
			m_Renderer.sprite = m_Character.m_Parameters.m_MouthSprites[ID];
		}
	}

	public void SetMouthSVG(int ID)
	{
		m_SVGRenderer.vectorGraphics = m_Character.m_Parameters.m_MouthSVG[ID];
	}
}
