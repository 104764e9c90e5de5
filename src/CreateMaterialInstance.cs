/*
 * At start, sets this sprite's material colour "_ColorUnder" on its own material instance.
 */
using UnityEngine;

public class CreateMaterialInstance : MonoBehaviour {

    public Color m_Color = Color.white;

	void Start () 
    {
        GetComponent<SpriteRenderer>().material.SetColor("_ColorUnder", m_Color);
	}
}
