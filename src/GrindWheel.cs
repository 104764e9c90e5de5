/*
 * Runs a spinning wheel that sharpens objects held against it. Pressing the wheel sets a burst at
 * full speed, and releasing it lets the wheel slow down. A held GravityObject whose
 * "SharpeningEdge" child collider enters the trigger makes Update call SharpeningProcess, which
 * after half a second of contact switches to accelerating, turns on the sparks at the edge's x
 * position and starts the looping grind sound. Update clamps speed to 0..2 and feeds it to the
 * animator and to the loop's volume at half the speed. The loop is destroyed once deceleration
 * takes speed below zero.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

public class GrindWheel : InteractableObject
{
    private State m_State = State.IDLE;
    
    /// <summary>
    /// Added per second while accelerating. At 0.05, going from 0 to the cap of 2 takes 40 seconds.
    /// </summary>
    [Range(0, 10)]
    public float m_Acceleration = 0.05f;

    /// <summary>
    /// Added per second while decelerating. At -0.025, a wheel at speed 2 takes 80 seconds to stop.
    /// </summary>
    [Range(-10, 0)]
    public float m_Deceleration = -0.025f;

    private Transform m_Target;

    private GravityObject m_CurrentHover;

    private float m_Speed;

    private GameObject m_Audio;

    /// <summary>
    /// Time.time of the last qualifying trigger entry, reset to 0 on exit. SharpeningProcess and
    /// the dust check both measure contact from it.
    /// </summary>
    private float m_TimeEntered;

    /// <summary>
    /// Set on the first sharpening, so the analytics event is sent once per wheel instance.
    /// </summary>
    private bool m_Sharpening;

    private ParticleSystem m_Particle
    {
        get { return Get<ParticleSystem>(1); }
    }

    private Animator m_Animator
    {
        get { return Get<Animator>(2); }
    }

    private void Update()
    {
        switch (m_State)
        {
            case State.ACCELERATING:
                m_Speed += m_Acceleration * Time.deltaTime;
                break;
            case State.DECELERATING:
                m_Speed += m_Deceleration * Time.deltaTime;
                // Falling below zero ends the spin. The state becomes IDLE, so Update stops
                // touching the animator and the loop, and the loop is destroyed here.
                if (m_Speed < 0)
                {
                    m_Animator.SetBool("Smile!", true);
                    m_State = State.IDLE;
                    Destroy(m_Audio);
                }
                break;
            case State.BURST:
                m_Speed = 2f;
                break;
        }

        // TRIGGERED has no case above, so during the first half second of contact the speed is
        // only clamped, not changed.
        if (m_State != State.IDLE)
        {
            m_Speed = Mathf.Clamp(m_Speed, 0f, 2f);
            m_Animator.SetFloat("Speed", m_Speed);
            SharpeningProcess();
            
            if (m_Audio != null)
            {
                // Speed 2 gives volume 1, and speed 1 gives 0.5.
                m_Audio.GetComponent<AudioController>().m_MaxVolume = m_Speed / 2;
            }
        }
    }
    
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_Animator.SetBool("Smile!", false);
        m_State = State.BURST;
        
        // Reuses a loop still playing from an earlier spin instead of starting a second one.
        if (m_Audio == null)
            m_Audio = SoundManager.CreateAudio(CastleSounds.Floor3.SharpeningGuns, 0, true, transform);
    }
    
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_Animator.SetBool("Smile!", false);
        m_State = State.DECELERATING;
    }
    
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!c.CompareTag("SharpeningEdge"))
            return;

        // Edge colliders sit on a child of the GravityObject. Only an object currently held
        // (m_Pressed) that has an "Edge" child under the collider starts sharpening.
        GravityObject grav = c.transform.parent.GetComponent<GravityObject>();
        if (grav == null)
            return;
        
        if (!grav.m_Pressed)
            return;

        m_Target = c.transform.Find("Edge");

        if (m_Target == null)
            return;
        
        m_State = State.TRIGGERED;
        m_TimeEntered = Time.time;
        m_CurrentHover = grav;
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if (!c.CompareTag("SharpeningEdge"))
            return;
        
        GravityObject grav = c.transform.parent.GetComponent<GravityObject>();
        if (grav == null)
            return;

        // Exits by other objects are ignored, so one object leaving does not stop sharpening of
        // the tracked one.
        if (grav != m_CurrentHover)
            return;

        if (!m_Target)
            return;
        
        m_CurrentHover = null;
        m_Particle.EnableEmission(false);
        // Contact longer than one second earns dust. Entering at t=3 and leaving at t=4.2 gives
        // 1.2, so the effect spawns at the edge's local height on the collider's transform.
        if (Time.time - m_TimeEntered > 1)
        {
            var localPosition = m_Target.localPosition;
            ParticleManager.CreateEffect(ParticleType.MagicDust, new Vector3(0, localPosition.y, -1), c.transform, 2f);
            SoundManager.PlayAudio(CastleSounds.MagicDust, .1f);
        }
        m_State = State.DECELERATING;
        m_TimeEntered = 0;
    }
    
    private void SharpeningProcess()
    {
        // Runs every non-idle frame. Once contact lasts over 0.5 s it keeps forcing ACCELERATING,
        // so speed builds only while the object stays in contact.
        if (Time.time - m_TimeEntered > 0.5f && m_CurrentHover != null)
        {
            if (!m_Sharpening)
            {
                AnalyticsManager.Instance.SingleTimeObject("Sharpener_use");
                m_Sharpening = true;
            }
            
            if (m_Audio == null)
                m_Audio = SoundManager.CreateAudio(CastleSounds.Floor3.SharpeningGuns, 0, true, transform);
            
            m_Particle.EnableEmission(true);
            m_State = State.ACCELERATING;
            m_Animator.SetBool("Smile!", false);
            //Changing Particle Position
            float tempXPos = m_Target.position.x;
            Vector3 tempPos = m_Particle.transform.position;
            m_Particle.transform.position = new Vector3(tempXPos, tempPos.y, tempPos.z);
        }
    }

    public override void InitComponents()
    {
        base.InitComponents();
        // Keys 1 and 2 back m_Particle and m_Animator, and a child named "Sparks" must exist.
        m_Components.Add(1, transform.Find("Sparks").GetComponent<ParticleSystem>());
        m_Components.Add(2, GetComponent<Animator>());
    }

    /// <summary>
    /// IDLE is the start value and the only state in which Update does nothing.
    /// </summary>
    enum State
    {
        DECELERATING,
        ACCELERATING,
        TRIGGERED,
        BURST,
        IDLE
    }
}
