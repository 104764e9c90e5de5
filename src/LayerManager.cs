/*
 * Wraps Unity's integer GameObject.layer in a named enum of 32 members, so layers are set and read
 * by name.
 */
using UnityEngine;

public static class LayerManager
{
    /// <summary>
    /// Each member's position is its layer index, from Default at 0 to Ground at 31; inserting or
    /// reordering entries shifts every later layer.
    /// </summary>
    public enum Layers
    {
        Default,
        TransparentFX,
        IgnoreRaycast,
        Hidden1,
        Water,
        UI,
        Hidden2,
        Hidden3,
        Inactive,
        Pressed,
        MountPressed,
        SnapperPressed,
        CharacterTrigger,
        MinoCharacterTrigger,
        Free3,
        Free4,
        Free5,
        Free6,
        Free7,
        Free8,
        NotSet,
        Free10,
        Free11,
        Free12,
        Free13,
        Free14,
        Free15,
        GroundForFlyers,
        GroundCharacter,
        GroundShelf,
        GroundTable,
        Ground
    }

    public static void SetLayer(GameObject g, Layers layer)
    {
        g.layer = (int)layer;
    }

    public static Layers GetLayer(GameObject g)
    {
        return (Layers)g.layer;
    }
}
