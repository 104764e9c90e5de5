/*
 * Implements the pointer interaction base for scene objects. Input code calls ActionDown,
 * ActionStay and ActionUp, and ActionUp raises ActionClick when the release comes soon enough.
 * Each of these runs at most one extra callback: the one registered by the nearest in-range sender
 * GameObject. SetPressed switches the render layer between a pressed layer and the layer captured
 * in Start. SendEvent and ReceiveEvent mirror the same Down, Hold and Up flow over the Wi-Fi
 * message queue, and subclasses add their own payload through the SendCustomData and
 * CollectReceivedData hooks.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class InteractableObject : OrderedObject, IDataLoader
{
    /// <summary>
    /// Set through SetPressed on every InteractableObject component of this GameObject at once.
    /// </summary>
    [HideInInspector]
    public bool m_Pressed;
    [HideInInspector]
    public bool m_CanInteract = true;
    /// <summary>
    /// Layer restored by SetIdleLayer; when left NotSet it is filled in Start with the object's
    /// current layer.
    /// </summary>
    public LayerManager.Layers m_StartedLayer = LayerManager.Layers.NotSet;
    
    /// <summary>
    /// Time.time at the last Down, read by CanClick to tell a click from a long press.
    /// </summary>
    protected float m_PressedTime;
    /// <summary>
    /// Lazy cache filled by InitComponents and read by Get&lt;T&gt;; keys are fixed integers, with
    /// 0 holding the GravityObject.
    /// </summary>
    protected Dictionary<int, object> m_Components = new Dictionary<int, object>();
    public bool m_ComponentsInitialized;

    /// <summary>
    /// Extra callbacks per action type, keyed by the sender GameObject. Each entry also carries the
    /// maximum sender distance used by GetClosestEvent.
    /// </summary>
    public Dictionary<GameObject, ActionAndDistance> m_ExtraDownEvent = new Dictionary<GameObject, ActionAndDistance>();

    public Dictionary<GameObject, ActionAndDistance> m_ExtraUpEvent = new Dictionary<GameObject, ActionAndDistance>();

    public Dictionary<GameObject, ActionAndDistance> m_ExtraClickEvent = new Dictionary<GameObject, ActionAndDistance>();

    public Dictionary<GameObject, ActionAndDistance> m_ExtraHoldEvent = new Dictionary<GameObject, ActionAndDistance>();

    private WifiJSON m_PrivateData;

    /// <summary>
    /// Parameters, when present, override the inspector value of m_CanInteract. The layer is
    /// captured here, before any press, so idle always returns to the starting layer.
    /// </summary>
    public override void Start()
    {
        base.Start();
        if (m_Parameters != null)
            m_CanInteract = m_Parameters.m_CanInteract;

        if (m_StartedLayer == LayerManager.Layers.NotSet)
            m_StartedLayer = LayerManager.GetLayer(gameObject);
        
        // Replaces any network payload left over, so a later SendEvent starts from an empty
        // message.
        m_NetworkData = new WifiJSON();
    }

    public virtual void ActionDown(Vector3 mousePosition)
    {
        SetPressed(true);
        m_PressedTime = Time.time;

        // Runs the Down callback of the nearest sender that is within its own distance limit, if
        // there is one.
        var ev = GetClosestEvent(ref m_ExtraDownEvent);
        if (ev != null)
            ev();
    }

    public virtual void ActionUp(Vector3 mousePosition)
    {
        SetPressed(false);
        
        // Click is checked after the pressed state is cleared but before the Up callback runs, so
        // a short tap fires the Click callback first and then the Up callback.
        if (CanClick())
            ActionClick(mousePosition);

        var ev = GetClosestEvent(ref m_ExtraUpEvent);
        if (ev != null)
            ev();
    }

    public virtual void ActionStay(Vector3 mousePosition)
    {
        var ev = GetClosestEvent(ref m_ExtraHoldEvent);
        if (ev != null)
            ev();
    }

    public virtual void ActionClick(Vector3 mousePosition)
    {
        var ev = GetClosestEvent(ref m_ExtraClickEvent);
        if (ev != null)
            ev();
    }

    public void EnableInteraction(bool value)
    {
        // Applies the flag to every InteractableObject component and Collider2D on the GameObject,
        // so disabling also stops colliders from receiving pointer hits.
        InteractableObject[] interactables = gameObject.GetComponents<InteractableObject>();
        foreach (var i in interactables)
        {
            i.m_CanInteract = value;
        }

        m_CanInteract = value;
        Collider2D[] colliders = gameObject.GetComponents<Collider2D>();
        foreach (var i in colliders)
        {
            i.enabled = value;
        }
    }

    protected virtual bool CanClick()
    {
        // Example: pressed at 5.0 s and released at 5.2 s gives 0.2 < 0.3, which is a click;
        // released at 5.4 s it is not.
        return Time.time - m_PressedTime < 0.3f;
    }

    protected virtual void SetPressedLayer()
    {
        SetLayer(LayerManager.Layers.Pressed);
    }

    protected virtual void SetIdleLayer()
    {
        SetLayer(m_StartedLayer);
    }

    protected void SetLayer(LayerManager.Layers layer)
    {
        LayerManager.SetLayer(gameObject, layer);
    }

    private void SetPressed(bool value)
    {
        // The loop includes this component itself, so every interactable on the object swaps layer
        // and pressed flag together.
        InteractableObject[] interactables = gameObject.GetComponents<InteractableObject>();
        foreach (var i in interactables)
        {
            if (value)
                i.SetPressedLayer();
            else
                i.SetIdleLayer();

            i.m_Pressed = value;
        }

        m_Pressed = value;
        if (value)
            SetPressedLayer();
        else
            SetIdleLayer();
    }

    public void AddEvent(ActionType type, GameObject g, ActionDelegate del, float distance = 1f)
    {
        // Registration always goes to the first InteractableObject on the GameObject, whichever
        // component this is called on. A sender already present for that type is ignored, so the
        // first delegate and distance stay.
        var inter = GetComponents<InteractableObject>()[0];
        if (!inter.EventExists(type, g))
        {
            var act = new ActionAndDistance();
            act.m_Action = del;
            act.m_Distance = distance;
            switch (type)
            {
                case ActionType.Click:
                    inter.m_ExtraClickEvent.Add(g, act);
                    break;
                case ActionType.Down:
                    inter.m_ExtraDownEvent.Add(g, act);
                    break;
                case ActionType.Hold:
                    inter.m_ExtraHoldEvent.Add(g, act);
                    break;
                case ActionType.Up:
                    inter.m_ExtraUpEvent.Add(g, act);
                    break;
            }
        }
    }

    public void RemoveEvent(ActionType type, GameObject g)
    {
        var inter = GetComponents<InteractableObject>()[0];
        if (inter.EventExists(type, g))
        {
            switch (type)
            {
                case ActionType.Click:
                    inter.m_ExtraClickEvent.Remove(g);
                    break;
                case ActionType.Down:
                    inter.m_ExtraDownEvent.Remove(g);
                    break;
                case ActionType.Hold:
                    inter.m_ExtraHoldEvent.Remove(g);
                    break;
                case ActionType.Up:
                    inter.m_ExtraUpEvent.Remove(g);
                    break;
            }
        }
    }

    /// <summary>
    /// Clears only the chosen action type on the first InteractableObject component; an unknown
    /// type does nothing.
    /// </summary>
    public void RemoveAllEvents(ActionType type)
    {
        var inter = GetComponents<InteractableObject>()[0];
        switch (type)
        {
            case ActionType.Click:
                inter.m_ExtraClickEvent.Clear();
                break;
            case ActionType.Down:
                inter.m_ExtraDownEvent.Clear();
                break;
            case ActionType.Hold:
                inter.m_ExtraHoldEvent.Clear();
                break;
            case ActionType.Up:
                inter.m_ExtraUpEvent.Clear();
                break;
        }
    }

    public void RemoveAllEvents()
    {
        RemoveAllEvents(ActionType.Up);
        RemoveAllEvents(ActionType.Down);
        RemoveAllEvents(ActionType.Click);
        RemoveAllEvents(ActionType.Hold);
    }

    /// <summary>
    /// Given a dictionary it returns the action of the gameobject key closest to the subject.
    /// </summary>
    /// <param name="dic">Dictionary where the gameobject is the key and the action the value.</param>
    public ActionDelegate GetClosestEvent(ref Dictionary<GameObject, ActionAndDistance> dic, bool ignoreDistance = false, bool useRaycast = false)
    {
        // Returns null when nothing is registered or no sender is in range.
        ActionDelegate res = null;
        if (dic.Keys.Count == 0)
            return res;

        Dictionary<GameObject, ActionAndDistance> inDistanceEvents = new Dictionary<GameObject, ActionAndDistance>();

        float distance = float.MaxValue;
        GameObject closest = null;

        // First pass: keeps each sender whose 2D distance to this object is below its own
        // m_Distance, or every sender when ignoreDistance is set.
        foreach (GameObject g in dic.Keys)
        {
            float tempDist = Vector2.Distance(g.transform.position, transform.position);
            if (tempDist < (ignoreDistance ? float.MaxValue : dic[g].m_Distance))
            {
                closest = g;
                distance = tempDist;

                inDistanceEvents.Add(closest, dic[closest]);
            }
        }

        // Second pass: picks the nearest kept sender by 3D distance. Example: senders at 0.4 and
        // 0.8, both within a limit of 1, give the 0.4 sender's action.
        distance = float.MaxValue;
        foreach (GameObject g in inDistanceEvents.Keys)
        {
            float tempDist = Vector3.Distance(g.transform.position, transform.position);

            // With raycasting, a sender is skipped when a collider other than the sender's own is
            // hit first on the straight line to it. A ray that hits nothing keeps the sender.
            if (useRaycast)
            {
                var ray = new Ray(transform.position, g.transform.position - transform.position);
                var dist = Vector3.Distance(transform.position, g.transform.position);
                Debug.DrawRay(transform.position, g.transform.position - transform.position, Color.red, 3);
                RaycastHit hit;
                Physics.Raycast(ray, out hit, dist);
                if (hit.collider != null)
                {
                    Debug.Log("GO " + gameObject.transform.name + " TARGET " + g.transform.name + " HIT " + hit.transform.name);
                    if (hit.transform != g.transform)
                        continue;
                }
            }

            if (tempDist < distance)
            {
                closest = g;
                distance = tempDist;
                res = dic[closest].m_Action;
            }
        }

        return res;
    }

    /// <summary>
    /// Looks in the first InteractableObject component's dictionaries, matching AddEvent and
    /// RemoveEvent; an unknown type gives false.
    /// </summary>
    public bool EventExists(ActionType type, GameObject g)
    {
        var inter = GetComponents<InteractableObject>()[0];
        switch (type)
        {
            case ActionType.Click:
                return inter.m_ExtraClickEvent.ContainsKey(g);
            case ActionType.Down:
                return inter.m_ExtraDownEvent.ContainsKey(g);
            case ActionType.Hold:
                return inter.m_ExtraHoldEvent.ContainsKey(g);
            case ActionType.Up:
                return inter.m_ExtraUpEvent.ContainsKey(g);
            default:
                return false;
        }
    }

    public bool HasEvent(ActionType type)
    {
        var inter = GetComponents<InteractableObject>()[0];
        switch (type)
        {
            case ActionType.Click:
                return inter.m_ExtraClickEvent.Count > 0;
            case ActionType.Down:
                return inter.m_ExtraDownEvent.Count > 0;
            case ActionType.Hold:
                return inter.m_ExtraHoldEvent.Count > 0;
            case ActionType.Up:
                return inter.m_ExtraUpEvent.Count > 0;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns a snapshot array of the senders for the given type, or null for an unrecognised
    /// type.
    /// </summary>
    public GameObject[] GetEventSender(ActionType type)
    {
        var inter = GetComponents<InteractableObject>()[0];
        GameObject[] res = null;
        switch (type)
        {
            case ActionType.Click:
                res = inter.m_ExtraClickEvent.Keys.ToArray<GameObject>();
                break;
            case ActionType.Down:
                res = inter.m_ExtraDownEvent.Keys.ToArray<GameObject>();
                break;
            case ActionType.Hold:
                res = inter.m_ExtraHoldEvent.Keys.ToArray<GameObject>();
                break;
            case ActionType.Up:
                res = inter.m_ExtraUpEvent.Keys.ToArray<GameObject>();
                break;
        }

        return res;
    }

    /// <summary>
    /// Hooks for saving and restoring per-object state as a string; the base class stores nothing
    /// and returns null.
    /// </summary>
    public virtual string GetState()
    {
        return null;
    }

    /// <summary>
    /// Position saving is off when no parameters are assigned.
    /// </summary>
    public bool SavePosition()
    {
        if (m_Parameters == null)
            return false;
        
        return m_Parameters.m_SavePosition;
    }

    public virtual void PreApplyState()
    {

    }

    public virtual void ApplyState(string json)
    {

    }

    /// <summary>
    /// Order matters: the IDs are filled first, then SendCustomData adds the subclass payload into
    /// m_NetworkData.data, and only then is the message queued.
    /// </summary>
    public virtual void SendEvent(ActionType type, Vector3 mousePos)
    {
        m_NetworkData.eventType = type;
        m_NetworkData.objectID = RegisterManager.GetRegisteredObjectID(gameObject);
        m_NetworkData.interfaceID = RegisterManager.GetRegisteredInterfaceID(m_NetworkData.objectID, this);

        SendCustomData(type, mousePos);
        
        WifiDirectManager.AddDataToSendMessage(m_NetworkData);
    }

    /// <summary>
    /// Keeps the received message as the current network data before decoding it. Click has no case
    /// here, because a remote Up raises the click itself through OnActionUpReceived.
    /// </summary>
    public virtual void ReceiveEvent(WifiJSON wj)
    {
        m_NetworkData = wj;
        
        CollectReceivedData(wj.eventType, wj.data);
        switch (wj.eventType)
        {
            case ActionType.Down:
                OnActionDownReceived();
                break;
            case ActionType.Hold:
                OnActionStayReceived();
                break;
            case ActionType.Up:
                OnActionUpReceived();
                break;
        }
    }

    public virtual void SendCustomData(ActionType type, Vector3 mousePos)
    {

    }

    public virtual void CollectReceivedData(ActionType type, string data)
    {
        
    }

    /// <summary>
    /// Mirrors ActionDown for remote input without needing a pointer position.
    /// </summary>
    public virtual void OnActionDownReceived()
    {
        SetPressed(true);
        m_PressedTime = Time.time;

        var ev = GetClosestEvent(ref m_ExtraDownEvent);
        if (ev != null)
            ev();
    }

    public virtual void OnActionUpReceived()
    {
        SetPressed(false);
        
        // The click is judged on this device's own clock, against the time the remote Down
        // arrived.
        if (CanClick())
            ActionClick(new Vector3());

        var ev = GetClosestEvent(ref m_ExtraUpEvent);
        if (ev != null)
            ev();
    }

    public virtual void OnActionStayReceived()
    {
        var ev = GetClosestEvent(ref m_ExtraHoldEvent);
        if (ev != null)
            ev();
    }
    
    /// <summary>
    /// Initializes lazily on first access. Asking for a key not added by InitComponents throws
    /// KeyNotFoundException, and a wrong T throws InvalidCastException.
    /// </summary>
    public T Get<T>(int c)
    {
        if (!m_ComponentsInitialized)
            InitComponents();
        return (T)m_Components[c];
    }

    public GravityObject m_GravityObject { get { return Get<GravityObject>(0); } }

    /// <summary>
    /// Runs only once per component because of the flag. The entry is stored even when GetComponent
    /// returns null, so m_GravityObject can be null.
    /// </summary>
    public virtual void InitComponents()
    {
        if (m_ComponentsInitialized)
            return;

        m_ComponentsInitialized = true;
        m_Components.Add(0, GetComponent<GravityObject>());

    }

    /// <summary>
    /// Never returns null: a WifiJSON is created on first read if none is set.
    /// </summary>
    protected WifiJSON m_NetworkData {
        get
        {
            if (m_PrivateData == null)
                m_PrivateData = new WifiJSON();
            
            return m_PrivateData;
        }
        set {
            m_PrivateData = value;
        }
    }
}
