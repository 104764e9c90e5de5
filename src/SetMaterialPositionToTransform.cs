/*
 * Gives the Image a private copy of the material in Start, then writes m_Transform's world
 * position to the named vector property every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetMaterialPositionToTransform : MonoBehaviour
{
	public Image m_Image;
	public Material m_Material;
	public Transform m_Transform;
	public string m_Property;

	private void Start()
	{
		m_Material = new Material(m_Material);
		m_Image.material = m_Material;
	}

	private void Update()
	{
		m_Material.SetVector(m_Property, m_Transform.position);
	}
}
