/*
 * On each enable, jumps the first state of the attached Animation to a random time within its
 * length, so copies start out of step.
 */
using UnityEngine;
using System.Linq;

public class AnimationRandomStart : MonoBehaviour
{
    private Animation anim;
    private void OnEnable()
    {
        anim = GetComponent<Animation>();
        AnimationState state = anim.Cast<AnimationState>().First();
        state.time = Random.Range(0f, state.length);
    }
}
