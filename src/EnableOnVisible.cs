/*
 * Shows m_Object while this object's renderer is visible to any camera, including the editor scene
 * view, and hides it otherwise.
 */
using UnityEngine;

public class EnableOnVisible :  MonoBehaviour 
{
    public GameObject m_Object;
    void OnBecameInvisible()
    {
        if (m_Object.activeSelf)
        {
            m_Object.SetActive(false);
        }
    }

    void OnBecameVisible()
    {
        if (!m_Object.activeSelf)
        {
            m_Object.SetActive(true);
        }
    }
}
