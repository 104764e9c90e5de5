/*
 * Shows an alternate sprite while pressed and restores the sprite captured in Start on release.
 */
using UnityEngine;

public class SwitchSpriteOnDown : InteractableObject
{
    private SpriteRenderer m_Renderer;
    private Sprite m_InitSprite;
    public Sprite m_Sprite;

    public override void Start()
    {
        base.Start();
        m_Renderer = GetComponent<SpriteRenderer>();
        m_InitSprite = m_Renderer.sprite;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        SetDownSprite();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // Checks the extra up event of the first InteractableObject on this object, which may be
        // another component, and keeps the pressed sprite when GetClosestEvent finds one.
        InteractableObject io = GetComponents<InteractableObject>()[0];
        if (GetClosestEvent(ref io.m_ExtraUpEvent) == null)
        {
            SetInitSprite();
        }
        base.ActionUp(mousePosition);
    }

    public void SetDownSprite()
    {
        m_Renderer.sprite = m_Sprite;
    }

    public void SetInitSprite()
    {
        m_Renderer.sprite = m_InitSprite;
    }
}
