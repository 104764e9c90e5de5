/*
 * Foot trigger for shoes. Before base Start it finds the lower left and right leg bones by fixed
 * rig paths under the parent and initializes any starting ShoeMount. TweenMountDown does not
 * animate and ignores the offset. It places the shoe 0.3 below this trigger, minus the shoe's
 * bottom centre, at the idle Z layer of the parent's floor.
 */
using UnityEngine;

public class ShoeTrigger : CharacterTrigger 
{
    public override void Start()
    {
        m_LeftLeg = transform.parent.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1");
        m_RightLeg = transform.parent.Find("Body1/RightLeg1 1/RightLeg2 1/RightLeg3 1");

        if (m_StartingMount != null)
        {
            m_StartingMount.GetComponent<ShoeMount>().Init();
        }

        base.Start();
    }

    public override void TweenMountDown(Mount mount, Vector3 offset)
    {
        // Zorder derives the depth from the idle layer and floor, so the shoe sorts like a resting
        // object.
        mount.transform.position = Zorder.GetOrderedPosition(
            transform.position - Vector3.up * .3f - mount.GetComponent<ObjectBottom>().m_Center,
            ZLayer.Idle, m_Parent.m_Floor);
    }

    public ShoeMount m_CurrentShoe;

    public Transform m_LeftLeg;
    public Transform m_RightLeg;
}
