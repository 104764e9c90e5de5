/*
 * Keeps this object aligned to the camera on the axes chosen by m_AllignType. Each frame it sets
 * those coordinates to the camera's plus the offsets. Axes that are not aligned, and z, keep the
 * values the object had at Start.
 */
using UnityEngine;

public class CameraAlign :  MonoBehaviour
{
    public float m_OffsetX = 0;
    public float m_OffsetY = 0;
    public AllignType m_AllignType = AllignType.X;

    private Vector3 m_Position;
    private Transform m_Transform;
    private Transform m_Camera;

    // Use this for initialization
    void Start()
    {
        m_Transform = transform;
        m_Camera = CameraControll.CallGetCamera().transform;
        // This base position is captured once. Any later change another script makes on an
        // unaligned axis is overwritten by this cached value.
        m_Position = m_Transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        Allign();
    }

    void Allign()
    {
        // Example: in X mode, with camera x at 10 and offset -3, the object's x becomes 7 while y
        // keeps its start value.
        switch (m_AllignType)
        {
            case AllignType.All:
                m_Position.x = m_Camera.position.x + m_OffsetX;
                m_Position.y = m_Camera.position.y + m_OffsetY;
                m_Transform.position = m_Position;
            break;

            case AllignType.X:
                m_Position.x = m_Camera.position.x + m_OffsetX;
                m_Transform.position = m_Position;
            break;

            case AllignType.Y:
                m_Position.y = m_Camera.position.y + m_OffsetY;
                m_Transform.position = m_Position;
            break;
            
        }
    }


}
