/*
 * Keeps a static reference to itself, caps the frame rate at 60, and calls SaveManager.Save when
 * the app pauses or quits.
 */
using UnityEngine;

public class App : MonoBehaviour
{
	public static App _Instance;
    public static bool _CanReload = false;
	public GameObject m_Intro;

    void Awake()
    {
        _Instance = this;
        Application.targetFrameRate = 60;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
            SaveManager.Save();
    }

    void OnApplicationQuit()
    {
        SaveManager.Save();
    }
}
