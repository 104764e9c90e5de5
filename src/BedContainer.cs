/*
 * Lays out a row of bed slots, each an object with a BedSHA. Start records every object's local
 * position and its BedSHA, in the same index order. Redistribute is called by BedSHA whenever a
 * slot is snapped or released. It counts the occupied slots, spreads those out and collapses the
 * empty ones onto the middle slot. Start must have run before Redistribute, which reads initial
 * positions 0, 1 and 2 and so expects at least three objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class BedContainer : MonoBehaviour
{
    public List<GameObject> m_Objects;
    protected List<BedSHA> m_SnappedGOObjects = new List<BedSHA>();
    /// <summary>
    /// Parallel to m_Objects and m_SnappedGOObjects. Index 1 serves as the centre position.
    /// </summary>
    protected Vector3[] m_InitialPositions;

    public void Start()
    {
        m_SnappedGOObjects.Clear();
        m_InitialPositions = new Vector3[m_Objects.Count];

        for (int i = 0; i < m_InitialPositions.Length; i++)
        {
            m_InitialPositions[i] = m_Objects[i].transform.localPosition;
            m_SnappedGOObjects.Add(m_Objects[i].GetComponent<BedSHA>());
        }
    }

    public void Redistribute()
    {
        List<int> indexes = new List<int>();

        // Collects the indices of slots holding at least one snapped object, in list order.
        for (int i = 0; i < m_SnappedGOObjects.Count; i++)
        {
            if (m_SnappedGOObjects[i].GetSnappedCount() > 0)
            {
                indexes.Add(i);
            }
        }

        Vector3[] targetPositions = new Vector3[m_SnappedGOObjects.Count];

        //3 abjetct SH holders
        if (indexes.Count == 3)
        {
            // With all three occupied, every slot returns to its recorded position.
            for (int i = 0; i < targetPositions.Length; i++)
            {
                targetPositions[i] = m_InitialPositions[i];
            }
        }
        else if (indexes.Count == 2)
        {
            // With two occupied, every slot first goes to the centre. Then the first occupied slot
            // moves 75% of the way toward position 0 and the second 75% toward position 2.
            // Example: x = -2, 0, 2 gives -1.5 and 1.5.
            for (int i = 0; i < targetPositions.Length; i++)
            {
                targetPositions[i] = m_InitialPositions[1];
            }

            targetPositions[indexes[0]] = 0.75f * m_InitialPositions[0] + 0.25f * m_InitialPositions[1];
            targetPositions[indexes[1]] = 0.75f * m_InitialPositions[2] + 0.25f * m_InitialPositions[1];
        }
        else if (indexes.Count <= 1)
        {
            // With none or one occupied, all slots collapse onto the centre position.
            for (int i = 0; i < targetPositions.Length; i++)
            {
                targetPositions[i] = m_InitialPositions[1];
            }
        }

        for (int i = 0; i < targetPositions.Length; i++)
        {
            TweenLocalPosition tp = gameObject.GetComponent<TweenLocalPosition>();
            if (tp != null)
            {
                Destroy(tp);
            }
            // With no occupied slots, positions are set instantly. Otherwise each slot tweens to
            // its target over 0.4 seconds.
            if (indexes.Count == 0)
            {
                m_SnappedGOObjects[i].transform.localPosition = targetPositions[i];
            }
            else
            {
                TweenLocalPosition.Begin(m_SnappedGOObjects[i].transform.gameObject, 0.4f, targetPositions[i]);
            }
        }
    }
}
