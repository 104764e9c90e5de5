/*
 * Mounts a two-part prop onto a character by reparenting its left and right parts to the
 * character's left and right triggers, and swaps the character's box collider to a mounted
 * rectangle. ApplyMountVisual caches the character's collider rectangle before overwriting it, and
 * ResetVisual writes that cached rectangle back, so the two calls must alternate with apply first.
 * While mounted, the prop's own collider is disabled and the parts take configured local poses. On
 * reset they return to fixed poses under this transform.
 */
using UnityEngine;

public class KojukaiAM : AnimatingMount
{
    public Vector3 m_LeftPos;
    public Vector3 m_LeftRot;
    public Vector3 m_LeftScale;
    /// <summary>
    /// Rectangle packed as (offset x, offset y, size x, size y) that is written to the character's
    /// collider while mounted.
    /// </summary>
    public Vector4 m_MountedCollider;
    /// <summary>
    /// The character's collider rectangle from the last mount, in the same packing; only
    /// ApplyMountVisual fills it.
    /// </summary>
    private Vector4 m_CharacterColliderSize;

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        // Caching has to happen before ApplyRectToCollider. Otherwise the mounted rectangle would
        // be cached, and reset could not restore the original.
        CacheCharacterColliderRect(ct.m_Parent.GetComponent<BoxCollider2D>());
        ApplyRectToCollider(ct.m_Parent.GetComponent<BoxCollider2D>(), m_MountedCollider);
        m_LeftLeg.SetParent(ct.m_Parent.m_LeftTrigger.transform);
        m_RightLeg.SetParent(ct.m_Parent.m_RightTrigger.transform);
        // The left part uses this class's m_Left fields, while the right part takes its pose from
        // the shared m_Parameters.
        m_LeftLeg.localEulerAngles = m_LeftRot;
        // The configured scale is passed through DivideVector together with GetLossyScale before
        // it is applied as local scale under the new parent.
        m_LeftLeg.localScale = DivideVector(m_LeftScale, GetLossyScale());
        m_LeftLeg.localPosition = m_LeftPos;
        m_RightLeg.localEulerAngles = m_Parameters.m_Rotation;
        m_RightLeg.localScale = DivideVector(m_Parameters.m_Scale, GetLossyScale());
        m_RightLeg.localPosition = m_Parameters.m_Position;
        m_Collider.enabled = false;
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        ApplyRectToCollider(ct.m_Parent.GetComponent<BoxCollider2D>(), m_CharacterColliderSize);
        m_LeftLeg.SetParent(transform);
        m_RightLeg.SetParent(transform);
        // The reset poses are fixed literals, not values saved before mounting. Any change to the
        // parts' rest layout has to be mirrored here.
        m_LeftLeg.localPosition = new Vector3(-0.05f, 0f, 0.01f);
        m_LeftLeg.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_LeftLeg.localScale = new Vector3(1f, 1f, 1f);
        m_RightLeg.localPosition = new Vector3(-0.2f, 0f, 0f);
        m_RightLeg.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_RightLeg.localScale = new Vector3(1f, 1f, 1f);
        m_Collider.enabled = true;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        m_Components.Add((int)Components.LeftLeg, transform.Find("Left"));
        m_Components.Add((int)Components.RightLeg, transform.Find("Right"));
        m_Components.Add((int)Components.BoxCollider, GetComponent<BoxCollider2D>());
    }

    /// <summary>
    /// Puts the offset into x,y and the size into z,w, the layout that ApplyRectToCollider reads
    /// back.
    /// </summary>
    private void CacheCharacterColliderRect(BoxCollider2D collider)
    {
        m_CharacterColliderSize.x = collider.offset.x;
        m_CharacterColliderSize.y = collider.offset.y;
        m_CharacterColliderSize.z = collider.size.x;
        m_CharacterColliderSize.w = collider.size.y;
    }

    private void ApplyRectToCollider(BoxCollider2D collider, Vector4 v)
    {
        collider.offset = new Vector2(v.x, v.y);
        collider.size = new Vector2(v.z, v.w);
    }

    #region Components
    private enum Components { LeftLeg = 1, RightLeg = 2, BoxCollider = 3 }
    private Transform m_LeftLeg { get { return Get<Transform>((int)Components.LeftLeg); } }
    private Transform m_RightLeg { get { return Get<Transform>((int)Components.RightLeg); } }
    private BoxCollider2D m_Collider { get { return Get<BoxCollider2D>((int)Components.BoxCollider); } }
    #endregion
}
