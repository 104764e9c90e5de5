/*
 * Plays the cannon roll sound when the carriage state starts and clears the animator's ReadyToFire
 * flag when that state ends.
 */
using UnityEngine;

public class CannonCarriageToIdleStateBehavior : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		SoundManager.PlayAudio(CastleSounds.Floor3.CannonRoll);
	}
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("ReadyToFire", false);
	}
}
