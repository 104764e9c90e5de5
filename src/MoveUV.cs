/*
 * Scrolls the texture offset of the renderer's shared material along U or V at m_Speed per second,
 * wrapping with the modulo; the other axis stays zero.
 */
using UnityEngine;

public class MoveUV : MonoBehaviour
{
	public enum Direction
	{
		U = 0x0,
		V = 0x1
	}

	public Direction m_MoveDirection = Direction.V;
	public float m_Speed;

	private float m_Offset;
	private Material m_Material;

	private void Start()
	{
		m_Material = this.GetComponent<Renderer>().sharedMaterial;
	}

	private void Update()
	{
		m_Offset = (m_Offset + Time.deltaTime * m_Speed) % 1;
		m_Material.mainTextureOffset = new Vector2((m_MoveDirection == Direction.U ? m_Offset : 0), (m_MoveDirection == Direction.V ? m_Offset : 0));
	}
}
