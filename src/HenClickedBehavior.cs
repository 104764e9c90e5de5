/*
 * Clears the Clicked trigger on leaving the state, so a click queued during it does not play
 * again.
 */
using UnityEngine;

public class HenClickedBehavior : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("Clicked");
    }
}
