/*
 * Parameterless event delegate and a serializable banner holding image and click URLs.
 */
using UnityEngine;

public delegate void CrossPromoteEvent();

[System.Serializable]
public struct ClickBanner
{
    public string Name;
    public string ImageUrl;
    public string ClickUrl;

}
