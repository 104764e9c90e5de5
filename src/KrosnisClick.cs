/*
 * Forwards each press on this object to m_Kepykla.ClickWrapper after the base press handling.
 */
using UnityEngine;

public class KrosnisClick : InteractableObject
{
    public Kepykla m_Kepykla;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Kepykla.ClickWrapper();
    }
}
