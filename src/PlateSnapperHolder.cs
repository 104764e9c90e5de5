/*
 * A SnapperHolder that keeps the base snap rotation and can compute a snapper's width-to-height
 * ratio from its MeshRenderer bounds.
 */
using UnityEngine;

public class PlateSnapperHolder : SnapperHolder
{
    protected override Vector3 GetSnapRotation(Snapper snapper)
    {
        return base.GetSnapRotation(snapper);
    }

    float GetSnapperAspectRatio(Snapper snapper)
    {
        float w = snapper.GetComponent<MeshRenderer>().bounds.extents.x;
        float h = snapper.GetComponent<MeshRenderer>().bounds.extents.y;
        // The ratio of half-extents equals the ratio of full sizes; for example, extents of 2 by 1
        // give 2. A zero height gives an infinite or NaN float result.
        return w / h;

    }
}
