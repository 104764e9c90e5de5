/*
 * Drives an Animator state by hand through a normalized offset that moves in direction m_Dir at
 * m_AnimationSpeed per second while the object is held, replaying the state at that offset each
 * step. Pressing starts a looping sound. Releasing within 0.5 s of pressing runs a coroutine that
 * keeps advancing for 25 frames; a longer hold just ends the sound. When the offset reaches 0 or
 * 1, AnimationEnd reverses the direction, stops further movement until the next press, and plays
 * the end sound and particles. Offset and direction form the state that is saved, restored and
 * exchanged over the network as JSON.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CastleGate : InteractableObject
{
    public SoundType m_AnimationLoopSound;

    public SoundType m_AnimationEndSound;

    /// <summary>
    /// Offset is a normalized animation time in 0..1 and direction is +1 or -1; GetState,
    /// ApplyState and the network handlers all exchange this object.
    /// </summary>
    public CastleGateValues m_Values = new CastleGateValues();

    public DataFloatField m_AnimationSpeed;

    public DataStringField m_AnimationStateName;

    protected bool m_Stopped = false;

    private GameObject m_Audio;

    /// <summary>
    /// Reads the Animator from the component registry under key 1, which InitComponents fills.
    /// </summary>
    protected virtual Animator m_Animator {
        get
        {
            return Get<Animator>(1);
        }
    }

    protected Animator m_AnimatorValue;

    public GameObject m_ParticlesLow;

    protected ParticleSystem[] m_PartL;

    public GameObject m_ParticlesHigh;

    protected ParticleSystem[] m_PartH;

    /// <summary>
    /// Called on (Start)
    /// </summary>
    public override void Start()
    {
        base.Start();

        // A zero direction would never move the offset, so it defaults to forward.
        if (m_Values.m_Dir == 0)
        {
            m_Values.m_Dir = 1;
        }

        m_Stopped = false;

        if (m_ParticlesLow != null)
        {
            m_PartL = m_ParticlesLow.GetComponentsInChildren<ParticleSystem>();
        }
        if (m_ParticlesHigh != null)
        {
            m_PartH = m_ParticlesHigh.GetComponentsInChildren<ParticleSystem>();
        }
    }

    /// <summary>
    /// Poses the animator at the stored offset without advancing it; ApplyState calls this to show
    /// restored state.
    /// </summary>
    protected void OnEnable()
    {
        if (m_Animator.isActiveAndEnabled)
        {
            m_Animator.Play(m_AnimationStateName.m_String, 0, m_Values.m_Offset);
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        StartAnimation();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        EndAnimation();
    }

    private Coroutine m_Coroutine;

    private IEnumerator CoroutineAnimation()
    {
        // Coasting after a quick tap lets a short press still move the gate; at 60 fps the 25
        // frames last about 0.4 s.
        for (int i = 0; i < 25; i++)
        {
            ProcessAnimation();
            yield return null;
        }

        // The loop sound is kept if the object was pressed again while coasting.
        if (!m_Pressed)
        {
            Destroy(m_Audio);
        }

        m_Coroutine = null;
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        ProcessAnimation();
        base.ActionStay(mousePosition);
    }

    private void StartAnimation()
    {
        m_Stopped = false;

        if (m_Audio == null)
        {
            m_Audio = SoundManager.CreateAudio(m_AnimationLoopSound.m_SoundEnum, 0f, true, transform);
        }
    }

    private void EndAnimation()
    {
        // A release less than 0.5 s after the press counts as a tap; a running coast is stopped
        // first so the 25-frame count starts over.
        if ((Time.time - m_PressedTime) < 0.5f)
        {
            if (m_Coroutine == null)
            {
                m_Coroutine = StartCoroutine(CoroutineAnimation());
            }
            else
            {
                StopCoroutine(m_Coroutine);
                m_Coroutine = StartCoroutine(CoroutineAnimation());
            }
        }
        else
        {
            Destroy(m_Audio);
        }
    }

    /// <summary>
    /// Processes the animation (offseting it).
    /// </summary>
    /// <param name="value">The value to which it offsets if not negative</param>
    protected virtual void ProcessAnimation(float value = -1f)
    {
        // Once an end has been reached, movement stays halted until StartAnimation clears the
        // flag.
        if (m_Stopped)
        {
            Destroy(m_Audio);
            return;
        }

        // A negative value means advance by time, a non-negative one sets the offset directly;
        // e.g. offset 0.5, dir -1, speed 2, deltaTime 0.02 gives 0.5 - 0.04 = 0.46.
        m_Values.m_Offset = value >= 0 ? value : m_Values.m_Offset + m_Values.m_Dir * m_AnimationSpeed.m_Float * Time.deltaTime;
        m_Values.m_Offset = Mathf.Clamp01(m_Values.m_Offset);

        // The end check runs after clamping, and the clamped frame is still played below.
        if (m_Values.m_Offset >= 1 || m_Values.m_Offset <= 0)
        {
            AnimationEnd();
        }

        m_Animator.Play(m_AnimationStateName.m_String, 0, m_Values.m_Offset);
    }

    /// <summary>
    /// Called at the time when processed animation reaches a "final" stage
    /// </summary>
    protected virtual void AnimationEnd()
    {
        // The offset is kept just below 1, so an offset of 1 is stored as 0.999 while 0 stays 0;
        // the flipped direction then moves away from that end on the next press.
        m_Values.m_Offset = Mathf.Clamp(m_Values.m_Offset, 0f, 0.999f);
        m_Values.m_Dir *= -1;
        m_Stopped = true;

        PlayEffects();
    }

    /// <summary>
    /// Plays End-of-Animation effects.
    /// </summary>
    protected virtual void PlayEffects()
    {
        SoundManager.PlayAudio(m_AnimationEndSound.m_SoundEnum);

        // The direction has already been flipped, so +1 means the gate just reached 0 and plays
        // the low particles, and -1 means it reached 1 and plays the high ones.
        PlayParticles(m_Values.m_Dir == 1 ? m_PartL : m_PartH);
    }

    /// <summary>
    /// Plays the particles from the array
    /// </summary>
    /// <param name="particles">The particle array</param>
    protected void PlayParticles(ParticleSystem[] particles)
    {
        if (particles == null)
        {
            return;
        }

        foreach (ParticleSystem ps in particles)
        {
            ps.Play();
        }
    }

    // ------------------------------------------------------------------
    // Save

    /// <summary>
    /// Gets the state of the CastleGate
    /// </summary>
    /// <returns>The CastleGate state</returns>
    public override string GetState()
    {
        return JsonUtility.ToJson(m_Values);
    }

    /// <summary>
    /// Applies the CastleGate state from string
    /// </summary>
    /// <param name="json">Input CastleGate state</param>
    public override void ApplyState(string json)
    {
        // Only offset and direction are copied; the existing object ID list is kept.
        CastleGateValues tmpVal = JsonUtility.FromJson<CastleGateValues>(json);

        m_Values.m_Offset = tmpVal.m_Offset;
        m_Values.m_Dir = tmpVal.m_Dir;

        OnEnable();
    }

    // ------------------------------------------------------------------
    // Network

    #region networking
    public override void SendCustomData(ActionType type, Vector3 mousePos)
    {
        m_NetworkData.data = JsonUtility.ToJson(m_Values);
    }

    public override void CollectReceivedData(ActionType type, string data)
    {
        // Unlike ApplyState, this replaces the whole values object, including its object ID list.
        m_Values = JsonUtility.FromJson<CastleGateValues>(data);
    }

    public override void OnActionDownReceived()
    {
        base.OnActionDownReceived();
        StartAnimation();
    }

    public override void OnActionUpReceived()
    {
        base.OnActionUpReceived();
        EndAnimation();
    }
    
    public override void OnActionStayReceived()
    {
        // Sets the offset to the received value instead of advancing by local time, so both
        // devices show the same frame.
        ProcessAnimation(m_Values.m_Offset);
    }
    #endregion

    public override void InitComponents()
    {
        base.InitComponents();
        m_Components.Add(1, GetComponent<Animator>());
    }
}

[System.Serializable]
public class CastleGateValues
{
    public float m_Offset;

    public int m_Dir;

	public List<int> m_ObjectIDList = new List<int>();
}
