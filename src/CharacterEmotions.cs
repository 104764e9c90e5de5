/*
 * Emotions with eye blinking. The eye animator under the head is found once and cached, and
 * InitEyeBlinking staggers and varies its playback.
 */
using System.Collections;
using UnityEngine;

public class CharacterEmotions : CharacterEmotionsBase
{
    protected Animator m_CachedEyeAnimator;

    public CharacterEmotions (CharacterBase c) : base(c)
    {
        m_Character = c;
    }

    /// <summary>
    /// Must run as a coroutine. It pauses the eye animator for a random 0.1 to 0.7 seconds, then
    /// resumes it at a random speed of 0.85 to 1.1, so blinks differ between characters.
    /// </summary>
    public IEnumerator InitEyeBlinking()
    {
        m_EyeAnimator.enabled = false;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.7f));
        m_EyeAnimator.enabled = true;

        m_EyeAnimator.speed = Random.Range(0.85f, 1.1f);
    }

    protected virtual Animator m_EyeAnimator
    {
        get
        {
            if(m_CachedEyeAnimator == null)
            {
                m_CachedEyeAnimator = m_Character.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>();
            }
            return m_CachedEyeAnimator;
        }
    }
}
