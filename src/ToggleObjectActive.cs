/*
 * Each press flips a target object's active state, tracked in m_Active rather than read from the
 * object; with m_ToggleBack it flips again after m_Delay seconds, once for each press.
 */
using System.Collections;
using UnityEngine;

public class ToggleObjectActive : InteractableObject
{
    public GameObject m_Object;
    public bool m_Active = false;
    public bool m_ToggleBack = false;
    public float m_Delay;

    public override void ActionDown(Vector3 mousePosition)
    {
        Toggle();
        if (m_ToggleBack)
        {
            StartCoroutine(DelayedToggle());
        }
        base.ActionDown(mousePosition);
    }

    private void Toggle()
    {
        m_Active = !m_Active;
        m_Object.SetActive(m_Active);
    }

    private IEnumerator DelayedToggle()
    {
        yield return new WaitForSeconds(m_Delay);
        Toggle();
    }
}
