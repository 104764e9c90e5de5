/*
 * Plays the barrel-raising sound when the ready-to-fire state is entered and the barrel-lowering
 * sound when it is left.
 */
using UnityEngine;

public class CannonReadyToFireStateBehavior : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		SoundManager.PlayAudio(CastleSounds.Floor3.CannonBarrelUp);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		SoundManager.PlayAudio(CastleSounds.Floor3.CannonBarrelDown);
	}
}
