// The scenes' builders: the objects Unity's scene files would hold, built in code (scenes are not written).
using UnityEngine;

public static class Scenes
{
    public const string Boot = "Boot";
    public const string Main = "Scene";

    public static void Register()
    {
        Engine.AddScene(Boot, () =>
        {
            LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
            loader.m_Progress = loader.gameObject.AddComponent<MeshRenderer>();
            loader.m_Progress.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
        });
        Engine.AddScene(Main, BuildMain);
    }

    public static void BuildMain()
    {
        Room.Build();
        Gui.Build();
    }
}
