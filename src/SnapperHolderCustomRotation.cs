/*
 * Snap holder that looks up each snapper by object name in an inspector list to get a per-object
 * offset and rotation. The first matching entry wins. A snapper with no matching entry falls back
 * to the base snap position and to its own rotation offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnapperHolderCustomRotation : SnapperHolder
{
    [System.Serializable]
    public struct SnappedObject
    {
        public string name;

        public Vector3 offset;
        public Vector3 rotation;

    }

    public List<SnappedObject> m_SnappedObjectsData = new List<SnappedObject>();

    protected override Vector3 GetSnapPosition(Snapper snapper, int freeSpot)
    {
        foreach (SnappedObject so in m_SnappedObjectsData)
        {
            if (snapper.name == so.name)
                return so.offset;
        }

        return base.GetSnapPosition(snapper, freeSpot);
    }

    protected override Vector3 GetSnapRotation(Snapper snapper)
    {
        foreach (SnappedObject so in m_SnappedObjectsData)
        {
            if (snapper.name == so.name)
                return so.rotation;
        }

        return snapper.GetRotationOffset(); ;
    }


    
}
