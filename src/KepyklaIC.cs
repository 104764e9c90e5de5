/*
 * Creates a baked result by finding the given prefab's index in m_Instances, creating that entry,
 * and reporting stove use to analytics.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

public class KepyklaIC : ObjectInstanceCreator
{
   public GameObject KepyklaCreateObject(GameObject replacable)
   {
      AnalyticsManager.Instance.SingleTimeObject("Stove_use");
      int ind = m_Instances.IndexOf(replacable);
      return CreateObject(ind);
   }
}
