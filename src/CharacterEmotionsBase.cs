/*
 * Plays a character's facial expressions. Each expression stops the character's current sound,
 * records itself as m_CurrentEmotion, plays its sound from the parameters and plays the Animator
 * state named after the enum value. The length of a non-looping sound decides when the emotion
 * returns to Neutral and the optional callback runs. Subclasses choose which Animator plays
 * expressions by overriding m_EmotionsPlayer.
 */
using System.Collections;
using UnityEngine;

public class CharacterEmotionsBase
{
    public ExpressionType m_CurrentEmotion;
    public CharacterBase m_Character;

    public CharacterEmotionsBase (CharacterBase c)
    {
        m_Character = c;
    }

    /// <summary>
    /// Waits 0.3 seconds on a coroutine of the character before playing. No completion callback can
    /// be passed this way.
    /// </summary>
    public void PlayFacialExpressionDelayed(ExpressionType type, Color c = new Color(), bool loop = false)
    {
        m_Character.StartCoroutine(DelayedExpression(type, c, loop));
    }

    public void PlayFacialExpressionFast (ExpressionType type, Color c = new Color(), bool loop = false, ActionDelegate del = null)
    {
        PlayExpression(type, c, loop, del);
    }

    /// <summary>
    /// Plays only the animation and leaves the sound and m_CurrentEmotion untouched.
    /// </summary>
    public void PlayFacialAnimation(ExpressionType type)
    {
        m_EmotionsPlayer.Play(type.ToString());
    }

    /// <summary>
    /// The enum's integer value indexes m_EmotionSound. A null clip plays nothing and schedules no
    /// reset, so m_CurrentEmotion keeps the type. A looping clip also keeps it until the next
    /// expression.
    /// </summary>
    protected virtual void PlaySound(ExpressionType type, bool loop, ActionDelegate del)
    {
        if((int)type >= m_Character.m_Parameters.m_EmotionSound.Length)
        {
            Debug.LogError("Missing sound for this expression!");
            return;
        }

        AudioClip clip = m_Character.m_Parameters.m_EmotionSound[(int)type].GetSound();
        if (clip != null)
        {
            m_Character.m_AudioSource = SoundManager.CreateAudio(clip, loop, m_Character.transform, true);
            if(!loop)
                m_Character.StartCoroutine(ResetExpressionState(clip.length, del));
        }
    }

    IEnumerator ResetExpressionState(float delay, ActionDelegate del)
    {
        yield return new WaitForSeconds(delay);
        m_CurrentEmotion = ExpressionType.Neutral;
        if(del != null)
        {
            del();
        }
    }

    void PlayExpression(ExpressionType type, Color c = new Color(), bool loop = false, ActionDelegate del = null)
    {
        m_Character.StopSound();
        m_CurrentEmotion = type;
        this.PlaySound(type, loop, del);
        m_EmotionsPlayer.Play(type.ToString());
    }

    IEnumerator DelayedExpression(ExpressionType type, Color c = new Color(), bool loop = false, ActionDelegate del = null)
    {
        m_Character.StopSound();

        yield return new WaitForSeconds(0.3f);
        PlayExpression(type, c, loop, del);
    }

    /// <summary>
    /// Looked up once by path and cached. If the path is absent, Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    protected virtual Animator m_EmotionsPlayer
    {
        get
        {
            if (m_CachedEmotionsPlayer == null)
            {
                m_CachedEmotionsPlayer = m_Character.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth").GetComponent<Animator>();
            }
            return m_CachedEmotionsPlayer;
        }
    }


    protected Animator m_CachedEmotionsPlayer;
}
