/*
 * Opens or closes a harpsichord on each click and keeps its music matching. The open flag lives in
 * a BoolVariable that GetState saves, ApplyState restores and the press sends over the network.
 * Open drives the animator, swaps the two polygon colliders, rescales the note particles and
 * updates the loop. The loop only plays while a character sits, as set in m_CharSitting from
 * outside.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

public class Harpsichord : InteractableObject
{
    private Animator m_Animator
    {
        get { return Get<Animator>(1); }
    }
    
    private ParticleSystem m_MusicParticles
    {
        get { return Get<ParticleSystem>(2); }
    }
    
    private PolygonCollider2D[] m_Colliders
    {
        get { return Get<PolygonCollider2D[]>(3); }
    }

    /// <summary>
    /// Wrapped in BoolVariable so JsonUtility can serialize it for saved state and network data.
    /// </summary>
    private BoolVariable m_IsOpened = new BoolVariable(false);

    private GameObject m_Audio;

    public bool m_CharSitting;

    private void OnEnable()
    {
        // Reapplies the stored state without the open or close sound each time the object is
        // enabled.
        Open(m_IsOpened.m_BoolValue, false);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        m_IsOpened.m_BoolValue = !m_IsOpened.m_BoolValue;
        
        Open(m_IsOpened.m_BoolValue);
    }

    private void Open(bool value, bool playEffects = true)
    {
        m_Animator.SetBool("Opened", value);

        SwitchColliders(value);

        // Runs on every Open, so opening or closing while someone sits changes the loop's volume.
        PlayAudio();
        
        // Closed halves the particles, giving lifetime 0.8, speed 0.22 and size 0.15.
        ScaleParticleSystem(value ? 1 : 0.5f);
        
        if (playEffects) SoundManager.PlayAudio(value ? CastleSounds.Floor3.PianoOpen : CastleSounds.Floor3.PianoClose);
    }
    
    public void PlayAudio()
    {
        // The loop is created once while someone sits and is then reused. It plays loud when open
        // (1) and quiet when closed (0.25), and is destroyed when nobody sits.
        if (m_CharSitting && m_Audio == null)
        {
            m_Audio = SoundManager.CreateAudio(CastleSounds.Floor3.Klavesinas1, 0.2f, true, transform);
        }

        if (m_CharSitting && m_IsOpened.m_BoolValue)
        {
            m_Audio.GetComponent<AudioController>().m_MaxVolume = 1;
        }
        else if(m_CharSitting && !m_IsOpened.m_BoolValue) 
        {
            m_Audio.GetComponent<AudioController>().m_MaxVolume = 0.25f;
        }
        else
        {
            Destroy(m_Audio);
        }

    }

    private void ScaleParticleSystem(float factor)
    {
        var main = m_MusicParticles.main;
        main.startLifetime = 1.6f * factor;
        main.startSpeed = 0.44f * factor;
        main.startSize = 0.3f * factor;
    }

    private void SwitchColliders(bool open)
    {
        // The first collider from GetComponents is the open shape and the second the closed one,
        // and both must exist.
        m_Colliders[0].enabled = open;
        m_Colliders[1].enabled = !open;
    }

    public override string GetState()
    {
        return JsonUtility.ToJson(m_IsOpened);
    }

    public override void ApplyState(string json)
    {
        m_IsOpened = JsonUtility.FromJson<BoolVariable>(json);
        Open(m_IsOpened.m_BoolValue, false);
    }
    
    public override void OnActionDownReceived()
    {
        Open(m_IsOpened.m_BoolValue);
    }

    public override void SendCustomData(ActionType type, Vector3 mousePos)
    {
        if (type == ActionType.Down)
        {
            // On a press the open flag is sent as JSON, and other action types send nothing.
            m_NetworkData.data = JsonUtility.ToJson(m_IsOpened);
            return;
        }
    }

    public override void CollectReceivedData(ActionType type, string data)
    {
        if (type == ActionType.Down)
        {
            // Only stores the received flag; it reaches the visuals through Open, as in
            // OnActionDownReceived.
            m_IsOpened = JsonUtility.FromJson<BoolVariable>(data);
            return;
        }
    }

    public override void InitComponents()
    {
        base.InitComponents();
        
        m_Components.Add(1, GetComponent<Animator>());
        m_Components.Add(2, transform.Find("MusicalNotesParticles").GetComponent<ParticleSystem>());
        m_Components.Add(3, GetComponents<PolygonCollider2D>());
    }
}
