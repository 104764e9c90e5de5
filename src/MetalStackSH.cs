/*
 * Stacks metal pieces that are themselves stack holders. Each new piece fills the first free
 * place, the pieces beneath it lose their colliders, and the holder's box collider grows to cover
 * the stack. A piece in a stack cannot hold others until it is released, and a piece already
 * carrying pieces cannot be added.
 */
using UnityEngine;

public class MetalStackSH : SnapperHolder
{
	BoxCollider2D m_CachedCollider;
	public float m_InitialColliderSize = 0.355f;
	[HideInInspector]
	public bool m_CanBeSH = true;

	protected override bool CanSnap(Snapper snapper)
	{
		if (snapper == null)
			return false;
		if (!m_CanBeSH)
		{
			return false;
		}
		// Refuses a piece that already carries snapped pieces, so two stacks are never merged.
		if (snapper.GetComponent<MetalStackSH>() != null && snapper.GetComponent<MetalStackSH>().GetSnappedCount() > 0)
		{
			return false;
		}			
		return base.CanSnap(snapper);
	}

	public override void OnSnapped(Snapper snapper)
	{
		base.OnSnapped(snapper);
		// Every snapper here must have a MetalStackSH; the flag stops that piece from accepting
		// pieces while it sits in this stack.
		snapper.GetComponent<MetalStackSH>().m_CanBeSH = false;
		if (GetSnappedCount() <= 1)
			return;

		//disable colliders on previously snapped objects
		for (int i = 0; i < GetSnappedCount() - 1; i++)
		{
			m_SnappedObjects[i].GetComponent<Collider2D>().enabled = false;
		}

		ResizeCollider();
	}

	public override void OnReleased(Snapper snapper)
	{
		base.OnReleased(snapper);
		snapper.GetComponent<MetalStackSH>().m_CanBeSH = true;
		if (GetSnappedCount() == 0)
			return;
		// After the old top piece leaves, the new top piece becomes grabbable again.
		m_SnappedObjects[GetSnappedCount() - 1].GetComponent<Collider2D>().enabled = true;
		ResizeCollider();
	}

	protected override int GetFreeClosestSpot(Snapper s)
	{
		// Ignores the snapper's position and returns the lowest free index, or -1 when every place
		// is taken.
		for (int i = 0; i < m_SnappedPlaces.Length; i++)
		{
			if (!m_SnappedPlaces[i])
			{
				return i;
			}
		}
		return -1;
	}

	BoxCollider2D m_Collider => Get<BoxCollider2D>(1);

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, GetComponent<BoxCollider2D>());
	}

	void ResizeCollider()
	{
		// Each piece beyond the first adds 0.18 to the height, and the centre moves up by half of
		// that. For three pieces the offset is 0.36, size y is 0.355 + 0.36 = 0.715 and offset y
		// is 0.18.
		float offset = 0.18f * (GetSnappedCount() - 1);
		m_Collider.size = new Vector2(m_Collider.size.x, m_InitialColliderSize + offset);
		m_Collider.offset = new Vector2(0, offset / 2f);
	}
}
