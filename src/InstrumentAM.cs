using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// An instrument that is played while it is mounted. Its sound loops in step with the instruments
// already playing (DataSoundManager), and the characters on the player's floor dance to it; the
// player itself does not, it plays. Characters that come into the room or leave for the panel
// while it plays are picked up or let go once a second.
public class InstrumentAM : AnimatingMount
{
    private bool m_Playing;
    private Transform m_Audio;
    private Coroutine m_DanceRoutine;
    private List<CharacterBase> m_Dancers = new List<CharacterBase>();

    public override void MountSound()
    {
        // The offset is read before this instrument registers, so it joins the first one playing.
        float delta = DataSoundManager.GetInstrumentDelta();
        GameObject audio = SoundManager.CreateAudio(m_Parameters.m_SoundType.m_SoundEnum, 0f, true, transform, true);
        if (audio == null)
            return;

        AudioSource source = audio.GetComponent<AudioSource>();
        source.time = delta % source.clip.length;
        m_Audio = audio.transform;
        DataSoundManager.AddInstrument(m_Audio);
        m_Playing = true;
        m_DanceRoutine = StartCoroutine(UpdateDancers());
    }

    // Taken off: the music stops, and each dancer stops unless another instrument still plays to
    // it (see SetDance).
    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        if (!m_Playing)
            return;

        m_Playing = false;
        StopCoroutine(m_DanceRoutine);
        DataSoundManager.RemoveInstrument(m_Audio);
        Destroy(m_Audio.gameObject);
        foreach (CharacterBase c in m_Dancers)
        {
            if (c != null)
                c.SetDance(this, false);
        }
        m_Dancers.Clear();
    }

    // The instrument list is static and outlives the scene, so a destroyed instrument must leave it.
    private void OnDestroy()
    {
        if (m_Playing)
            DataSoundManager.RemoveInstrument(m_Audio);
    }

    private IEnumerator UpdateDancers()
    {
        CharacterStanding player = m_Trigger.m_Parent;
        while (true)
        {
            foreach (CharacterBase c in FindObjectsOfType<CharacterBase>())
            {
                bool dance = c != player && c.m_Floor == player.m_Floor && !(c is CharacterInGUI && ((CharacterInGUI)c).m_InGUI);
                if (dance == m_Dancers.Contains(c))
                    continue;

                if (dance)
                    m_Dancers.Add(c);
                else
                    m_Dancers.Remove(c);
                c.SetDance(this, dance);
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
