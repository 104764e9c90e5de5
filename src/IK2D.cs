using System;
using UnityEngine;

/// <summary>
/// Two-bone 2D IK. The elbow goes where a circle around the root, with the upper bone's length,
/// meets a circle around the target, with the lower bone's length.
/// </summary>
public class IK2D : MonoBehaviour
{
    private Vector2 interSection1;
    private Vector2 interSection2;

    public Vector3 elbowPosition = Vector3.zero;
    public Vector3 targetPosition = Vector3.zero;

    private float m_InitScale;

    public Transform m_Root; // shoulder joint of the two bone arm, where the arm meets the shoulder socket/torso
    public Transform m_Elbow; // elbow joint of the two bone arm
    public Transform m_Target; // goal for the arm's end effector (hand)

    public Vector3 m_PoleVector; // Control which way the elbow dangles (in relation to hand position)

    // elbow will always be this distance from shoulder
    public Circle m_RootCircle;

    // IK tries to bring hand to desired position but has to use elbow with constraints of arm bone length       
    public Circle m_TargetCircle;

    /// <summary>
    /// Scaled by lossyScale, so the pole offset grows and shrinks with the arm.
    /// </summary>
    Vector3 m_TransformerPoleVector
    {
        get { return Vector3.Scale(m_PoleVector, transform.lossyScale); }
    }

    void Start()
    {
        // Bone lengths are read once from the starting pose. After that, they change only through
        // scale.
        m_RootCircle = new Circle(m_Root.position, Vector2.Distance(m_Elbow.position, m_Root.position));
        m_TargetCircle = new Circle(m_Target.position, Vector2.Distance(m_Elbow.position, m_Target.position));

        // The reference z scale. It must not be zero, because the radii below divide by it.
        m_InitScale = transform.lossyScale.z;
    }

    void LateUpdate()
    {
        m_RootCircle.m_Center = m_Root.position;
        m_TargetCircle.m_Center = m_Target.position;

        // Radius follows the scale ratio: start z scale 1, start radius 2 and current z scale 0.5
        // give radius 1.
        m_RootCircle.m_Radius = (m_RootCircle.m_InitRadius * transform.lossyScale.z / m_InitScale);
        m_TargetCircle.m_Radius = (m_TargetCircle.m_InitRadius * transform.lossyScale.z / m_InitScale);

        // Overlapping circles mean the target is within reach.
        if (m_RootCircle.IsIntersectingOtherCircle(m_TargetCircle))
        {
            m_RootCircle.GetIntersectionPoints(m_TargetCircle, ref interSection1, ref interSection2);
            // Of the two solutions, the one nearer root plus pole vector wins, so the pole decides
            // which way the elbow bends.
            if (Vector3.Distance(m_Root.position + m_TransformerPoleVector, interSection1) < Vector3.Distance(m_Root.position + m_TransformerPoleVector, interSection2))
            {
                elbowPosition = interSection1;
            }
            else
            {
                elbowPosition = interSection2;
            }
        }
        else
        {
            // Out of reach: the target itself is pulled back along the root-to-target line to the
            // full arm length, keeping its z. The elbow sits on that line at the upper bone's
            // length, so the arm is straight.
            targetPosition =  m_Root.position + Vector3.ClampMagnitude((m_Target.position - m_Root.position), m_RootCircle.m_Radius + m_TargetCircle.m_Radius);
            elbowPosition = m_Root.position + Vector3.ClampMagnitude((m_Target.position - m_Root.position), m_RootCircle.m_Radius);
            m_Target.position = new Vector3(targetPosition.x, targetPosition.y, m_Target.position.z);
        }

        m_Elbow.position = new Vector3(elbowPosition.x, elbowPosition.y, m_Elbow.position.z); // update elbow position to be intersecting point that is closer to the pole

        RotateTo(m_Elbow, m_Target);
        RotateTo(m_Root, m_Elbow);
    }

    // Rotates the "trans" transform until it faces towards the "target" transform
    public static void RotateTo(Transform trans, Transform target)
    {
        Vector2 vectorToTarget = target.position - trans.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        trans.eulerAngles = new Vector3(0, 0, angle + 90);
    }

    void OnDrawGizmos()
    {
        if (m_Root == null || m_Elbow == null || m_Target == null) return;

        m_RootCircle.DrawGizmos();
        m_TargetCircle.DrawGizmos();

        // Draws the pole vector unscaled, unlike the scaled one used for solving.
        Gizmos.DrawLine(m_Root.position, m_Root.position + m_PoleVector);
    }
}

[Serializable]
public partial struct Circle
{
    public Vector2 m_Center;
    public float m_Radius;

    /// <summary>
    /// Keeps the constructor radius so scale changes can be applied from it.
    /// </summary>
    public float m_InitRadius;

    public Circle(Vector2 center, float radius)
    {
        m_Center = center;
        m_Radius = radius;
        m_InitRadius = radius;
    }

    public bool IsTouchingOtherCircle(Circle c)
    {
        return Vector2.Distance(m_Center, c.m_Center) == (m_Radius + c.m_Radius);
    }

    public bool IsIntersectingOtherCircle(Circle c)
    {
        return Vector2.Distance(m_Center, c.m_Center) < (m_Radius + c.m_Radius);
    }

    public void DrawGizmos()
    {
        Vector2 firstPoint = new Vector2(m_Radius, 0) + m_Center;
        Vector2 lastPoint = firstPoint;
        // 30 segments in steps of PI/15. The final line closes the loop back to the first point.
        for (int i = 1; i < 30; i++)
        {
            float angle = (Mathf.PI / 15) * i;
            Vector2 newPoint = new Vector2(Mathf.Cos(angle) * m_Radius, Mathf.Sin(angle) * m_Radius) + m_Center;

            Gizmos.DrawLine(newPoint, lastPoint);
            lastPoint = newPoint;
        }
        Gizmos.DrawLine(firstPoint, lastPoint);
    }
}

public partial struct Circle
{
    // The two points where this circle and the other cross, mirrored about the line between the
    // centres. When one circle lies inside the other, both are the same point on this circle, on the
    // line through the centres.
    public void GetIntersectionPoints(Circle other, ref Vector2 p1, ref Vector2 p2)
    {
        float dx = other.m_Center.x - m_Center.x;
        float dy = other.m_Center.y - m_Center.y;
        float d = Vector2.Distance(m_Center, other.m_Center);
        // a: distance from this centre to the chord between the points; h: half the chord.
        float a = (m_Radius * m_Radius - other.m_Radius * other.m_Radius + d * d) / (2 * d);
        float h = Mathf.Sqrt(Mathf.Max(0, m_Radius * m_Radius - a * a));
        float x = m_Center.x + dx * a / d;
        float y = m_Center.y + dy * a / d;
        p1 = new Vector2(x - dy * h / d, y + dx * h / d);
        p2 = new Vector2(x + dy * h / d, y - dx * h / d);
    }
}
