/*
 * Holds the serializable records for app and banner data, and wraps Unity's JsonUtility so that a
 * top-level JSON array can be parsed into a typed array.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AppInfo
{
    public string AppName;
    public string OS;
}

[System.Serializable]
public class BannerInfo
{
    public string AppName;
    public string IconURL;
    public string[] ImageURL;
    public string Link;
}

[System.Serializable]
public class BannerComponents
{
    public string m_AppName;
    public string m_Applink;
    public GameObject m_Object;
    public Texture2D m_Icon;
    public List<Texture2D> m_ScreenShots = new List<Texture2D>();
    public int m_TweenIndex = 0;
    public List<TweenAnchorPosition> m_Tweens = new List<TweenAnchorPosition>();

    public BannerComponents(string name, string link)
    {
        m_AppName = name;
        m_Applink = link;
    }
}

public class JsonHelper
{
    public static T[] getJsonArray<T>(string json)
    {
        // JsonUtility cannot parse a bare array, so the text is wrapped as the field of Wrapper:
        // "[a,b]" becomes { "array": [a,b]}.
        string newJson = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
