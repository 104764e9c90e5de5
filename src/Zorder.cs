/*
 * Gives a point a depth from its place inside the floor's rectangle, clamped to that rectangle:
 * points nearer the bottom-left get more negative z, and each layer is shifted by a further 5 per
 * layer index.
 */
using UnityEngine;

public class Zorder : MainComponent
{
    public static Vector3 GetOrderedPosition(Vector3 v, ZLayer layer, int floor = 0)
    {
        var orderOffset = 5;
        Vector3[] bounds = GetCorners(v, floor);
        v.x = Mathf.Clamp(v.x, bounds[0].x, bounds[1].x);
        v.y = Mathf.Clamp(v.y, bounds[0].y, bounds[1].y);
        Vector2 offset = new Vector2((v.x - bounds[0].x) / (bounds[1].x - bounds[0].x),
                (v.y - bounds[0].y) / (bounds[1].y - bounds[0].y));

        offset = new Vector2(1 - offset.x, 1 - offset.y);

        // At the rectangle's centre both inverted offsets are 0.5, so z = -2 - 5 - 5 * layer,
        // which is -17 for layer index 2.
        float z = offset.x * -4f + offset.y * -10f - (int)layer * orderOffset;

        if (layer == ZLayer.Elevator)
        {
            // The Elevator layer gets +45 instead of the layer subtraction, so the centre gives -7
            // + 45 = 38.
            z = offset.x * -4f + offset.y * -10f + orderOffset * 9;
        }

        return new Vector3(v.x, v.y, z);
    }

    public static Vector3[] GetCorners(Vector3 position, int floor = 0)
    {
        Vector3[] corners = new Vector3[2];
        Rect borderRect = CameraControll.CallGetFloorRect(floor);
        corners[0] = new Vector3(borderRect.x, borderRect.y, 0);
        corners[1] = new Vector3(borderRect.x + borderRect.width, borderRect.y + borderRect.height, 0);
        return corners;
    }
}
