/*
 * Trash can inside the toilet that accepts items only while the parent animator's base layer is in
 * the ToiletOpen state, and shrinks tall items as they drop in.
 */
using UnityEngine;


public class ToiletTrashCan : TrashCan
{
    protected override void OnTriggerEnter2D(Collider2D other)
	{
		if(IsOpen())
		{
			base.OnTriggerEnter2D(other);
		}
	}

	bool IsOpen()
	{
		// This reads layer 0's current state, so while the animator is still transitioning into
		// ToiletOpen the can counts as closed.
		return m_Animator.GetCurrentAnimatorStateInfo(0).IsName("ToiletOpen");
	}

	float GetTargetHeight(Collider2D target)
	{
        return target.bounds.size.y;
	}

    #region Animations
    protected override void MoveToEnd(GameObject g)
    {
        Collider2D coll = g.GetComponent<Collider2D>();

        base.MoveToEnd(g);

        // Items whose collider bounds are more than 0.6 units tall are scaled to 0.15 over 0.4
        // seconds.
        if(GetTargetHeight(coll) > 0.6f)
        TweenScale.Begin(g, 0.4f, Vector3.one * 0.15f);
    }
    #endregion


    #region Components
    Animator m_Animator { get { return Get<Animator>(3); } }
	#endregion

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(3, GetComponentInParent<Animator>());
	}
	#endregion
}
