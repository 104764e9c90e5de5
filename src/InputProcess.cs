/*
 * Routes up to ten touches each frame either to InteractableObject components under the finger or
 * to the camera. CaptureMouseStates reads each touch into down, hold and up flags and a world
 * position, indexed by fingerId, and calls MouseDown, MouseHold or MouseUp. MouseDown raycasts
 * against m_ActiveLayers and stores the hit object and its components; MouseHold and MouseUp then
 * drive them until MouseUp clears the slot. Update sends each finger without an interactable grab
 * to the camera, and asks the camera to scroll when a grabbed gravity-type object nears the screen
 * edges. All state is static and shared, and Start must fill m_Components before any slot is
 * indexed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputProcess : MainComponent
{
    /// <summary>
    /// One slot per finger: empty when nothing was grabbed, null after a release.
    /// </summary>
    private static List<InteractableObject[]> m_Components = new List<InteractableObject[]>();
    /// <summary>
    /// World origins of each finger's screen ray, indexed by fingerId, so ids must be below 10.
    /// </summary>
    public static Vector3[] m_MousePos = new Vector3[10];
    private static GameObject[] m_CurrentObject = new GameObject[10];
    public LayerMask m_MaskToProcess;
    public static LayerMask m_ActiveLayers;
    public bool[] downCheck = new bool[10];
    public bool[] holdCheck = new bool[10];
    public bool[] fingerCheck = new bool[10];

    private static Ray m_Ray;
    private static RaycastHit2D m_Hit;

    private static bool[] down = new bool[10];
    public static bool[] hold = new bool[10];
    private static bool[] up = new bool[10];
    private static bool[] fingers = new bool[10];
    private static bool m_InputsEnabled = true;

    public InputProcess() {} 

    /// <summary>
    /// Uses the mouse, or the last touch when any exist; true in the bottom 30% of the screen, e.g.
    /// y 200 on a 1000-pixel screen gives 0.2.
    /// </summary>
    public static bool IsInGUIArea()
    {
        var inputPos = Input.mousePosition;
        if (Input.touchCount > 0)
        {
            inputPos = Input.GetTouch(Input.touchCount - 1).position;
        }
        var val = inputPos.y / Screen.height;
        return val < 0.3f;
    }

    /// <summary>
    /// Same 0.3 test for a world position projected through the game camera.
    /// </summary>
    public static bool IsInGUIArea(Vector3 WorlsPos, bool inGUI)
    {
        var inputPos = CameraControll.CallGetCamera().WorldToScreenPoint(WorlsPos);
        var val = inputPos.y / Screen.height;
        return val < 0.3f;
    }

    public static void EnableInputs(bool value)
    {
        m_InputsEnabled = value;
    }

    /// <summary>
    /// Returns the index into the touch list, not the fingerId, of the first touch whose ray hits
    /// g's collider; 0 is both the first touch and the no-match result.
    /// </summary>
    public static int GetDraggID(GameObject g)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            m_Ray = CameraControll.CallGetCamera().ScreenPointToRay(Input.GetTouch(i).position);
            m_Hit = Physics2D.GetRayIntersection(m_Ray);
            if (m_Hit.collider != null && m_Hit.collider.gameObject == g)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Gives g to the highest-numbered finger flagged down (0 if none), replacing that slot's grab,
    /// then runs Down on its enabled, interactable components.
    /// </summary>
    public static void ForceObjectDown(Vector3 worldPos, GameObject g)
    {
        //Get id
        var fingerID = 0;
        for (int i = 0; i < 10; i++)
        {
            if (down[i])
            {
                fingerID = i;
            }
        }
        m_CurrentObject[fingerID] = g;
        m_Components[fingerID] = m_CurrentObject[fingerID].GetComponents<InteractableObject>();
        if (m_Components[fingerID].Length == 0)
        {
            m_CurrentObject[fingerID] = null;
            return;
        }
        if (m_CurrentObject[fingerID] != null)
        {
            for (int j = 0; j < m_Components[fingerID].Length; j++)
            {
                if (m_Components[fingerID][j].enabled && m_Components[fingerID][j].m_CanInteract)
                {
                    m_Components[fingerID][j].ActionDown(worldPos);
                    m_Components[fingerID][j].SendEvent(ActionType.Down, worldPos);
                }
            }
        }
    }

    /// <summary>
    /// Clears each current touch's flags and releases its grab through MouseUp at the touch's
    /// current position, regardless of phase.
    /// </summary>
    public static void ForceUpAll()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            var t = Input.GetTouch(i);
            m_MousePos[t.fingerId] = GetCamera().ScreenPointToRay(t.position).origin;
            down[t.fingerId] = false;
            hold[t.fingerId] = false;
            up[t.fingerId] = false;
            MouseUp(t.fingerId);
        }
    }

    /// <summary>
    /// Copies the inspector mask into the static one MouseDown casts with; the ten empty arrays
    /// give each finger index a valid slot.
    /// </summary>
    public void Start()
    {
        m_ActiveLayers = m_MaskToProcess;
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
        m_Components.Add(new InteractableObject[0]);
    }

    private void Update()
    {
        if (!m_InputsEnabled)
            return;

        CaptureMouseStates();

        // Only finger slots 0 to 4 are checked here, though capture and the Mouse methods handle
        // ten.
        for (int i = 0; i < 5; i++)
        {
            if (m_Components[i] != null)
            {
                // A slot with nothing grabbed, or with any component whose m_CanInteract is false,
                // sends this finger's flags to the camera.
                if (m_Components[i].Length == 0 || !IsInteractable(i))
                {
                    ProcessCamera(down[i], hold[i], up[i], i);
                }
                else
                {
                    var inGame = false;
                    float intens = 1f;
                    // A CharacterInGUI that is not in game for screen scrolling blocks edge
                    // scrolling; intens keeps the intensity of the last CharacterInGUI examined,
                    // default 1.
                    for (int j = 0; j < m_Components[i].Length; j++)
                    {
                        if (m_Components[i][j] is CharacterInGUI)
                        {
                            var charGUI = (CharacterInGUI)m_Components[i][j];
                            intens = charGUI.GetGameForScreenScrollingIntensity();
                            if (!charGUI.IsInGameForScreenScrolling())
                            {
                                inGame = true;
                                break;
                            }
                        }
                    }

                    // Edge scrolling needs a GravityObject or ChildCollider that is not a
                    // CharacterSelectionRefactor.
                    var anyGravityObjects = false;
                    foreach (var item in m_Components[i])
                    {
                        if(item is GravityObject || item is ChildCollider)
                        {
                            if(!(item is CharacterSelectionRefactor))
                            {
                                anyGravityObjects = true;
                            }
                        }
                    }

                    if (!inGame && anyGravityObjects)
                    {
                        // Uses the first component's position in viewport coordinates, 0..1 across
                        // the view.
                        var vecInPort = CameraControll.CallGetCamera().WorldToViewportPoint(m_Components[i][0].transform.position);
                        CameraControll.CallProcessDragToEgdes((Vector2)vecInPort, intens);
                    }
                }
            }
            else
            {
                ProcessCamera(down[i], hold[i], up[i], i);
            }

        }
        // These assign the static arrays themselves, not copies, so the public fields show the
        // live flags.
        holdCheck = hold;
        downCheck = down;
        fingerCheck = fingers;
        WifiDirectManager.SendAllData();
    }

    /// <summary>
    /// With no touches all flags reset; otherwise only fingers present this frame update, so a
    /// lifted finger keeps its last flags until all touches end.
    /// </summary>
    private static void CaptureMouseStates()
    {
        if (Input.touchCount == 0)
        {
            for (int i = 0; i < down.Length; i++)
            {
                down[i] = false;
                hold[i] = false;
                up[i] = false;
            }
        }
        else
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                var t = Input.GetTouch(i);
                m_MousePos[t.fingerId] = GetCamera().ScreenPointToRay(t.position).origin;
                // A touch beginning over a UI element is not a down, so nothing behind the UI is
                // grabbed; the else-if chain makes each touch trigger at most one of the three
                // calls.
                down[t.fingerId] = (!EventSystem.current.IsPointerOverGameObject(t.fingerId) && t.phase == TouchPhase.Began);
                hold[t.fingerId] = (t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved);
                up[t.fingerId] = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                if (down[t.fingerId])
                {
                    MouseDown(t.fingerId);
                }
                else if (hold[t.fingerId])
                {
                    MouseHold(t.fingerId);
                }
                else if (up[t.fingerId])
                {
                    MouseUp(t.fingerId);
                }
            }
        }
    }

    public static bool MouseDown(int index, Vector3 worldPos)
    {

        // Casts along +z from the world point up to 100 units on m_ActiveLayers, so it finds the
        // 2D collider containing the point; returns true only when that object has an
        // InteractableObject.
        m_Ray = new Ray(worldPos, new Vector3(0f, 0f, 1f));
        m_Hit = Physics2D.GetRayIntersection(m_Ray, 100f, m_ActiveLayers);
        if (m_Hit.collider == null)
        {
            return false;
        }
    
        m_CurrentObject[index] = m_Hit.collider.gameObject;

        m_Components[index] = m_CurrentObject[index].GetComponents<InteractableObject>();
        if (m_Components[index].Length == 0)
        {
            m_CurrentObject[index] = null;
            return false;
        }
        if (m_CurrentObject[index] != null)
        {
            // A spawner's ActionDown hands the finger to its copy (ForceObjectDown), so the pressed
            // object's own array is kept for the rest of this loop.
            var pressed = m_Components[index];
            for (int j = 0; j < pressed.Length; j++)
            {
                if (pressed[j].enabled && pressed[j].m_CanInteract)
                {
                    pressed[j].ActionDown(worldPos);
                    pressed[j].SendEvent(ActionType.Down, worldPos);
                }
            }
        }
        return true;
    }

   
    public static bool MouseUp(int index, Vector3 worldPos)
    {
        // A release with no grab, including a second release after the slot was cleared, does
        // nothing.
        if (m_CurrentObject[index] == null)
        {
            return false;
        }
        if (m_Components[index] == null)
        {
            return false;
        }
        if (m_Components[index].Length == 0)
        {
            return false;
        }
        int count = m_Components[index].Length;
        // Cleared first, so a floor switch started by this up (ForceUpAll) doesn't release the object again.
        m_CurrentObject[index] = null;
        for (int i = 0; i < count; i++)
        {
            if (m_Components[index][i].enabled && m_Components[index][i].m_CanInteract)
            {
                m_Components[index][i].ActionUp(worldPos);
                m_Components[index][i].SendEvent(ActionType.Up, worldPos);
            }
        }
        // A null slot makes Update route this finger to the camera again.
        m_Components[index] = null;
        return false;
    }

    public static bool MouseHold(int index, Vector3 worldPos)
    {
        if (m_CurrentObject[index] == null)
        {
            return false;
        }
        // No null check on the array: MouseDown, ForceObjectDown and MouseUp set or clear it
        // together with m_CurrentObject.
        if (m_Components[index].Length == 0)
        {
            return false;
        }
        for (int i = 0; i < m_Components[index].Length; i++)
        {
            if (m_Components[index][i].enabled && m_Components[index][i].m_CanInteract)
            {
                m_Components[index][i].ActionStay(worldPos);
                m_Components[index][i].SendEvent(ActionType.Hold, worldPos);
            }
        }
        return true;
    }

    /// <summary>
    /// These overloads use the position stored by the last capture for this finger.
    /// </summary>
    public static bool MouseDown(int index)
    {
        return MouseDown(index, m_MousePos[index]);
    }

    public static bool MouseUp(int index)
    {
        return MouseUp(index, m_MousePos[index]);
    }

    private static bool MouseHold(int index)
    {
        return MouseHold(index, m_MousePos[index]);
    }

    private static void ProcessCamera(bool down, bool hold, bool up, int fingerID)
    {
        CameraControll.CallProcessCameraInputs(down, hold, up, fingerID);
    }

    /// <summary>
    /// True only when every component allows interaction; an empty array counts as interactable.
    /// </summary>
    private static bool IsInteractable(int compIndex)
    {
        for (int i = 0; i < m_Components[compIndex].Length; i++)
        {
            if (!m_Components[compIndex][i].m_CanInteract)
            {
                return false;
            }
        }
        return true;
    }

    public static Camera GetCamera()
    {
        return CameraControll.CallGetCamera();
    }
}
