/*
 * Adds pointer dragging on top of the interactable press handling. A Down records the offset
 * between the pointer and the object. Each Hold moves the object toward pointer minus offset,
 * clamps it to a box and a circle, optionally limits its speed, and gives it a depth-sorted z. The
 * Up clears the offset. Over the network, Down and Up carry the pointer position while Hold
 * carries the resulting object position, which receivers copy directly.
 */
using Newtonsoft.Json;
using UnityEngine;

public class MovingObject : InteractableObject
{
    /// <summary>
    /// Pointer-minus-object offset at press time; ProcessOffset tweens it so the object eases
    /// toward the pick position once a real drag starts.
    /// </summary>
    public Vector3 m_StartDragOffset;

    protected Vector3 m_StartDragPosition;
    /// <summary>
    /// Guards ProcessOffset so the pick-offset tween starts only once per drag.
    /// </summary>
    private bool m_StartedOffset;

    protected float3 m_SyncPosition;
    public bool m_CanOrderWhileDragging = true;

    public DataMovingObject m_Parameters { get { return (DataMovingObject)m_ParameterObject; } }

    public bool m_CanDrag = true;

    public override void ActionDown(Vector3 mousePosition)
    {
        // The drag start is recorded before base.ActionDown stamps m_PressedTime, so CanClick and
        // ProcessOffset both measure from this press.
        StartDrag(mousePosition);
        base.ActionDown(mousePosition);

        AnalyticsManager.Instance.objLogEvent(transform.name, transform.GetComponent<CharacterBase>() != null ? true : false);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        StopDrag();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        ProcessOffset();
        ProcessMovement(mousePosition);
        base.ActionStay(mousePosition);
    }
    
    private void StartDrag(Vector3 mousePosition)
    {
        if (!m_CanDrag)
            return;

        m_StartDragOffset = mousePosition - transform.position;
        m_StartDragPosition = transform.position;
    }

    private void StopDrag()
    {
        if (!m_CanDrag)
            return;

        m_StartDragOffset = Vector3.zero;
        m_StartedOffset = false;
    }

    protected virtual void ProcessOffset()
    {
        if (!m_StartedOffset)
        {
            // A drag is treated as begun after 0.3 s of holding or 0.05 units of movement. The
            // offset then tweens over 0.2 s either to the fixed pick offset (when locked) or to
            // the current offset plus the pick offset.
            if (Time.time - m_PressedTime > 0.3f || Vector2.Distance(m_StartDragPosition, transform.position) > 0.05f)
            {
                m_StartedOffset = true;
                TweenStartDragOffset.Begin(gameObject, 0.2f, m_StartDragOffset, m_Parameters.m_LockPickPosition? m_Parameters.m_PickOffset: m_StartDragOffset + m_Parameters.m_PickOffset);
            }
        }
    }

    protected override bool CanClick()
    {
        // A quick release still counts as a click only if the object has moved less than 0.1 units
        // from where the drag started.
        return base.CanClick() && Vector2.Distance(m_StartDragPosition, transform.position) < 0.1f;
    }

    protected virtual void ProcessMovement(Vector3 mousePosition)
    {
        if (!m_CanDrag)
            return;

        // Subtracting the stored offset keeps the grabbed point under the pointer instead of
        // snapping the pivot to it.
        Vector3 v = mousePosition - m_StartDragOffset;

        v = GetBoarderLimitPosition(v);
        v = GetRadiusLimitPosition(v);
        
        // With a positive speed, the object moves at most speed × deltaTime per frame toward the
        // target. A speed of 0 or less moves it to the target at once.
        if (m_Parameters.m_Speed > 0f)
        {
            v = Vector3.MoveTowards(transform.position, v, m_Parameters.m_Speed * Time.deltaTime);
        }

        SetPosition(m_CanOrderWhileDragging? GetOrdered(v, ZLayer.Selected, m_Floor): v);
    }

    protected virtual void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    protected Vector3 GetOrdered(Vector3 v, ZLayer layer, int floor)
    {
        // Converts the bottom centre's position into 0..1 coordinates across the floor corners and
        // turns them into a depth. Example: corners (0,0) and (10,10), point (2.5,7.5) gives
        // (0.25,0.75), flipped to (0.25,0.25), so z = −5 − 5 × the layer's integer value.
        var corners = GetCorners(v, m_Floor);
        v = LimitColliderBounds(v, corners);

        Vector3 returnedPosition = v;
        v += m_Bottom.m_Center;

        Vector2 pos = new Vector2((v.x - corners[0].x) / (corners[1].x - corners[0].x), (v.y - corners[0].y) / (corners[1].y - corners[0].y));

        pos = new Vector2(pos.x, 1 - pos.y);
        float zOrdered = pos.x * (-10f) + pos.y * (-10f) - ((int)layer*5);
        // The elevator layer replaces the layer term with a fixed +45.
        if (layer == ZLayer.Elevator)
            zOrdered = pos.x * (-10f) + pos.y * (-10f) + 45f;
        return new Vector3(returnedPosition.x, returnedPosition.y, zOrdered);
    }

    protected virtual Vector3 GetBoarderLimitPosition(Vector3 v)
    {
        if (m_Parameters.m_LimitBorder)
        {
            v.x = Mathf.Clamp(v.x, m_Parameters.m_MinXY.x, m_Parameters.m_MaxXY.x);
            v.y = Mathf.Clamp(v.y, m_Parameters.m_MinXY.y, m_Parameters.m_MaxXY.y);
        }

        return v;
    }

    protected virtual Vector3 GetRadiusLimitPosition(Vector3 v)
    {
        if (m_Parameters.m_LimitRadius)
        {
            Vector3 center = m_Parameters.m_CenterObj.transform.position;
            // The centre takes the target's z, so the clamp works in the XY plane. Example: centre
            // (0,0), radius 2, target (3,4) becomes (1.2,1.6).
            center.z = v.z;

            Vector3 dir = v - center;

            v = center + Vector3.ClampMagnitude(dir, m_Parameters.m_Radius);

        }

        return v;
    }

    public override void SendCustomData(ActionType type, Vector3 mousePos)
    {
        switch (type)
        {
            case ActionType.Down:
                m_SyncPosition = (float3)mousePos;
                break;
            case ActionType.Up:
                m_SyncPosition = (float3)mousePos;
                break;
            case ActionType.Hold:
                // Hold sends the object's already-moved position rather than the pointer, so
                // receivers need neither the offset nor the clamps.
                m_SyncPosition = (float3)transform.position;
                break;
        }
        m_NetworkData.data = JsonConvert.SerializeObject(m_SyncPosition);
    }

    public override void CollectReceivedData(ActionType type, string data)
    {
        m_SyncPosition = JsonConvert.DeserializeObject<float3>(data);
    }

    public override void OnActionDownReceived()
    {
        base.OnActionDownReceived();
        // Runs after base handling, so the offset is computed from the remote pointer against this
        // copy's current position.
        StartDrag((Vector3)m_SyncPosition);
    }

    public override void OnActionUpReceived()
    {
        base.OnActionUpReceived();
        StopDrag();
    }

    public override void OnActionStayReceived()
    {
        base.OnActionStayReceived();
        // Uses the synced position directly, skipping the local movement limits and the z
        // ordering.
        transform.position = (Vector3)m_SyncPosition;
    }
}
