/*
 * Switches a snapper and the holder itself between a cut-out and a standard shared material, so a
 * snapped object can be masked. The holder starts cut, and SetCutOff changes the holder and any
 * current snapper together when the state flips. When either material is unset, snapping toggles
 * the _UseMask shader flag on the snapper's renderers instead. Two subclasses pause the snapper's
 * animator while it is snapped, and refuse a snap when a collider tagged WardrobeDoor lies on a
 * ray through the holder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScrollingSH : SnapperHolder
{
	public Material m_StandardMaterial;
	public Material m_CutOutMaterial;

	protected bool m_Cut;
	protected Snapper m_Snapped;

	public override void Start()
	{
		base.Start();
		m_Cut = true;
		ApplyMaterialInput(m_CutOutMaterial);	
	}

	public override void OnSnapped(Snapper snapper)
	{
		m_Snapped = snapper;
		// A null material leaves the renderers unchanged, because ApplyMaterialSnapper skips it.
		if (m_Cut)
			ApplyMaterialSnapper(snapper, m_CutOutMaterial);
		else
			ApplyMaterialSnapper(snapper, m_StandardMaterial);

		// When the holder lacks one of the materials, the mask is switched through the shader flag
		// on each renderer's instanced material instead.
		if (m_CutOutMaterial == null || m_StandardMaterial == null)
		{
			var renderers = snapper.GetComponentsInChildren<Renderer>().ToList();
			// GetComponent may return null here, and the null check in the loop allows for that.
			renderers.Add(snapper.GetComponent<Renderer>());
			for (int i = 0; i < renderers.Count; i++)
			{
				if (renderers[i] != null && renderers[i].materials.Count() > 0)
					renderers[i].material.SetFloat("_UseMask", 1);
			}
		}
		base.OnSnapped(snapper);
	}

	public override void OnReleased(Snapper snapper)
	{
		base.OnReleased(snapper);
		m_Snapped = null;
		// Release always restores the standard material, whatever m_Cut is set to.
		ApplyMaterialSnapper(snapper, m_StandardMaterial);

		if (m_CutOutMaterial == null || m_StandardMaterial == null)
		{
			var renderers = snapper.GetComponentsInChildren<Renderer>().ToList();
			renderers.Add(snapper.GetComponent<Renderer>());
			for (int i = 0; i < renderers.Count; i++)
			{
				if (renderers[i] != null && renderers[i].materials.Count() > 0)
					renderers[i].material.SetFloat("_UseMask", 0);
			}
		}
	}

	protected void ApplyMaterialSnapper(Snapper snapper, Material material)
	{
		if (snapper != null && material != null)
		{
			List<Renderer> renderers = new List<Renderer>();
			renderers.AddRange(snapper.GetComponentsInChildren<Renderer>().ToArray());
			renderers.Add(snapper.GetComponent<Renderer>());
			for (int i = 0; i < renderers.Count; i++)
			{
				if (renderers[i] != null)
				{
					// sharedMaterial assigns the asset without making a per-renderer copy, so any
					// later change to that material shows on every object using it.
					renderers[i].sharedMaterial = material;
				}
			}
		}
	}

	protected void ApplyMaterialInput(Material material)
	{
		if (material != null)
		{
			Renderer rend = GetComponent<Renderer>();
			if (rend != null)
			{
				rend.sharedMaterial = material;
			}
		}
	}

	public void SetCutOff(bool cut)
	{
		if (m_Cut != cut)
		{		
			m_Cut = cut;
			if (cut)
			{							
				ApplyMaterialInput(m_CutOutMaterial);
				ApplyMaterialSnapper(m_Snapped, m_CutOutMaterial);
			}
			else
			{				
				ApplyMaterialInput(m_StandardMaterial);
				ApplyMaterialSnapper(m_Snapped, m_StandardMaterial);
			}
		}
	}
}

/*When snapped the snapper's animation is stopped, when desnapped,
it is played again*/
public class ScrollingSH_WithAnim : ScrollingSH
{
	public override void OnSnapped(Snapper snapper)
	{
		// The snapper root must have an Animator, whose Play flag stays false while the snapper
		// sits in the holder.
		snapper.GetComponent<Animator>().SetBool("Play", false);
		base.OnSnapped(snapper);
	}

	public override void OnReleased(Snapper snapper)
	{
		snapper.GetComponent<Animator>().SetBool("Play", true);
		base.OnReleased(snapper);
	}
}

/*Scrolling snapper holder that can only snap drawers inside
the wardrobre to not clip the door*/
public class ScrollingWardrobeSH : ScrollingSH
{
	protected override bool CanSnap(Snapper snapper)
	{
		bool can = base.CanSnap(snapper);
		// Casts along -z from the holder's position and vetoes the snap on any hit tagged
		// WardrobeDoor, even when the base check allowed it.
		var hits = Physics2D.GetRayIntersectionAll(new Ray(transform.position, Vector3.back));
		foreach (var hit in hits)
		{
			if (hit.collider != null && hit.collider.CompareTag("WardrobeDoor"))
			{
				can = false;
				break;
			}
		}

		return can;
	}
}
