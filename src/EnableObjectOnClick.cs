/*
 * On click, turns a target object off and on again, so its enable logic reruns, and if
 * m_DeactivateTime is positive, hides it after that many seconds.
 */
using System.Collections;
using UnityEngine;

public class EnableObjectOnClick : InteractableObject
{
    public GameObject m_Target;
    public float m_DeactivateTime;

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);
        if (m_Target == null)
        {
            return;
        }

        m_Target.SetActive(false);
        // Cancels a pending deactivation from an earlier click, so each click starts its own full
        // delay.
        StopAllCoroutines();
        m_Target.SetActive(true);

        if (m_DeactivateTime <= 0)
        {
            return;
        }

        StartCoroutine(DeactivateObject());
    }

    private IEnumerator DeactivateObject()
    {
        yield return new WaitForSeconds(m_DeactivateTime);
        if (m_Target != null)
        {
            m_Target.SetActive(false);
        }
    }
}
