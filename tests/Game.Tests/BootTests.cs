/*
 * Boots from the boot scene, runs half a second of frames and checks that the game reached the
 * main scene with its App singleton and a 60 fps target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    public BootTests() { Engine.Reset(); Scenes.Register(); }

    [Fact]
    public void BootSceneLoadsMainScene()
    {
        SceneManager.LoadScene(Scenes.Boot);
        LevelLoader loader = Object.FindObjectOfType<LevelLoader>();
        Assert.NotNull(loader);
        Engine.Run(0.5f);
        Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
        // Unity's overloaded == treats a destroyed object as null even though the local reference
        // is still set.
        Assert.True(loader == null);
        Assert.Null(Object.FindObjectOfType<LevelLoader>());
        Assert.Same(Object.FindObjectOfType<App>(), App._Instance);
        Assert.Equal(60, Application.targetFrameRate);
    }
}
