/*
 * Restores fixed world z values on listed transforms when the object lands and when it is
 * released. Each m_Transforms[i] is paired with m_PositionZ[i].
 */
using UnityEngine;
using System.Collections.Generic;

public class KeepColliderZ : InteractableObject
{

    public List<float> m_PositionZ = new List<float>();
    public List<Transform> m_Transforms = new List<Transform>();


    public override void Start ()
	{
		base.Start();

        // Assignment replaces any delegate already set on the GravityObject.
        GetComponent<GravityObject>().m_HitGroundDelegate = AllignObjects;
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        AllignObjects();
        base.ActionUp(mousePosition);
    }

    void AllignObjects()
    {
        for (int i = 0; i < m_Transforms.Count; i++)
                m_Transforms[i].position = new Vector3(m_Transforms[i].position.x, m_Transforms[i].position.y, m_PositionZ[i]);
    }
}
