/*
 * Character holder that, on snap, switches the snapped character's animator state and resizes its
 * box collider, then undoes both on release. The collider's offset and size are cached before the
 * snapped size is applied, and that cache is restored on release. With m_LockAnimation set, the
 * character's locked-animation flag is set on snap and cleared on release. Characters whose
 * animation is already locked are not offered a snap delegate.
 */
using UnityEngine;

public class SnapperHolderAnimation : SnapperHolderCharacter
{
    /// <summary>
    /// Hides the base property so the animation-specific parameter type is exposed.
    /// </summary>
    public DataSnapperHolderAnimation m_Parameters { get { return (DataSnapperHolderAnimation)m_ParameterObject; } }
    Vector4 m_CharacterColliderSize;

    protected override void MoveToHolder (Snapper snapper, Vector3 offset = new Vector3 (), Vector3 rotation = new Vector3 (), bool animate = false, bool useEffects = true)
    {
        base.MoveToHolder (snapper, offset, rotation,animate,useEffects);
        m_SnappedCharacter.SetAnimatorState (GetStateName (), true);
    }

    protected override void Release (Snapper snapper)
    {
        if (m_Parameters.m_LockAnimation) {
            m_SnappedCharacter.m_LockedAnimation = false;
        }

        m_SnappedCharacter.SetAnimatorState (GetStateName (), false);
        // Restores the collider rect cached at snap time, before the base release runs.
        ApplyRectToCollider (m_SnappedCharacter.m_Collider, m_CharacterColliderSize);
        base.Release (snapper);
    }

    protected override void Snap (Snapper snapper, bool animate = true, bool useEffects = true)
    {
        base.Snap (snapper, animate, useEffects);

        if (m_Parameters.m_LockAnimation) {
            m_SnappedCharacter.m_LockedAnimation = true;
        }

        // Must run before the snapped size is applied; otherwise the cache would hold the snapped
        // size.
        CacheCharacterColliderRect(m_SnappedCharacter.m_Collider);
        ApplyRectToCollider (m_SnappedCharacter.m_Collider, m_Parameters.m_SnappedColliderSize);
    }

    protected override void AddSnapDelegate (Snapper snapper)
    {
        CharacterStanding stand = snapper.GetComponent<CharacterStanding>();

        // A character whose animation is already locked is not offered to this holder.
        if(stand.m_LockedAnimation)
            return;

        base.AddSnapDelegate (snapper);
    }

    public virtual string GetStateName()
    {
        // Returns an empty string when no state names are configured.
        if (m_Parameters.m_StateName == null || m_Parameters.m_StateName.Length < 1)
            return string.Empty;

        return  m_Parameters.m_StateName[0];
    }

    /// <summary>
    /// Packs the offset into x and y and the size into z and w, the same layout ApplyRectToCollider
    /// and m_SnappedColliderSize use.
    /// </summary>
    void CacheCharacterColliderRect(BoxCollider2D collider)
    {
        m_CharacterColliderSize.x = collider.offset.x;
        m_CharacterColliderSize.y = collider.offset.y;
        m_CharacterColliderSize.z = collider.size.x;
        m_CharacterColliderSize.w = collider.size.y;
    }

    void ApplyRectToCollider(BoxCollider2D collider, Vector4 v)
    {
        collider.offset = new Vector2 (v.x, v.y);
        collider.size = new Vector2 (v.z, v.w);
    }
}
