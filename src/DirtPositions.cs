/*
 * Keeps up to three dirt copies at distinct random points from m_Positions, each parented to its
 * point. On enable the index list is rebuilt and shuffled. Only slots whose dirt is gone are
 * refilled, so dirt that still exists stays where it is. Shuffle is a Fisher–Yates shuffle that
 * uses a new System.Random on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirtPositions : MonoBehaviour
{
    public Transform[] m_Positions;
    public GameObject m_DirtReference;

    private List<int> m_Indexes = new List<int>();
    /// <summary>
    /// The array length fixes how many dirt objects exist, and it needs at least three positions.
    /// </summary>
    private GameObject[] m_DirtObjectsArray = new GameObject[3];

    private void OnEnable() 
    {
        // The index list is rebuilt on every enable, so it holds each position once.
        m_Indexes.Clear();
        for (int i = 0; i < m_Positions.Length; i++)
        {
            m_Indexes.Add(i);
        }

        RecreateDirt();
    }

    public void RecreateDirt()
    {
        m_Indexes.Shuffle();

        for (int i = 0; i < m_DirtObjectsArray.Length; i++)
        {
            RecreateDirt(i);
        }
    }

    public void RecreateDirt(int index)
    {
        // A destroyed Unity object compares equal to null, so cleaned dirt slots are refilled
        // here.
        if (m_DirtObjectsArray[index] == null)
        {
            m_DirtObjectsArray[index] = Instantiate(m_DirtReference, m_Positions[m_Indexes[index]].position, Quaternion.identity, m_Positions[m_Indexes[index]]);
            m_DirtObjectsArray[index].SetActive(true);
        }
    }
}

static class ShuffleList
{
    public static void Shuffle<T>(this List<T> list)
    {
        System.Random rng = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // k falls between 0 and n inclusive, so an element may stay in place.
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
