/*
 * Bat hiding spot. While m_BatIsHome is true, a loop waits 3 s, picks a random hole and makes its
 * eyes blink and its collider clickable for 5.5 s, then stops both. While the bat is away the loop
 * waits one frame at a time. EnableHoles switches every hole collider at once.
 */
using System.Collections;
using UnityEngine;

public class HidingBat : InteractableObject
{
    public GameObject m_Bat;
    public GameObject[] m_Nisos;
   
    public bool m_BatIsHome = true;
    
    private void OnEnable()
    {
        if (m_BatIsHome)
        {
            // The bat is scaled to zero while at home; only this branch starts the loop from
            // OnEnable.
            m_Bat.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);      
            StartCoroutine(EyeShowAndBlink());
        }
    }

    public void EnableBlinkingEyes()
    {
        StartCoroutine(EyeShowAndBlink());
    }

    IEnumerator EyeShowAndBlink()
    {
        while (true)
        {
            if (m_BatIsHome)
            {
                yield return new WaitForSeconds(3);
                // The integer range excludes its maximum, so any hole can be chosen; an empty
                // m_Nisos throws.
                int RandomNumber = Random.Range(0, m_Nisos.Length);
                m_Nisos[RandomNumber].GetComponent<Animator>().SetTrigger("StartBlink");
                m_Nisos[RandomNumber].GetComponent<Collider2D>().enabled = true;
                yield return new WaitForSeconds(5.5f);
                m_Nisos[RandomNumber].GetComponent<Animator>().SetTrigger("StopBlink");
                m_Nisos[RandomNumber].GetComponent<Collider2D>().enabled = false;
            }
            else
            {
                // Waiting one frame keeps the loop running until the bat returns, without looping
                // within a single frame.
                yield return null;
            }
        }
    }

    public void EnableHoles(bool enable)
    {
        for (int i = 0; i < m_Nisos.Length; i++)
        {
            m_Nisos[i].GetComponent<Collider2D>().enabled = enable;
        }
    }
	
}
