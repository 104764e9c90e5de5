/*
 * Hands out one material per texture name, copied from m_SourceMaterial on first request; later
 * requests with an equal name get that same instance. Instance points to the manager that most
 * recently ran Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpriteOptimizationManager : MonoBehaviour
{
	public static SpriteOptimizationManager Instance;

	public Material m_SourceMaterial;

	protected Dictionary<string, Material> m_Materials = new Dictionary<string, Material>();

	private void Awake()
	{
		Instance = this;
	}

	public Material GetMaterial(Texture2D tex)
	{
		string name = tex.name;

		if (!m_Materials.ContainsKey(name))
		{
			Material mat = new Material(m_SourceMaterial);

			mat.mainTexture = tex;

			m_Materials[name] = mat;
		}

		return m_Materials[name];
	}
}
