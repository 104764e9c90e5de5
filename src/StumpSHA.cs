/*
 * Holder that turns off its KelmasColl child collider while something is snapped and back on at
 * release. It allows a snap only while it has exactly one child transform.
 */
using UnityEngine;

public class StumpSHA : SnapperHolderAnimation
{
	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, transform.Find("KelmasColl").GetComponent<Collider2D>());
	}

	public override void OnSnapped(Snapper snapper)
	{
		base.OnSnapped(snapper);
		m_Collider.enabled = false;
	}

	public override void OnReleased(Snapper snapper)
	{
		base.OnReleased(snapper);
		m_Collider.enabled = true;
	}

	protected override bool CanSnap(Snapper snapper)
	{
		return base.CanSnap(snapper) && transform.childCount == 1;
	}

	Collider2D m_Collider{get{return Get<Collider2D>(1);}}
}
