/*
 * Positions a mount held on one particular arm trigger. After the base placement, the trigger
 * named "RightArm3 1" gets a position chosen by character size when asked, an optional mirror of
 * scale and rotation, and a negated x. The extra mounted event then fires for every trigger.
 */
using UnityEngine;

public class ArmsUpMount : Mount
{

    public DataArmsUpMount m_Parameters
    {
        get
        {
            return (DataArmsUpMount)m_ParameterObject;
        }
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);

        if (ct.name == "RightArm3 1")
        {
            Vector3 currentPos = m_Parameters.m_Position;
            // Only Character parents have a size; otherwise, or for any other size, m_Position
            // stays. Example: Small with DwarfPosition (0.2, 0.5, 0) ends at local (-0.2, 0.5, 0).
            if (m_Parameters.m_UsePositionByScale && ct.m_Parent is Character)
            {
                switch (((Character)ct.m_Parent).m_Size)
                {
                    case CharacterSize.Small:
                        currentPos = m_Parameters.m_DwarfPosition;
                        break;
                    case CharacterSize.Normal:
                        currentPos = m_Parameters.m_Position;
                        break;
                    case CharacterSize.Big:
                        currentPos = m_Parameters.m_GiantPosition;
                        break;
                    default:
                        break;
                }
            }

            // The mirror passes the configured scale and GetLossyScale() to DivideVector, then
            // negates x of the result.
            if (m_Parameters.m_UseMirroring)
            {
                Vector3 e = DivideVector(m_Parameters.m_Scale, GetLossyScale());
                transform.localScale = new Vector3(e.x * -1f, e.y, e.z);
                transform.localEulerAngles = new Vector3(m_Parameters.m_Rotation.x, m_Parameters.m_Rotation.y, m_Parameters.m_Rotation.z * -1);
            }

            transform.localPosition = new Vector3(currentPos.x * -1, currentPos.y, currentPos.z);
        }

        if (m_ExtraOnMountedEvent != null)
            m_ExtraOnMountedEvent();
    }
}
