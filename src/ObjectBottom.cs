/*
 * Describes a horizontal base segment, offset by m_Center from the transform, and reports its
 * left, centre and right points in world space. With the default width of 0.5 the side points lie
 * 0.25 either side of the centre.
 */
using UnityEngine;

public class ObjectBottom : MonoBehaviour {
    public Vector3 m_Center;
    public float m_Width = 0.5f;

    public Vector3 GetRightSidePoint() {
        return transform.position + m_Center + Vector3.right * m_Width / 2;
    }

    public Vector3 GetLeftSidePoint() {
        return transform.position + m_Center - Vector3.right * m_Width / 2;
    }

    public Vector3 GetCenterPoint() {
        return transform.position + m_Center;
    }
    
    /// <summary>
    /// Index 0 is the left point, 1 the centre and 2 the right; any other index gives Vector3.zero.
    /// </summary>
    public Vector3 GetPointByIndex(int i)
    {
        switch (i) {
            case 0:
              return GetLeftSidePoint();
            case 1:
              return GetCenterPoint();
            case 2:
              return GetRightSidePoint();
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Draws both half-widths in black from the centre, only as an editor aid.
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = Color.black;
        Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center + Vector3.right * m_Width / 2);
        Gizmos.DrawLine(transform.position + m_Center, transform.position + m_Center - Vector3.right * m_Width / 2);
    }
}
