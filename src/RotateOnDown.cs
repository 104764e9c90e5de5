/*
 * Rotates the object to a fixed local Euler angle on press, either at once or through a 0.1 s
 * tween, and can rotate it back on release.
 */
using UnityEngine;

public class RotateOnDown : InteractableObject
{
    public Vector3 m_Rotation;
    public bool m_SmoothRotation = false;
    public bool m_RotateBack = false;

    private Vector3 m_InitRotation = new Vector3();

    public override void Start()
    {
        base.Start();
        if (m_RotateBack)
        {
            // The starting rotation is captured only when rotating back is enabled; otherwise
            // m_InitRotation stays zero.
            m_InitRotation = transform.localEulerAngles;
        }
    }
    
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (m_SmoothRotation)
        {
            TweenRotation.Begin(gameObject, 0.1f, m_Rotation);
        }
        else
        {
            transform.localEulerAngles = m_Rotation;
        }
    }
    
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (m_RotateBack)
        {
            // A mounted object keeps its pressed pose, and destroying the tween component halts
            // any rotation still in progress.
            if (GetComponent<Mount>() && GetComponent<Mount>().m_IsMounted)
            {
                Destroy(GetComponent<TweenRotation>());
                return;
            }
            
            // Rotating back happens only when GetClosestEvent finds no extra up event.
            if (GetClosestEvent(ref m_ExtraUpEvent) == null)
            {
                // A liquid container's rest angle replaces the captured one: zero when snapped to
                // a parent, otherwise its ground rotation, so a ground rotation of 90 gives (0, 0,
                // 90).
                if(GetComponent<LiquidContainer>())
                {
                    if (GetComponent<Snapper>())
                    {
                        if (GetComponent<Snapper>().m_Parent != null)
                        {
                            m_InitRotation = new Vector3(0, 0, 0);
                        }
                        else
                        {
                            m_InitRotation = new Vector3(0, 0, GetComponent<LiquidContainer>().m_Parameters.m_GroundRotation);
                        }
                    }
                    else
                    {
                        m_InitRotation = new Vector3(0, 0, GetComponent<LiquidContainer>().m_Parameters.m_GroundRotation);
                    }
                }
                if (m_SmoothRotation)
                {
                    TweenRotation.Begin(gameObject, 0.1f, m_InitRotation);
                }
                else
                {
                    transform.localEulerAngles = m_InitRotation;
                }
            }
        }
    }
}
