/*
 * Mount data naming the animator state to toggle and whether it locks further mounts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Animating Mount Data", menuName = "GamePlay/Animating Mount Object", order = 1)]
public class DataAnimatingMount : DataMount
{
    public bool m_LockingAnimation = false;
    public string m_AnimationStateName;
}
