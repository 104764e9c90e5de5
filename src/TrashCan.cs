/*
 * Trash can that swallows recyclable gravity objects dropped inside its trigger. Entering
 * registers a release action on the object, and leaving removes it. On release the object loses
 * gravity, shrinks and tweens to the MoveStart child, then to MoveEnd, where it is destroyed while
 * the can squashes and a trash sound plays.
 */
using UnityEngine;


public class TrashCan : InteractableObject
{
    #region Serialized Variables
    public AnimationCurve m_ScaleCurve;
    #endregion

    #region Components
	Transform m_PositionStart { get { return Get<Transform>(1); } }
	Transform m_PositionEnd { get { return Get<Transform>(2); } }
    #endregion


    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
		GravityObject go = other.GetComponent<GravityObject>();

		if (!go) return;
		// Objects that cannot be recycled are ignored and fall normally.
		if (!go.m_Parameters.m_CanRecycle) return;

		// The action is keyed by this can's object, so OnTriggerExit2D can remove it if the item
		// is carried out again before release.
		go.AddEvent(ActionType.Up, gameObject, () =>
		{
			go.EnableGravity(false);

			MoveToStart(go.gameObject);
		}, 1f);
    }

	void OnTriggerExit2D(Collider2D other)
	{
		GravityObject go = other.GetComponent<GravityObject>();

		if (!go) return;

		go.RemoveEvent(ActionType.Up, gameObject);
	}

	void MoveToStart(GameObject g)
	{
		TweenScale.Begin(g, 0.4f, Vector3.one * 0.6f);

		// Chains the two moves: MoveToEnd starts only when the move to MoveStart finishes.
		TweenPosition.Begin(g, 0.4f, m_PositionStart.position, g.transform.position, () => 
		{
			MoveToEnd(g);
        }, UITweener.Method.EaseInOut);
	}

	protected virtual void MoveToEnd(GameObject g)
	{
		// Scales the can itself between (1.0625, 0.9, 1) and one over a second along m_ScaleCurve,
		// a squash as the item lands.
		TweenScale.Begin(gameObject, 1, new Vector3 (1.0625f, 0.9f, 1), Vector3.one, m_ScaleCurve, UITweener.Method.Linear);

		TweenPosition.Begin(g, 0.4f, m_PositionEnd.position, g.transform.position, () => 
		{
            // The item is destroyed only after it reaches MoveEnd, so subclasses can still tween
            // it during MoveToEnd.
            Destroy(g);
        }, UITweener.Method.EaseInOut);

        SoundManager.PlayAudio(CastleSounds.Trash, 0.15f);
    }

	#region Init
	public override void InitComponents()
	{
		base.InitComponents();

		m_Components.Add(1, transform.Find("MoveStart"));

		m_Components.Add(2, transform.Find("MoveEnd"));
	}
	#endregion
}
