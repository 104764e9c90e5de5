/*
 * Four editor toggles for which gizmo categories to draw, each stored in PlayerPrefs as an int so
 * it persists between sessions. A key that was never set reads as 0, meaning false. Setting true
 * writes 1 and false writes 0, and any stored value other than 1 reads as false.
 */
using UnityEngine;

public class DataGizmos
{
    #region PlayerPrefs

    public static bool m_DrawGravityObjects
    {
        get
        {
            return PlayerPrefs.GetInt("Gizmos_Gravity_Object", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Gizmos_Gravity_Object", value ? 1 : 0);
        }
    }

    public static bool m_DrawInteractableObjects
    {
        get
        {
            return PlayerPrefs.GetInt("Gizmos_Interactable_Object", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Gizmos_Interactable_Object", value ? 1 : 0);
        }
    }

    public static bool m_DrawSnapperHolders
    {
        get
        {
            return PlayerPrefs.GetInt("Gizmos_Snapper_Holder", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Gizmos_Snapper_Holder", value ? 1 : 0);
        }
    }

    public static bool m_DrawMovingObjects
    {
        get
        {
            return PlayerPrefs.GetInt("Gizmos_Moving_Objects", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Gizmos_Moving_Objects", value ? 1 : 0);
        }
    }

    #endregion

}
