/*
 * A snap holder that places snappers at offsets listed by name and turns snappers marked
 * m_CanRotateOnSnap to 90° on Z.
 */
using System.Collections.Generic;
using UnityEngine;

public class VerticalSH : SnapperHolder
{
    public List<SnappedObject> m_SnappedObjectsOffsets = new List<SnappedObject>();
    protected override Vector3 GetSnapRotation(Snapper snapper)
    {
        if (snapper.m_Parameters.m_CanRotateOnSnap)
        {
            return new Vector3(0, 0, 90);
        }

        return snapper.GetRotationOffset();
    }

    protected override Vector3 GetSnapPosition(Snapper snapper, int freeSpot)
    {
        // The first entry whose name equals the snapper's GameObject name wins, and its offset
        // replaces the free-spot position.
        foreach (SnappedObject so in m_SnappedObjectsOffsets)
        {
            if (so.name == snapper.name)
            {
                return so.offset;
            }
        }

        // With no matching name, the base position for the free spot is used.
        return base.GetSnapPosition(snapper, freeSpot);
    }
}
