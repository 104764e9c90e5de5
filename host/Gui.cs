// The main scene's GUI root and managers: the objects the menus and HUD look up by path.
using UnityEngine;

public static class Gui
{
    public static void Build()
    {
        new GameObject("App").AddComponent<App>();
    }
}
