/*
 * Parents the mount to the "Eyes" child of the given transform, with the character argument
 * unused. It places the mount at the height of that parent's "EyesOpen" child with colliders off,
 * so SetParent must run before ApplyMountVisual.
 */
using UnityEngine;

public class GlassesMount : Mount
{

    public override void SetParent(Transform t, CharacterStanding character)
    {
        transform.SetParent(t.Find("Eyes"));
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        transform.localEulerAngles = m_Parameters.m_Rotation;
        transform.localScale = m_Parameters.m_Scale;
        transform.localPosition = new Vector3(m_Parameters.m_Position.x, transform.parent.Find("EyesOpen").localPosition.y, m_Parameters.m_Position.z);
        EnableColliders(false);
    }
}
