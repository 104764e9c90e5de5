/*
 * Moves an orthographic camera sideways over a building of floors, each given by a rect in
 * m_FloorRects and a GameObject in m_FloorObjects. The static wrappers forward to the single
 * instance set in Awake. ProcessCameraInputs drags the camera with the pointer, ProcessDragToEgdes
 * scrolls while the pointer nears a screen edge, and Update keeps gliding after release with
 * decaying drag power. LimitPosition clamps horizontal positions to the current floor's rect.
 * SwitchFloor tweens the camera to another floor with input disabled, while SwitchFloorFast jumps
 * straight to a preset side position; both leave only the current floor's object active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CameraControll : MainComponent
{
	public DataFloatField m_MoveSpeed;
	public DataFloatField m_SoftOffset;
	public Camera m_Camera;

	/// <summary>
	/// True from a press until release; while false, Update runs the release glide.
	/// </summary>
	bool m_WasDown;
	Vector3 m_CameraStartPosition;
	/// <summary>
	/// Pointer travel in world units since the press, x only; Update reuses the last value for the
	/// glide.
	/// </summary>
	Vector3 m_Diference;

	/// <summary>
	/// Screen width over height, e.g. 1920x1080 gives 1.78; orthographicSize times this is half the
	/// visible width.
	/// </summary>
	float m_CameraRatio = 0;
	
	/// <summary>
	/// Holds at most 29 horizontal mouse-axis magnitudes, newest first, averaged into m_DragPower.
	/// </summary>
	List<float> m_DragPowerList = new List<float>(30);	
	float m_DragPower;
	
	TweenPosition m_Tween;

	public Vector3[] m_SideXPositions;
	public List<Rect> m_FloorRects;
	public List<GameObject> m_FloorObjects;
	
	public int m_CurrentFloor = 0;

	static CameraControll m_PInstance;

	public static CameraControll m_Instance
	{
		get{return m_PInstance;}
		set{m_PInstance = value;}
	}

	public static void CallProcessCameraInputs( bool down, bool hold, bool up, int touchID=-1 )
	{
		m_Instance.ProcessCameraInputs( down, hold, up, touchID );
	}
	
	public static void CallProcessDragToEgdes( Vector2 v, float intensity )
	{
		m_Instance.ProcessDragToEgdes( v, intensity );
	}
	
	public static void CallElevatorSwitchFloor(int floor, float delay)
	{
		m_Instance. ElevatorSwitchFloor( floor, delay );
	}

	public static Rect CallGetCurrentFloorRect()
	{
		return m_Instance.m_FloorRects[ CallGetCurrentFloor() ];
	}

    public static Rect CallGetFloorRect( int i)
	{
        // Out-of-range indexes give an empty Rect rather than throwing.
        if (i < 0 || i >= m_Instance.m_FloorRects.Count)
            return new Rect();

        return m_Instance.m_FloorRects[i];
	}
	
	public static GameObject CallGetCurrentFloorObject()
	{
		return m_Instance.m_FloorObjects[ CallGetCurrentFloor() ];
	}

    public static GameObject CallGetFloorObject( int i )
	{
        if (i < 0 || i >= m_Instance.m_FloorObjects.Count)
            return null;

        return m_Instance.m_FloorObjects[i];
	}
	
	public static Camera CallGetCamera()
	{
		return m_Instance.m_Camera;
	}

	public static float CallGetCameraRatio()
	{
        return m_Instance.m_CameraRatio;
	}
	
	public static int CallGetCurrentFloor()
	{
        return m_Instance.m_Floor;
	}
	
	public static int CallFloorCount()
	{
        return m_Instance.m_FloorRects.Count;
	}

	public static bool CallCanMoveToFloor( int floor )
	{
		return m_Instance.CanMoveToFloor( floor );
	}

    public static void CallSwitchFloorFast(int floor, int side = -1)
    {
        m_Instance.SwitchFloorFast(floor, side);        
    }

	void Awake()
	{
		m_Instance = this;
	}

	
	// Use this for initialization
	public  void Start () 
	{
		// Read only here, so later resolution changes don't update it.
		m_CameraRatio = 1f * Screen.width / Screen.height;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!m_WasDown)
		{
            // Drag power falls by a factor of 1.15 per frame, so from 1 it stays above 0.01 for
            // about 33 frames, because 1.15^33 is about 101.
            if (m_DragPower > 0.01f)
            {
                // When the target lies past the hard floor edge, the camera moves at half speed
                // toward the hard-clamped position and drag power doesn't decay.
                if (IsOutOfScreen(m_Camera.transform.position - m_Diference))
                {
                    float dis = Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false));
                    m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false), dis * m_MoveSpeed.m_Float * Time.deltaTime / 2);
                }
                else
                {
                    m_WasDown = false;
                    m_DragPower /= 1.15f;
                    float dis = Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false));
                    // The step is proportional to the remaining distance, so the glide eases out
                    // as well as weakening with drag power.
                    m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false), dis * m_MoveSpeed.m_Float * Time.deltaTime * m_DragPower);
                }                
            }
		}
	}
	
	public void ProcessCameraInputs( bool down, bool hold, bool up, int touchID=-1 )
	{	
        // While the pointer is over GUI with the character panel open, input neither starts nor
        // continues a drag.
        if (InputProcess.IsInGUIArea() && CharacterSelectionRefactor.IsOpened())
        {
            m_WasDown = false;
            return;
        }

		if( down )
		{ 
			m_DragPowerList.Clear();
			m_DragPower = 0;

            if (InputProcess.IsInGUIArea() && CharacterSelectionRefactor.IsOpened())
				return;

			m_WasDown = true;
            // A touchID of -1 means mouse input; otherwise the touch of that finger id is read.
            m_CameraStartPosition = m_Camera.ScreenToWorldPoint(touchID == -1 ? (Vector2)Input.mousePosition : GetTouchPosition(touchID));
		}

        if (hold)
        {
            if (InputProcess.IsInGUIArea() && CharacterSelectionRefactor.IsOpened())
            {
                m_DragPowerList.Clear();
                m_DragPower = 0;
                return;
            }

            if (!m_WasDown)
                return;
				
			if (touchID == -1)
                m_Diference = m_Camera.ScreenToWorldPoint(Input.mousePosition) - m_CameraStartPosition;
            else
                m_Diference = m_Camera.ScreenToWorldPoint(GetTouchPosition(touchID)) - m_CameraStartPosition;
				
			AddDragPower (Mathf.Abs(Input.GetAxis("Mouse X")));
			
			m_DragPower = GetAvarageDragPower();


            // Only horizontal movement is kept; the camera's y changes only through the floor
            // switch methods.
            m_Diference.y = 0;
            m_Diference.z = 0;
			
			m_DragPower = Mathf.Clamp01(m_DragPower);
            // Soft limits let a drag go m_SoftOffset past the floor edge; after release, Update's
            // hard limits pull it back while drag power is above 0.01.
            float dis = Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, true));
            m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, true), dis * m_MoveSpeed.m_Float * Time.deltaTime);
		}
		
        if (up)
        {
            m_WasDown = false;
        }

	}
	
	public void ProcessDragToEgdes( Vector2 v, float intensity=1f )
	{	
		if(v.x > 0.85f)
		{ 
			// Speed grows with depth into the edge band and with intensity squared: v.x 0.935
			// gives (1.1 - 1) / 2 = 0.05 times move speed and frame time. The left side uses 1 -
			// v.x, so 0.065 gives the same step.
			float dis = (v.x/0.85f-1)/2*m_MoveSpeed.m_Float*Time.deltaTime*intensity*intensity;
            // LimitPosition clamps the Screen.width x target to the soft floor edge when that
            // target lies beyond it.
            m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(new Vector3(Screen.width, m_Camera.transform.position.y, m_Camera.transform.position.z),true), dis);
        }
        else if (v.x < 0.15f)
        {
			float dis = ((1-v.x)/0.85f-1)/2*m_MoveSpeed.m_Float*Time.deltaTime*intensity*intensity;
            m_Camera.transform.position = Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(new Vector3(-Screen.width, m_Camera.transform.position.y, m_Camera.transform.position.z), true), dis);
        }
        // Marking a press stops Update's release glide from running during edge scrolling.
        m_WasDown = true;
    }

	public void ElevatorSwitchFloor(int floor, float delay)
	{
		if(floor < 0 || floor > m_FloorRects.Count-1) return;
		
		// The elevator is given the old floor before SwitchFloor overwrites m_CurrentFloor.
		Elevator.CallTweenElevator(floor, m_CurrentFloor);
		
		SwitchFloor( floor, delay );
	}

	public bool CanMoveToFloor( int floor )
	{
		if(floor < 0 || floor >= m_FloorRects.Count) return false;

		// Checks points 3 units inside the camera's right and left view edges, at the height the
		// camera would have on that floor; both must fall inside the floor rect. With camera x 10
		// and half-width 8, they are x 15 and x 5.
		Vector3 p1 = new Vector3(m_Camera.transform.position.x + m_Camera.orthographicSize * m_CameraRatio - 3, m_FloorRects[floor].y + m_Camera.orthographicSize, 0);
		
		Vector3 p2 = new Vector3(m_Camera.transform.position.x - m_Camera.orthographicSize * m_CameraRatio + 3, m_FloorRects[floor].y + m_Camera.orthographicSize, 0);
		
		return m_FloorRects[floor].Contains(p2) && m_FloorRects[floor].Contains(p1);
	}

	Vector3 LimitPosition(Vector3 pos, bool soft)
	{
		// Clamps x so the view stays inside the current floor rect, and soft widens each side by
		// m_SoftOffset. With rect x 0, half-width 8 and offset 2, the hard minimum x is 8 and the
		// soft one is 6.
		if( pos.x - m_Camera.orthographicSize * m_CameraRatio + ( soft ? m_SoftOffset.m_Float : 0) < m_FloorRects[m_CurrentFloor].x )
		{
			pos.x = m_FloorRects[m_CurrentFloor].x + m_Camera.orthographicSize * m_CameraRatio - (soft ? m_SoftOffset.m_Float : 0);
		}
		
		if( pos.x + m_Camera.orthographicSize * m_CameraRatio - (soft ? m_SoftOffset.m_Float : 0) > m_FloorRects[m_CurrentFloor].x + m_FloorRects[m_CurrentFloor].width )
		{
			pos.x = m_FloorRects[m_CurrentFloor].x + m_FloorRects[m_CurrentFloor].width - m_Camera.orthographicSize * m_CameraRatio + (soft ? m_SoftOffset.m_Float : 0);
		}
		
		return pos;
	}

	bool IsOutOfScreen(Vector3 pos)
	{
		if( pos.x - m_Camera.orthographicSize * m_CameraRatio < m_FloorRects[m_CurrentFloor].x )
		{
			return true;
		}
		
		if( pos.x + m_Camera.orthographicSize * m_CameraRatio > m_FloorRects[m_CurrentFloor].x + m_FloorRects[m_CurrentFloor].width )
		{
            return true;
        }
        
        return false;
    }
	
	void SwitchFloor( int floor, float delay )
	{
		m_DragPower = 0;
		
        bool isOpenMenu = CharacterSelectionRefactor.IsOpened();

        float currentPosition = m_Camera.transform.position.y;
        // Puts the bottom of the floor rect at the camera's bottom edge.
        float newPosition = m_FloorRects[floor].y + m_Camera.orthographicSize;

        if (isOpenMenu)
            CharacterSelectionRefactor.CallTogglePanel();

		m_CurrentFloor = Mathf.Clamp(floor, 0, m_FloorRects.Count-1);
        ActivateCurrentFloor(floor);
        
		// Inputs are released and disabled for the tween, and the finish callback turns them back
		// on and hides the other floors. Both floors therefore stay active while the camera
		// travels.
		InputProcess.ForceUpAll();
		
		InputProcess.EnableInputs(false);
		
        TweenPositionY_NoOrder.Begin(m_Camera.gameObject, delay, 1, currentPosition, newPosition, (() =>
            {
                InputProcess.EnableInputs(true);
                DeactivateUnneededFloors();
            }),
            UITweener.Method.EaseOut);
			
		Elevator.CallSetFloorForObjects(floor);
	}

    void SwitchFloorFast(int floor, int side)
    {
        m_Camera.enabled = true;
        m_CurrentFloor = floor;

        DeactivateUnneededFloors();
        ActivateCurrentFloor(floor);

        float positionX = 0f;

        switch (side)
        {
            // Side 0, 1 and 2 pick the x, y and z of that floor's entry; any other value, such as
            // the default -1, leaves x at 0.
            case 0:
                positionX = m_SideXPositions[floor].x;
                break;
            case 1:
                positionX = m_SideXPositions[floor].y;
                break;
            case 2:
                positionX = m_SideXPositions[floor].z;
                break;
        }

        m_Camera.transform.position = new Vector3(positionX, m_FloorRects[floor].y + m_Camera.orthographicSize, m_Camera.transform.position.z);
        Elevator.CallMoveToFloor(floor);
    }

    void ActivateCurrentFloor(int floor)
    {
        m_FloorObjects[floor].SetActive(true);
    }

    void DeactivateUnneededFloors()
    {
        for (int i = 0; i < m_FloorObjects.Count; i++)
        {
            m_FloorObjects[i].SetActive(m_CurrentFloor == i);
        }
    }

	/// <summary>
	/// Inserts at the front, then trims index 29 once the count reaches 30, so the list never holds
	/// more than 29 values: 29 plus one makes 30, which is trimmed back to 29.
	/// </summary>
	void AddDragPower(float value)
	{
		m_DragPowerList.Insert(0, value);
		
		if(m_DragPowerList.Count >= 30)
		{
			m_DragPowerList.RemoveAt(29);
		}
	}
	
	float GetAvarageDragPower()
	{
        // An empty list gives 0 instead of calling Average, which throws on an empty sequence.
        return m_DragPowerList.Count == 0 ? 0 : m_DragPowerList.Average();
	}

	/// <summary>
	/// A touch's index in Input's list differs from its finger id once a lower finger has lifted.
	/// </summary>
	static Vector2 GetTouchPosition(int fingerID)
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).fingerId == fingerID)
				return Input.GetTouch(i).position;
		}
		// Falls back to the mouse position when no current touch has that finger id.
		return Input.mousePosition;
	}
	
	/// <summary>
	/// Read by CallGetCurrentFloor.
	/// </summary>
	public int m_Floor{get{return m_CurrentFloor;}}
}
