using UnityEngine;

public class CannonSnapperHolder : SnapperHolder
{
	public bool m_SnapInProgress;

	//Overrides base method, so a snapper can not be added while cannon sequence is playing
	protected override bool CanSnap(Snapper snapper)
	{
		// Layer 0 state decides whether loading is allowed.
		AnimatorStateInfo asi = m_Animator.GetCurrentAnimatorStateInfo(0);
		return base.CanSnap(snapper) && (asi.IsName("Idle"));
	}

	//Overrides base method, so a snapper can be moved to a specific snap position, and fires afterwards.
	protected override void MoveToHolder(	Snapper snapper, 
											Vector3 position = default(Vector3), 
											Vector3 rotation = default(Vector3),
											bool animate = true, 
											bool useEffects = true)
	{
		SetParent(snapper.transform);
		// Stays true until the second tween finishes; Cannon reads it to keep the barrel raised.
		m_SnapInProgress = true;

		//Because animation curves might not work here, smooth is used for the rotation.
		TweenRotation.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, rotation);
		TweenScale.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, Vector3.one * 1);

		// Two chained moves: first to the given snap position, then to MoveEnd, and only then the
		// cannon fires.
		TweenLocalPosition.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, snapper.transform.localPosition, position, delegate 
		{
			if(useEffects)
			{
				PlayEffects(snapper);
			}
			
			TweenLocalPosition.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, snapper.transform.localPosition, m_PositionEnd.localPosition, delegate 
				{
					m_Animator.SetTrigger("Fire");
					// Cleared after the Fire trigger so the barrel cannot drop before firing.
					m_SnapInProgress = false;
				}, UITweener.Method.EaseInOut);
			}, UITweener.Method.EaseInOut);
	}

	//If removed from cannon before firing, release and destroy it.
	public void RemoveUnfiredAmmo()
	{
		// Nothing to remove when empty; a null first entry is also skipped.
		if (m_SnappedObjects.Count == 0)
			return;
		if(m_SnappedObjects[0] != null)
		{
			GameObject temp = m_SnappedObjects[0].gameObject;
			// Released before destroying so the holder drops its reference first.
			ReleaseWrapper(m_SnappedObjects[0]);
			Destroy(temp);
		}
	}

	public override void InitComponents ()
	{
		base.InitComponents ();
		m_Components.Add((int)ComponentType.Animator, GetComponent<Animator>());
		// Requires a child named "MoveEnd"; it is the final loading point before firing.
		m_Components.Add((int)ComponentType.MoveEnd, transform.Find("MoveEnd"));
	}

	private enum ComponentType { Animator = 1, MoveEnd = 2 }
	Animator m_Animator { get {return Get<Animator>((int)ComponentType.Animator);} }
	Transform m_PositionEnd { get {return Get<Transform>((int)ComponentType.MoveEnd);} }
}
