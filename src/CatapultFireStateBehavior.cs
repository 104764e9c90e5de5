/*
 * Once per pass through the fire state, at normalized time 0.2, records analytics and launches
 * every snapped object. Each launch switches the object's BlazingStone to ballistic motion and
 * releases it from the holder.
 */
using UnityEngine;

public class CatapultFireStateBehavior : StateMachineBehaviour
{
	/// <summary>
	/// Keeps the launch to one run, although OnStateUpdate is called every frame; OnStateExit
	/// clears it.
	/// </summary>
	private bool stopProcessing;

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.normalizedTime >= 0.2f && !stopProcessing)
		{
			stopProcessing = true;
			AnalyticsManager.Instance.SingleTimeObject("Catapult_use");

			SnapperHolder snapHold = animator.GetComponentInChildren<SnapperHolder>();
			try
			{
				for (int i = snapHold.m_SnappedObjects.Count - 1; i >= 0; i--)
				{
					if (snapHold.m_SnappedObjects[i] != null)
					{
						Snapper snapper = snapHold.m_SnappedObjects[i];
						BlazingStone b = snapper.GetComponent<BlazingStone>();
						b.SetBallistic();
						snapHold.ReleaseWrapper(snapper);
					}
				}
			}
			catch (System.NullReferenceException)
			{
				Debug.LogWarning ("NullRefException - Catapult accessing child Projectile, returned null.");
			}
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		stopProcessing = false;
	}
}
