/*
 * Destroys its game object m_Delay seconds (default 1) after Start, in scaled time.
 */
using System.Collections;
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour 
{
    public float m_Delay = 1;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(m_Delay);
        Destroy(gameObject);
    }
}
