/*
 * Gives an object a z depth from where it stands inside its floor rectangle, so depth follows its
 * position and layer. Floor rectangles come from CameraControll. The floor index is cached in
 * m_PFloor and shared by every OrderedObject component on the same GameObject. Start fetches
 * components, the floor and the ordering flag, then orders once in the Idle layer.
 */
using UnityEngine;
using System;

public class OrderedObject : MonoBehaviour
{

    public  DataObject  m_ParameterObject;

    //для необходимости рассчета порядка
    [HideInInspector]
    public bool m_CanOrder;
	[HideInInspector]
	public int m_PFloor = -1;

    protected Vector3[] m_Corners = new Vector3[2];
    private Rigidbody2D m_Rigidbody;
    private Collider2D m_Collider;
    private ObjectBottom m_PrivateBottom;


    public DataObject m_Parameters
    {
        get
        {
            return m_ParameterObject;
        }
    }

	/// <summary>
	/// -1 means no cached floor, so the floor is looked up from the current position each time;
	/// setting it writes every OrderedObject component here.
	/// </summary>
	public virtual int m_Floor
	{
		get 
		{	
			if( m_PFloor!=-1 )
				return m_PFloor;

			return GetFloor(transform.position); 
		}

		set
		{
			OrderedObject[] all = this.gameObject.GetComponents<OrderedObject>();
			for (int i = 0; i < all.Length; i++)
			{
				all[i].m_PFloor = value;
			}
			m_PFloor = value;
		}
	}

    public ObjectBottom m_Bottom
    {
        get
        {
            if (m_PrivateBottom == null)
            {
                m_PrivateBottom = GetComponent<ObjectBottom>();
            }
            return m_PrivateBottom;
        }

        set{ m_PrivateBottom = value; }
    }
	public virtual void Start ()
	{

        // Fetched before ordering, because LimitColliderBounds reads the collider and rigidbody.
        m_Collider = GetComponent<Collider2D>();
        m_Rigidbody = GetComponent<Rigidbody2D>();
		FindFloor(transform.position);

        m_Bottom = GetComponent<ObjectBottom>();

		if (m_Parameters != null)
			m_CanOrder = m_Parameters.m_CanOrder;

		if (m_CanOrder)
			OrderObject(ZLayer.Idle);
	}
	
    public void OrderObject(ZLayer layer)
    {
        if (transform.parent != null)
        {
            // The parent's world z is added to the computed depth.
            transform.position = GetOrderedPosition(transform.position, layer, m_Floor) + new Vector3(0f, 0f, transform.parent.position.z);
        }
        else
        {
            transform.position = GetOrderedPosition(transform.position, layer, m_Floor);
        }
    }

    public void EnableOrder(bool value)
    {
        OrderedObject[] all = this.gameObject.GetComponents<OrderedObject>();
        foreach (var ord in all)
            ord.m_CanOrder = value;
        m_CanOrder = value;
    }


    public virtual Vector3 GetOrderedPosition(Vector3 v, ZLayer layer, int floor)
	{
        // Depth uses m_Floor as FindFloor sets it for v.
        FindFloor(v);
        Vector3[] corners = GetCorners(v, m_Floor);
        v = LimitColliderBounds(v, corners);

        // The returned x and y are the clamped position; the bottom offset only moves the point
        // used for depth.
        Vector3 returnedPosition = v;

        if (m_Bottom == null)
        {
            Debug.Log(name);
        }
        v += m_Bottom.m_Center;

        // x is normalised left to right and y flipped so the bottom edge is 1, then z = -10·x -
        // 10·y - 5·layer. Example: floor x 0–10 and y 0–4 with point (5, 1) gives 0.5 and 0.75, so
        // z = -12.5 - 5·layer; Elevator adds 45 instead.
        Vector2 normalX_Y = new Vector2(  (v.x - corners[0].x) / (corners[1].x - corners[0].x)
                                        , (v.y - corners[0].y) / (corners[1].y - corners[0].y));

        normalX_Y = new Vector2(normalX_Y.x, 1 - normalX_Y.y);

        float zOrdered = normalX_Y.x * -10 + normalX_Y.y * -10 - (int)layer*5;
        if (layer == ZLayer.Elevator)
            zOrdered = normalX_Y.x * -10 + normalX_Y.y * -10 + 45;
        
        return new Vector3(returnedPosition.x,returnedPosition.y, zOrdered);
	}

    public Vector3 LimitCameraBounds(Vector3 pos, Vector3[] vs)
    {
        pos.x = Mathf.Clamp(pos.x, vs[0].x, vs[1].x);
        pos.y = Mathf.Clamp(pos.y, vs[0].y, vs[1].y);
        return pos;
    }

    public Vector3 LimitColliderBounds(Vector3 pos, Vector3[] vs)
    {
        if (m_Collider == null)
        {
            return pos;
        }

        // The y clamp is applied to the collider while y is set for the body, hence this offset; a
        // Rigidbody2D must exist whenever a Collider2D does.
        float myYDIff = m_Rigidbody.position.y - m_Collider.bounds.center.y;

        // Shrinks the range by the collider's half-size so the whole collider stays inside the
        // floor.
        pos.x = Mathf.Clamp(pos.x, vs[0].x + m_Collider.bounds.extents.x, vs[1].x - m_Collider.bounds.extents.x);
        pos.y = Mathf.Clamp(pos.y, vs[0].y + m_Collider.bounds.extents.y + myYDIff, vs[1].y - m_Collider.bounds.extents.y + myYDIff);
        return pos;
    }

    public void FindFloor(Vector3 position)
    {
        // The last matching floor wins; with no match the floor stays as it was.
        for (int i = 0; i < CameraControll.CallFloorCount(); i++)
        {
            if (CameraControll.CallGetFloorRect(i).Contains(position))
                m_Floor = i;
        }
    }

	public int GetFloor(Vector3 position)
	{
		// Unlike FindFloor, returns -1 on no match and caches nothing.
		int floor = -1;
		for (int i = 0; i < CameraControll.CallFloorCount(); i++)
		{
			if( CameraControll.CallGetFloorRect(i).Contains(position) )
				floor = i;
		}
		return floor;
	}

    public Vector3[] GetCorners(Vector3 position, int floor)
    {
        if (floor < 0)
        {
            Debug.LogError(this + " order");
        }
        Rect floorRect = CameraControll.CallGetFloorRect(floor);

        // Index 0 is the rectangle's minimum corner and index 1 its maximum.
        Vector3[] res = new Vector3[2];
        res[0] = new Vector3(floorRect.x, floorRect.y, 0f);
        res[1] = new Vector3(floorRect.x + floorRect.width, floorRect.y + floorRect.height, 0f);

        return res;
    }
}
