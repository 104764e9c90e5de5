/*
 * Drives an animated mountable prop's Animator flags and swaps its box collider between two stored
 * rectangles as it is mounted or reset. A press sets Pressed. A release clears Pressed only while
 * unmounted, so a press that ends in a mount keeps the pressed pose until ResetVisual. The
 * Animator and collider come from the component table through the properties below, which read
 * what InitComponents registered under their keys.
 */
using UnityEngine;

public class JugglerBalls : AnimatingMount
{
    /// <summary>
    /// Each entry packs a collider rectangle as (offset x, offset y, size x, size y). Index 0 is
    /// applied while mounted and index 1 on reset, so at least two entries are needed.
    /// </summary>
    public Vector4[] m_ColliderPositions;

    private void OnEnable()
    {
        // Restores the Mounted parameter from m_IsMounted whenever the object is enabled, keeping
        // the animation in step with the stored mount state.
        m_Animator.SetBool("Mounted", m_IsMounted);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Animator.SetBool("Pressed", true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        // When the press turned into a mount, Pressed stays set here; ResetVisual clears it later.
        if (!m_IsMounted)
        {
            m_Animator.SetBool("Pressed", false);
        }
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        m_Animator.SetBool("Mounted", true);
        m_Collider.offset = new Vector2(m_ColliderPositions[0].x, m_ColliderPositions[0].y);
        m_Collider.size = new Vector2(m_ColliderPositions[0].z, m_ColliderPositions[0].w);

        base.ApplyMountVisual(ct);
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        m_Animator.SetBool("Pressed", false);
        m_Animator.SetBool("Mounted", false);
        m_Collider.offset = new Vector2(m_ColliderPositions[1].x, m_ColliderPositions[1].y);
        m_Collider.size = new Vector2(m_ColliderPositions[1].z, m_ColliderPositions[1].w);

        base.ResetVisual(ct);
    }

    public override void InitComponents()
    {
        base.InitComponents();

        m_Components.Add((int)Components.Anim, GetComponent<Animator>());
        m_Components.Add((int)Components.Collider, GetComponent<BoxCollider2D>());
    }

    #region Components
    /// <summary>
    /// Keys under which InitComponents stores the Animator and BoxCollider2D that the properties
    /// below fetch.
    /// </summary>
    private enum Components { Anim = 1, Collider = 2 }
    private Animator m_Animator { get { return Get<Animator>((int)Components.Anim); } }
    private BoxCollider2D m_Collider { get { return Get<BoxCollider2D>((int)Components.Collider); } }
    #endregion
}
