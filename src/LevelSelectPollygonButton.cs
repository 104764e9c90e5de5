/*
 * Collider-based click target that runs its assigned delegate on mouse down while m_Interactable
 * is true.
 */
using UnityEngine;

public class LevelSelectPollygonButton : MonoBehaviour
{
    public ActionDelegate m_clickDelegate;
    public bool m_Interactable = true;

    private void OnMouseDown()
    {
        if (m_Interactable)
        {
            m_clickDelegate();
        }
    }
}
