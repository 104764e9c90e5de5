/*
 * Collects each object that an ObjectInstanceCreator on the same GameObject spawns; nothing in
 * this class removes entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectInstanceLimiter : MonoBehaviour {

    public List<GameObject> m_FruitList = new List<GameObject>();

    public void AddInstance(GameObject g)
    {
        m_FruitList.Add(g);
    }
}
