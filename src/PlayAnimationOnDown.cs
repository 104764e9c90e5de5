/*
 * Plays the assigned Animation's default clip each time the object is pressed.
 */
using UnityEngine;

public class PlayAnimationOnDown : InteractableObject
{
    public Animation m_Animation;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Animation.Play();
    }
}
