/*
 * A shower handle that toggles water. A tap spins the handle, flips m_On, plays an open or close
 * sound, and SetOnState drives the loop sound, the water collider and the particle emission. Over
 * the network, SendCustomData sends the state on a press and CollectReceivedData replaces m_On.
 * OnActionDownReceived then applies it, and the same bool is the saved state.
 */
using UnityEngine;

public class DusoRankena : InteractableObject
{
    public ParticleSystem m_Water;
    public GameObject m_WaterColl;
    public SoundType m_OpenSoundType;
    public SoundType m_CloseSoundType;
    GameObject m_AudioTransition;

    public SoundType m_LoopSoundType;
    GameObject m_AudioLoop;

    BoolVariable m_On = new BoolVariable();

    private void OnEnable()
    {
        // Reapplied on enable so a reactivated shower shows its stored state and gets its loop
        // sound back.
        SetOnState(m_On.m_BoolValue);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        AnalyticsManager.Instance.SingleTimeObject("Shawer_handle");
        GetComponent<Animator>().SetTrigger("Spin");
        m_On.m_BoolValue = !m_On.m_BoolValue;
        // The previous open or close sound is destroyed first, so quick toggles do not stack
        // transition sounds.
        Destroy(m_AudioTransition);
        m_AudioTransition = null;

        if (!m_AudioTransition)
        {
            m_AudioTransition = SoundManager.CreateAudio(
                m_On.m_BoolValue ? m_OpenSoundType.m_SoundEnum : m_CloseSoundType.m_SoundEnum, 0, false,
                transform, true);
        }
        
        SetOnState(m_On.m_BoolValue);
    }

    void SetOnState(bool on)
    {
        if (on)
        {
            // Creates the loop only when none exists, keeping at most one loop alive.
            if (!m_AudioLoop)
            {
                m_AudioLoop = SoundManager.CreateAudio(m_LoopSoundType.m_SoundEnum, 0, true, transform, true);
            }
        }
        else
        {
            Destroy(m_AudioLoop);
        }
        
        m_WaterColl.SetActive(on);
        m_Water.EnableEmission(on);
    }

    public override string GetState()
    {
        return JsonUtility.ToJson(m_On);
    }

    public override void ApplyState(string json)
    {
        m_On = JsonUtility.FromJson<BoolVariable>(json);
        SetOnState(m_On.m_BoolValue);
    }

    public override void SendCustomData(ActionType type, Vector3 mousePos)
    {
        if (type == ActionType.Down)
        {
            m_NetworkData.data = GetState();
        }
    }

    public override void CollectReceivedData(ActionType type, string data)
    {
        if (type == ActionType.Down)
        {
            // Only stores the received value; the water changes when OnActionDownReceived calls
            // SetOnState.
            m_On = JsonUtility.FromJson<BoolVariable>(data);
        }
    }

    public override void OnActionDownReceived()
    {
        base.OnActionDownReceived();
        SetOnState(m_On.m_BoolValue);
    }
}
