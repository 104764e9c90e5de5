/*
 * Moves the elevator between floors by tweening its collider's local y to a height stored per
 * floor while the chain textures scroll, then plays a stop sound and spawns an effect on arrival.
 * Awake stores this instance in a static field that the static Call methods forward to, so those
 * methods work only after Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Elevator : MainComponent
{
    // Serializables
    public TweenLocalPosition m_ElevatorCollider;
    /// <summary>
    /// Indexed by floor number and read as local y; an index outside the list throws.
    /// </summary>
    public List<float> m_ElevatorFloorPosition = new List<float>();
    public List<TweenUVOffset> m_Chains = new List<TweenUVOffset>();
    public List<GameObject> m_Doors;

    GameObject m_MoveAudio;

    // Singleton init
    static Elevator m_PInstance;
    public static Elevator m_Instance
    {
        set { m_PInstance = value; }
        get { return (m_PInstance); }
    }
    // Calls
    public static void CallMoveToFloor(int floor)
    {
        m_Instance.MoveToFloor(floor);
    }
    public static void CallSetFloorForObjects(int floor)
    {
        m_Instance.SetFloorForObjects(floor);
    }
    public static void CallTweenElevator(int floor, int currentFloor)
    {
        m_Instance.TweenElevator(floor, currentFloor);
    }
    public static GameObject CallGetElevator()
    {
        return m_Instance.m_ElevatorCollider.gameObject;
    }
    // Unity
    private void Awake()
    {
        m_Instance = this;
    }
    // Calls
    void MoveToFloor(int floor)
    {
        m_ElevatorCollider.transform.localPosition = new Vector3(m_ElevatorCollider.transform.localPosition.x, m_ElevatorFloorPosition[floor], m_ElevatorCollider.transform.localPosition.z);
    }
    void SetFloorForObjects(int floor)
    {
        // Only active OrderedObject components under the collider are reassigned, and the
        // analytics event fires only when at least one is found.
        OrderedObject[] Objs = m_ElevatorCollider.GetComponentsInChildren<OrderedObject>();
        for (int i = 0; i < Objs.Length; i++) { Objs[i].m_Floor = floor; }
        if (Objs.Length > 0) { AnalyticsManager.Instance.SingleTimeObject("Elevator_objects_moved"); }
    }
    void TweenElevator(int floor, int currentFloor)
    {
        TweenChains(floor, currentFloor);
        m_ElevatorCollider.delay = 1f;
        m_ElevatorCollider.from = m_ElevatorCollider.transform.localPosition;
        m_ElevatorCollider.to = new Vector3(m_ElevatorCollider.transform.localPosition.x, m_ElevatorFloorPosition[floor], m_ElevatorCollider.transform.localPosition.z);
        // The lambda captures the destination floor, so the finish handler receives it.
        m_ElevatorCollider.onFinished = () => { OnElevatorTweened(floor); };
        m_ElevatorCollider.Reset();
        m_ElevatorCollider.enabled = true;
        // The loop sound is created only when none exists. OnElevatorTweened destroys it, and
        // Unity then treats the reference as null, so the next trip creates a new one.
        if (m_MoveAudio == null)
        {
            m_MoveAudio = SoundManager.CreateAudio(CastleSounds.ElevatorLoop, 1f, true, CallGetElevator().transform, true);
            m_MoveAudio.GetComponent<AudioController>().m_MaxVolume = 0.6f;
        }
    }
    void OnElevatorTweened(int nextFloor)
    {
        SoundManager.CreateAudio(CastleSounds.ElevatorStop, 0, false, CallGetElevator().transform, true);
        Destroy(m_MoveAudio);
        // The effect sits at a fixed x of 6.2 and z of 15, with y at the top edge of the current
        // floor's rectangle.
        Vector3 effectPos = new Vector3(6.2f, CameraControll.CallGetCurrentFloorRect().y + CameraControll.CallGetCurrentFloorRect().height, 15);
        ParticleManager.CreateEffect(ParticleType.RockShardsLine, effectPos, 3f);
    }
    void TweenChains(int floor, int currentFloor)
    {
        for (int i = 0; i < m_Chains.Count; i++)
        {
            m_Chains[i].delay = 1f;
            // Going up scrolls the chain UV offset y from 0 to 20, and going down scrolls it from
            // 20 to 0; equal floors count as going down. For example, moving from floor 0 to floor
            // 2 uses 0 to 20.
            m_Chains[i].from = new Vector2(0, floor > currentFloor ? 0 : 20);
            m_Chains[i].to = new Vector2(0, floor > currentFloor ? 20 : 0);
            m_Chains[i].Reset();
            m_Chains[i].enabled = true;
        }
    }
}
