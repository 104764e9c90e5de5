/*
 * Each time the object is enabled, it starts its legacy Animation after a random wait of 0 to 1.5
 * seconds. Disabling the object stops the animation.
 */
using System.Collections;
using UnityEngine;

public class EnableAnimatorWithRandomDelay : MonoBehaviour 
{
    void OnEnable()
    {
        StartCoroutine(DelayedEnable());
    }

    void OnDisable()
    {
        GetComponent<Animation>().Stop();
    }

    IEnumerator DelayedEnable()
    {
        yield return new WaitForSeconds(Random.Range(0, 1.5f));
        GetComponent<Animation>().Play();
    }
}
