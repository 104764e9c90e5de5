/*
 * A snake that turns toward its fife and looks at it. Each frame, Update first sets the facing
 * from which side of the fife the snake is on, then moves both eye transforms toward the fife,
 * limited to m_EyeRadius. MoveOut and MoveIn set the animator's "Out" bool. Child transforms and
 * the animator are registered in InitComponents under keys 1–4 and read back through the private
 * properties.
 */
using UnityEngine;

public class SnakeGO : GravityObject
{
    public SnakeFifeAM m_Fife;
    public float m_EyeRadius = 0.1f;
    /// <summary>
    /// Set by ProcessDirrection and read by ProcessEyes, so within Update the direction must be
    /// processed first.
    /// </summary>
    private bool m_Fliped;


    private void Update()
    {
        ProcessDirrection();
        ProcessEyes();
    }

    public void MoveOut()
    {
        m_Animator.SetBool("Out", true);
    }

    public void MoveIn()
    {
        m_Animator.SetBool("Out", false);
    }

    private void ProcessDirrection()
    {
        // The ±0.1 dead zone keeps the previous facing near the fife. Example: fife at x 0 and
        // snake at 0.05 leaves the facing as it was.
        if (m_Snake.position.x > m_Fife.transform.position.x + 0.1f)
        {
            m_Fliped = true;
            m_Snake.localScale = new Vector3(-1, 1, 1);
        }
        else if (m_Snake.position.x < m_Fife.transform.position.x - 0.1f)
        {
            m_Snake.localScale = new Vector3(1, 1, 1);
            m_Fliped = false;
        }
    }

    private void ProcessEyes()
    {
        Vector2 EyeLeft = m_Fife.transform.position - m_SnakeEye1.position;
        Vector2 EyeRight = m_Fife.transform.position - m_SnakeEye2.position;

        // In the unflipped pose the X of each offset is negated. In the flipped pose it is used as
        // is.
        EyeLeft = m_Fliped ? EyeLeft : new Vector2(EyeLeft.x * -1.0f, EyeLeft.y);
        EyeRight = m_Fliped ? EyeRight : new Vector2(EyeRight.x * -1.0f, EyeRight.y);

        // ClampMagnitude limits the offset's length. Example: offset (0.3, 0.4) has length 0.5 and
        // becomes (0.06, 0.08) with radius 0.1.
        m_SnakeEye1.localPosition = Vector2.ClampMagnitude(EyeLeft, m_EyeRadius);
        m_SnakeEye2.localPosition = Vector2.ClampMagnitude(EyeRight, m_EyeRadius);
    }

    public override void InitComponents()
    {
        base.InitComponents();

        m_Components.Add(1, transform.Find("Snake"));
        // Eye transforms sit at the end of the joint chain under "Snake"; a changed hierarchy
        // makes Find return null.
        m_Components.Add(2, transform.Find("Snake/joint1/joint2/joint3/joint4/joint5/joint6/Eye1/Eye"));
        m_Components.Add(3, transform.Find("Snake/joint1/joint2/joint3/joint4/joint5/joint6/Eye2/Eye"));
        m_Components.Add(4, transform.Find("Snake").GetComponent<Animator>());
    }

    private Transform m_Snake { get { return Get<Transform>(1); } }
    private Transform m_SnakeEye1 { get { return Get<Transform>(2); } }
    private Transform m_SnakeEye2 { get { return Get<Transform>(3); } }
    private Animator m_Animator { get { return Get<Animator>(4); } }
}
