/*
 * Runs an optional parameterless callback each time the component is enabled, and again whenever
 * ManualCall is invoked.
 */
using UnityEngine;

public class ActionOnEnable : MonoBehaviour
{
    public ActionDelegate m_Action;

    private void OnEnable()
    {
        if (m_Action != null)
        {
            m_Action();
        }
    }

    public void ManualCall()
    {
        if (m_Action != null)
        {
            m_Action();
        }
    }
}
