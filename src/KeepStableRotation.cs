/*
 * Each LateUpdate forces the world rotation to m_Rotation, overriding any parent or animation
 * rotation from that frame.
 */
using UnityEngine;

public class KeepStableRotation :  MonoBehaviour
{
    public Vector3 m_Rotation;

    void LateUpdate()
    {
        transform.eulerAngles = m_Rotation;
    }
}
