/*
 * Calls a callback once per frame until it returns true, then disables itself; SetAction installs
 * a new callback and re-enables updates.
 */
using UnityEngine;

public class ActionOnUpdate : MonoBehaviour
{
    public UpdateActionDelegate m_Action;

    private void Update()
    {
        if (m_Action != null && m_Action())
        {
            enabled = false;
        }
    }

    public void SetAction(UpdateActionDelegate del)
    {
        m_Action = del;
        enabled = true;
    }
}
