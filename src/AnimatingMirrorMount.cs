/*
 * Places a mount with a mirrored pose for triggers on the left and leaves the animator alone.
 * ApplyMountVisual skips the base call and sets the transform straight from m_Parameters, picking
 * the pose from the trigger's name. It then disables colliders and may flip the trigger's "Hand"
 * sprite vertically; ResetVisual clears that flip after the base reset.
 */
using UnityEngine;

public class AnimatingMirrorMount : AnimatingMount
{
    public enum MirrorHand { Left, Right }
    public bool m_FlipHandSprite;
    public MirrorHand m_MirrorHand = MirrorHand.Right;

    /// <summary>
    /// Empty, so the calls from ApplyMountVisual and from AnimatingMount.ResetVisual change no
    /// animator state and set no lock.
    /// </summary>
    public override void SetAnimationState(CharacterTrigger ct, bool value)
    {

    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        // A name containing "Left" negates z rotation, x scale and every position axis, so
        // position (0.2, 0.1, 0) becomes (-0.2, -0.1, 0).
        if (ct.name.Contains("Left"))
        {
            m_Trigger = ct;
            transform.localEulerAngles = new Vector3(m_Parameters.m_Rotation.x, m_Parameters.m_Rotation.y, m_Parameters.m_Rotation.z * -1);
            transform.localScale = new Vector3(m_Parameters.m_Scale.x * -1, m_Parameters.m_Scale.y, m_Parameters.m_Scale.z);
            transform.localPosition = new Vector3(m_Parameters.m_Position.x * -1, m_Parameters.m_Position.y * -1, m_Parameters.m_Position.z * -1);
        }
        else
        {
            m_Trigger = ct;
            transform.localEulerAngles = new Vector3(m_Parameters.m_Rotation.x, m_Parameters.m_Rotation.y, m_Parameters.m_Rotation.z);
            transform.localScale = new Vector3(m_Parameters.m_Scale.x, m_Parameters.m_Scale.y, m_Parameters.m_Scale.z);
            // The other side still negates y and z of the position, so both sides get the same
            // vertical offset.
            transform.localPosition = new Vector3(m_Parameters.m_Position.x, m_Parameters.m_Position.y * -1, m_Parameters.m_Position.z * -1);
        }

        SetAnimationState(ct, true);
        EnableColliders(false);

        if (m_FlipHandSprite)
            ct.transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = true;
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);

        if (m_FlipHandSprite)
            ct.transform.Find("Hand").GetComponent<SpriteRenderer>().flipY = false;
    }
}
