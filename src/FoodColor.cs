/*
 * Serialized food flags plus a colour that defaults to opaque black.
 */
using UnityEngine;

public class FoodColor : MonoBehaviour
{
    public bool m_IsSpices;

    public bool m_CanBeBaked = true;
    public bool m_CanBeBoiled = true;
    public bool m_CanBeEaten = true;

    public Color m_Color = new Color(0, 0, 0, 1);
}
