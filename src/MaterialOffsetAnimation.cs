/*
 * Scrolls the main texture offset of this renderer's own material instance by m_XSpeed and
 * m_YSpeed units per second.
 */
using UnityEngine;

public class MaterialOffsetAnimation : MonoBehaviour
{
    private Vector2 offset;
    public float m_XSpeed;
    public float m_YSpeed;
    private Material m_Material;

    void Start()
    {
        m_Material = GetComponent<Renderer>().material;
        offset = m_Material.GetTextureOffset("_MainTex");
    }

    void Update()
    {
        offset += new Vector2(m_XSpeed * Time.deltaTime, m_YSpeed * Time.deltaTime);
        // The % keeps the offset written to the material within (-1, 1), while the stored offset
        // keeps growing.
        m_Material.mainTextureOffset = new Vector2(offset.x % 1, offset.y % 1);
    }
}
