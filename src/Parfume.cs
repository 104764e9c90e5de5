/*
 * While the action is held, casts a 1-unit ray to the right every frame and makes the character it
 * hits play a delayed pleasure expression.
 */
using UnityEngine;

/// <summary>
/// parfume makes a sprayed character play a pleasure expression
/// </summary>
public class Parfume : EnableParticlesOnDown
{
	public LayerMask m_CharacterLayer;
	CharacterBase m_LastTarget;

	public override void ActionStay(Vector3 mousePosition)
	{
		base.ActionStay(mousePosition);
		Spray();
	}

	protected virtual void Spray()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector3.right, 1f, m_CharacterLayer);
		if (hit.collider != null)
		{
			// As long as the ray keeps hitting after a target is set, nothing repeats; the
			// expression plays again only after a miss clears m_LastTarget.
			if (m_LastTarget != null)
				return;
			CharacterBase cb = hit.transform.GetComponent<CharacterBase>();
			if (cb == null)
				cb = hit.transform.GetComponentInParent<CharacterBase>();

			if (cb == null)
			{
				m_LastTarget = null;
				return;
			}

			m_LastTarget = cb;

			m_LastTarget.m_Emotions.PlayFacialExpressionDelayed(ExpressionType.Pleasure);
		}
		else
		{
			m_LastTarget = null;
		}
	}
}
