/*
 * Puts the mask material on a snapper's renderers both when it snaps in and when it is released.
 * The shader's _UseMask flag is switched on by the snap effects and off on release. When
 * m_MaterialIsMovable is set, the mask rectangles are shifted by the snapper's local position so
 * the mask stays fixed relative to the holder. Snap particles take the LiquidContainer colour when
 * the holder has one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MaskedSnapperHolder : SnapperHolder
{
	public Material m_MaskMaterial;
	public bool m_MaterialIsMovable;
	public Vector4 m_MaterialOffset;
	public Vector4 m_MaterialOffset2;

	public override void OnReleased(Snapper snapper)
	{
		base.OnReleased(snapper);
		ApplyMask(snapper, false);
	}

	protected override void PlayEffects(Snapper snapper)
	{
		base.PlayEffects(snapper);
		ApplyMask(snapper, true);
	}

	void ApplyMask(Snapper snapper, bool value)
	{
		// Collects the child renderers plus the snapper's own; renderers that carry a
		// ParticleSystem are skipped below so the particle materials stay untouched.
		List<Renderer> renders = snapper.GetComponentsInChildren<Renderer>().ToList();
		if (snapper.GetComponent<Renderer>() != null)
			renders.Add(snapper.GetComponent<Renderer>());

		for (int i = 0; i < renders.Count; i++)
		{
			if (renders[i].GetComponent<ParticleSystem>() == null)
			{
				renders[i].material = m_MaskMaterial;
				Debug.Log(m_MaskMaterial.name);
				// Renderer.material returns a per-renderer instance, so _UseMask and the
				// rectangles set here affect only this snapper's renderers and never
				// m_MaskMaterial itself.
				renders[i].material.SetFloat("_UseMask", value ? 1 : 0);
				if (m_MaterialIsMovable)
				{
					// Each offset is made relative to the snapper. With m_MaterialOffset.x = 1 and
					// the snapper at local x 0.4, _Rect.x becomes 0.6; z and w pass through
					// unchanged.
					renders[i].material.SetVector("_Rect", new Vector4(
						m_MaterialOffset.x - snapper.transform.localPosition.x,
						m_MaterialOffset.y - snapper.transform.localPosition.y,
						m_MaterialOffset.z,
						m_MaterialOffset.w));
					renders[i].material.SetVector("_Rect2", new Vector4(
						m_MaterialOffset2.x - snapper.transform.localPosition.x,
						m_MaterialOffset2.y - snapper.transform.localPosition.y,
						m_MaterialOffset2.z,
						m_MaterialOffset2.w));
				}
			}
		}
	}

	protected override GameObject PlayParticle(Transform snapper)
	{
		// Only the start colour of the base particle is changed, and that same object is returned
		// in both branches.
		if (GetComponent<LiquidContainer>() != null)
		{
			Color color = GetComponent<LiquidContainer>().m_LiquidColor;
			GameObject part = base.PlayParticle(snapper);
			var main = part.GetComponent<ParticleSystem>().main;
			main.startColor = color;
			return part;
		}
		else
			return base.PlayParticle(snapper);
	}
}
