/*
 * When the Hatch state exits, this hands the egg over for destruction, rolls it down and clears
 * EggOverHen. The order matters because RollDownEgg reads m_EggToDestroy.
 */
using UnityEngine;

public class HenHatchBehavior : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<HatchingHen>().FreeCurrentEggReference();
        animator.GetComponent<HatchingHen>().RollDownEgg();
        animator.SetBool("EggOverHen", false);
    }
}
