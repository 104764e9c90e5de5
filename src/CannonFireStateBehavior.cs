/*
 * On entering the fire state, attaches and enables a BallisticMotion on the holder's first snapped
 * object and releases it. It then plays the fire sound and stores a random flight sound on the
 * Cannon. A null reference along the way is logged as a warning instead of propagating.
 */
using UnityEngine;
using System.Linq;

public class CannonFireStateBehavior : StateMachineBehaviour
{
	Cannon m_Cannon;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		AnalyticsManager.Instance.SingleTimeObject("Cannon_use");

		CannonSnapperHolder sh = animator.GetComponent<CannonSnapperHolder>();
		m_Cannon = animator.gameObject.GetComponent<Cannon>();

		try
		{
			Snapper snapper = sh.m_SnappedObjects [0];
			snapper.gameObject.AddComponent<BallisticMotion>();
			snapper.GetComponent<BallisticMotion>().enabled = true;
			sh.ReleaseWrapper(snapper);

			SoundManager.PlayAudio(CastleSounds.Floor3.CannonFire);
			m_Cannon.m_FlyAudio = SoundManager.CreateAudio(GetRandomSound(), 0.5f, false, m_Cannon.transform);
		}
		catch (System.NullReferenceException)
		{
			Debug.LogWarning ("NullRefException - Cannon accessing child Projectile, returned null.");
		}
	}

	//Generates a random audio clip
	private AudioClip GetRandomSound()
	{
		// Integer Random.Range excludes its upper bound, so the index stays between 0 and Count-1.
		int random = Random.Range(0, m_Cannon.m_FlySounds.Count);
		return m_Cannon.m_FlySounds[random];
	}
}
