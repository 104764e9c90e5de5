/*
 * Snap holder that puts snapped objects under its GhostParent child and moves them through a
 * mid-animation point in two eased local-position tweens. It then sets them bobbing in a looping
 * levitation tween, which is destroyed on release.
 */
using UnityEngine;

public class SnapperHolderGhost : SnapperHolder
{
	UITweener m_Tween;

	/// <summary>
	/// The curve goes 0, 1 at half time, then 0, so each loop of the tween goes out toward its end
	/// point and comes back.
	/// </summary>
	AnimationCurve m_LevitationCurve = new AnimationCurve(new Keyframe(0,0),
		                                            new Keyframe(0.5f,1),
		                                            new Keyframe(1,0));

	protected override void MoveToHolder(Snapper snapper, Vector3 position = new Vector3(),  Vector3 rotation = new Vector3(),  bool animate = true, bool useEffects = true)
	{
		SetParent(snapper.transform);

		// With animate false each tween here gets a duration of 0.
		TweenRotation.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, rotation);

		TweenLocalPosition.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, snapper.transform.localPosition, m_MidAnimationPosition.localPosition, delegate ()
		{
			TweenLocalPosition.Begin(snapper.gameObject, animate ? m_Parameters.m_TransitionSpeed : 0, snapper.transform.localPosition, position, delegate()
			{
				if(useEffects)
					PlayEffects(snapper);
			}, UITweener.Method.EaseInOut);
		}, UITweener.Method.EaseInOut);

		// At zero transition speed the effects are started here at once.
		if(m_Parameters.m_TransitionSpeed == 0 && useEffects)
			PlayEffects(snapper);

		//Levitating effect
		if(!useEffects)
			m_Tween = TweenLocalPosition.Begin(snapper.gameObject, 5f, 0, new Vector3(0f,1f,-0.2f), new Vector3(0f,-3f,-0.2f), UITweener.Style.Loop, m_LevitationCurve);
	}

	protected override void PlayEffects(Snapper snapper)
	{
		m_Tween = TweenLocalPosition.Begin(snapper.gameObject, 5f, 0, new Vector3(0f,1f,-0.2f), new Vector3(0f,-3f,-0.2f), UITweener.Style.Loop, m_LevitationCurve);

		base.PlayEffects(snapper);
	}

	public override void OnReleased (Snapper snapper)
	{
		base.OnReleased (snapper);
		// Only the latest levitation tween is kept in m_Tween, so that is the one destroyed.
		Destroy(m_Tween);
	}

	protected override void SetParent(Transform snapper)
	{
		snapper.transform.SetParent(m_GhostParent);
	}

	public override void InitComponents()
	{
		base.InitComponents();
		m_Components.Add(1, transform.Find("GhostParent"));
		m_Components.Add(2, transform.Find("MidAnimationPosition"));
	}

	Transform m_MidAnimationPosition{get{return Get<Transform>(2);}}
	Transform m_GhostParent{get{return Get<Transform>(1);}}
}
