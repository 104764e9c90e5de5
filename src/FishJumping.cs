/*
 * Jumping fish. StartParticle and EndParticle each play a random jump sound and the matching
 * splash particle. RestartFish sends the Animator a Stop trigger and then, after a random 3 to 6
 * second wait, a Start trigger.
 */
using System.Collections;
using UnityEngine;

public class FishJumping : MonoBehaviour
{
	ParticleSystem m_StartParticle;
	ParticleSystem m_EndParticle;
	Animator m_Animator;

	public SoundType[] m_JumpingSounds;

	void Start()
    {
		Transform m_FishAlive = transform.Find("FishAlive");

		m_StartParticle = transform.Find("JumpStartParticle").GetComponent<ParticleSystem>();
		m_EndParticle = transform.Find("JumpEndParticle").GetComponent<ParticleSystem>();

        m_Animator = GetComponent<Animator>();
    }

	public void StartParticle()
	{
		PlayJumpSound();
		m_StartParticle.Play();
	}

	public void EndParticle()
	{
        PlayJumpSound();
        m_EndParticle.Play();
    }

	public void RestartFish()
	{
		GetComponent<Animator>().SetTrigger("Stop");
        // Cancels any pending jump, so repeated restarts never queue more than one Start trigger.
        StopAllCoroutines();
		StartCoroutine(FishJump());
	}

    public void PlayJumpSound()
    {
        // The integer range excludes its maximum, so every entry can be picked; an empty array
        // throws.
        int RandomSound = Random.Range(0, m_JumpingSounds.Length);
        SoundManager.CreateAudio(m_JumpingSounds[RandomSound].m_SoundEnum, trans: transform, addAudioController: false);
    }

	IEnumerator FishJump()
    {
        // The float Random.Range includes both ends, so the delay lies between 3 and 6 seconds.
        yield return new WaitForSeconds(Random.Range(3f, 6f));        
        m_Animator.SetTrigger("Start");
    }
}
