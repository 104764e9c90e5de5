/*
 * Deactivates its game object m_Delay seconds after Start, counted in scaled time.
 */
using System.Collections;
using UnityEngine;

public class DeactivateAfterDelay :  MonoBehaviour 
{
    public float m_Delay;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(m_Delay);
        gameObject.SetActive(false);
    }
}
