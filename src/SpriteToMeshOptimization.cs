/*
 * Every frame finds SpriteRenderers in this subtree, not entering children with their own
 * SpriteToMeshOptimization, and replaces each with a MeshRenderer and MeshFilter built from the
 * sprite's geometry, UVs and tint, using the per-texture shared material. Converted objects lose
 * their SpriteRenderer, so later frames pick up only new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteToMeshOptimization : MonoBehaviour
{
	private void Update()
	{
		List<SpriteRenderer> rs = GOFinder.FindComponentsWithTreeException<SpriteRenderer, SpriteToMeshOptimization>(this.transform);
		foreach (SpriteRenderer r in rs)
		{
			if (r != null)
			{
				Optimize(r);
			}
		}
	}

	protected void Optimize(SpriteRenderer r)
	{
		if (r.sprite == null) return;

		Transform tr = r.transform;
		Vector3 trposition = tr.localPosition;
		Vector3 euler = tr.localRotation.eulerAngles;
		Vector3 scale = tr.localScale;

		tr.localPosition = Vector3.zero;

		// Mirroring becomes a 180-degree turn so scales end positive: scale (-1,1,1) with rotation
		// (0,0,0) becomes (1,1,1) with (0,180,0).
		if (scale.x < 0)
		{
			scale.x = -scale.x;
			euler.y += 180;
		}

		if (scale.y < 0)
		{
			scale.y = -scale.y;
			euler.x += 180;
		}

		if (scale.z < 0)
		{
			Debug.LogWarning("Sprite optimizer : " + r.name + " sprite z is negative");
		}

		Color32 color = r.color;

		Texture2D tex = r.sprite.texture;

		int[] indices;
		{
			ushort[] triangles = r.sprite.triangles;
			indices = new int[triangles.Length];
			for (int i = 0; i < triangles.Length; i++)
			{
				indices[i] = triangles[i];
			}
		}

		Vector3[] verts;
		{
			Vector2[] points = r.sprite.vertices;
			verts = new Vector3[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				verts[i] = points[i];
			}
		}

		Vector2[] uvs = r.sprite.uv;

		Material material = SpriteOptimizationManager.Instance.GetMaterial(tex);

		GameObject obj = r.gameObject;

		// A GameObject holds one renderer, so the SpriteRenderer must be gone before the
		// MeshRenderer is added.
		Object.DestroyImmediate(r);

		MeshRenderer mr = obj.AddComponent<MeshRenderer>();
		mr.sharedMaterial = material;

		MeshFilter mf = obj.AddComponent<MeshFilter>();
		mf.mesh = new Mesh();
		mf.mesh.vertices = verts;
		mf.mesh.triangles = indices;
		mf.mesh.uv = uvs;

		// Each vertex gets the tint read before the SpriteRenderer was destroyed.
		Color32[] colors = new Color32[verts.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = color;
		}
		mf.mesh.colors32 = colors;

		tr.localPosition = trposition;
		Quaternion rotation = new Quaternion();
		rotation.eulerAngles = euler;
		tr.localRotation = rotation;
		tr.localScale = scale;
	}
}
