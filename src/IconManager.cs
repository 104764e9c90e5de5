using UnityEngine;

// Scene-view label icons on editor helper objects. Such icons exist only in the Unity editor, so
// in the game setting or removing one changes nothing.
public static class IconManager
{
    public enum LabelIcon
    {
        Gray,
    }

    public static void SetIcon(GameObject go, LabelIcon icon)
    {
    }

    public static void RemoveIcon(GameObject go)
    {
    }
}
