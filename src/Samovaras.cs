/*
 * Runs a tap that, while open, shows a liquid stream, plays a looping sound and a particle flow,
 * and fills the glass in its child holder a little each frame. Presses toggle the open state,
 * trigger the handle and face animations and replace the transition and vocal sounds. SwitchState
 * is the one place that applies the open flag to visuals, audio and filling, and it runs on enable
 * and after ApplyState. The fill coroutine is tracked in m_Co, so StartFill and StopFill, which
 * the glass holder also calls, do not leave two fills running.
 */
using System.Collections;
using UnityEngine;

public class Samovaras : InteractableObject
{
    #region Cached
    private GameObject m_AudioTransition;
    private GameObject m_AudioVocals;
    private GameObject m_AudioLoop;
    #endregion

    #region Public
    public SoundType m_LoopSoundType;
    public SoundType m_OpenSoundType;
    public SoundType m_CloseSoundType;
    #endregion

    /// <summary>
    /// Saved whole by GetState and replaced by ApplyState; it starts closed.
    /// </summary>
    private BoolVariable m_IsOpen = new BoolVariable(false);

    private Coroutine m_Co;

    private void OnEnable()
    {
        SwitchState(m_IsOpen.m_BoolValue);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        ToggleWatter();
        base.ActionDown(mousePosition);
    }

    private void ToggleWatter()
    {
        // The state flips before the sounds are chosen, so the new state picks the open or close
        // sound.
        SwitchState(!m_IsOpen.m_BoolValue);

        m_HandleAnim.SetTrigger("Turn");
        m_FaceAnim.SetTrigger("Expression");
        // Sounds from an earlier press are destroyed so that quick presses do not overlap.
        Destroy(m_AudioTransition);
        Destroy(m_AudioVocals);
        m_AudioTransition = null;

        if (m_AudioTransition == null)
        {
            m_AudioTransition = SoundManager.CreateAudio(m_IsOpen.m_BoolValue ? m_OpenSoundType.m_SoundEnum : m_CloseSoundType.m_SoundEnum, 0f, false, transform, true);
            m_AudioVocals = SoundManager.CreateAudio(m_IsOpen.m_BoolValue ? CastleSounds.Floor2.SamovarasVocal1 : CastleSounds.Floor2.SamovarasVocal2, 0f, false, transform, true);
        }
    }

    private void SwitchState(bool value)
    {
        m_IsOpen.m_BoolValue = value;

        m_LiquidStream.SetActive(m_IsOpen.m_BoolValue);

        if (m_IsOpen.m_BoolValue)
        {
            // The loop audio is created only if none exists, so reopening does not stack loops.
            if (!m_AudioLoop)
            {
                m_AudioLoop = SoundManager.CreateAudio(m_LoopSoundType.m_SoundEnum, 0f, true, transform, true);
            }

            m_Flow.Play();
            StartFill();
        }
        else
        {
            Destroy(m_AudioLoop);
            m_Flow.Stop();
            StopFill();
        }
    }

    private IEnumerator FillLiquidContainer()
    {
        LiquidContainerVisual glass = m_GlassSnapper.GetFirstSnapped().GetComponent<LiquidContainerVisual>();
        // The liquid added to the glass takes the particle flow's start colour.
        Color clr = m_Flow.main.startColor.color;
        m_LiquidStream.GetComponent<LiquidContainer>().StartingColorLerp(LiquidActionType.Give, glass);

        // Adds 0.01 per frame until the glass level passes m_MaxValue. For example, going from 0
        // to a maximum of 1 takes about 101 frames. Each step hands AddWaterLevel an EndPour
        // callback.
        while (glass.m_LiquidValue.m_FloatValue <= glass.m_Parameters.m_MaxValue)
        {
            glass.AddWaterLevel(0.01f, delegate () { glass.EndPour(false); }, clr);
            yield return null;
        }

        // The handle is cleared when a fill ends on its own, so a later StopFill has nothing to
        // stop.
        m_Co = null;
    }

    public void StartFill()
    {
        // Filling needs both an open tap and a glass in the holder. Because the holder calls this
        // on snap, a glass added to an open tap starts filling.
        if(m_IsOpen.m_BoolValue && m_GlassSnapper.GetFirstSnapped() != null)
        {
            // A fill still running is stopped first, so the handle always tracks the one running.
            StopFill();
            m_Co = StartCoroutine(FillLiquidContainer());
        }
    }

    public void StopFill()
    {
        if(m_Co != null)
        {
            StopCoroutine(m_Co);
            m_Co = null;
        }
    }

    public override string GetState()
    {
        // Only the open flag is saved; on load, SwitchState rebuilds the sounds, stream and fill
        // from it.
        return JsonUtility.ToJson(m_IsOpen);
    }

    public override void ApplyState(string json)
    {
        m_IsOpen = JsonUtility.FromJson<BoolVariable>(json);
        SwitchState(m_IsOpen.m_BoolValue);
    }

    public override void OnActionDownReceived()
    {
        base.OnActionDownReceived();
        ToggleWatter();
    }

    public override void InitComponents()
    {
        base.InitComponents();

        // The child names looked up here must exist, since gameObject or GetComponent is used
        // directly on each Find result.
        m_Components.Add((int)Components.LiquidStream, transform.Find("LiquidStream").gameObject);
        m_Components.Add((int)Components.WaterFlowEffect, transform.Find("WaterFlowEffect").GetComponent<ParticleSystem>());
        m_Components.Add((int)Components.RankenaAnim, transform.Find("Rankena").GetComponent<Animator>());
        m_Components.Add((int)Components.FaceAnim, GetComponent<Animator>());
        m_Components.Add((int)Components.GlassSnapper, transform.Find("Groteles").GetComponent<SnapperHolder>());
    }

    #region Components
    private enum Components { LiquidStream = 1, WaterFlowEffect = 2, RankenaAnim = 3, FaceAnim = 4, GlassSnapper = 5 }
    private GameObject m_LiquidStream { get { return Get<GameObject>((int)Components.LiquidStream); } }
    private ParticleSystem m_Flow { get { return Get<ParticleSystem>((int)Components.WaterFlowEffect); } }
    private Animator m_HandleAnim { get { return Get<Animator>((int)Components.RankenaAnim); } }
    private Animator m_FaceAnim { get { return Get<Animator>((int)Components.FaceAnim); } }
    private SnapperHolder m_GlassSnapper { get { return Get<SnapperHolder>((int)Components.GlassSnapper); } }
    #endregion
}
