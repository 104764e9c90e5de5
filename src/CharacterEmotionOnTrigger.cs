/*
 * While this object is held (m_Pressed), a character entering its trigger gets a facial expression
 * after a 0.3 s delay. Leaving cancels the delay and, for the Open expression, sets the face back
 * to neutral. In head-only mode it reacts to hat-trigger colliders, taking the character from
 * their parents, or to colliders on the MinoCharacterTrigger layer. Otherwise it reacts to any
 * collider that has a CharacterBase. Only one character is tracked, and a later entry overwrites
 * the earlier one.
 */
using System.Collections;
using UnityEngine;

public class CharacterEmotionOnTrigger : InteractableObject
{
    public ExpressionType m_EmotionType;
    public bool m_OnlyHeadTrigger;

    private CharacterBase m_CurrentChar;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contacts are ignored unless the object is currently held.
        if (!m_Pressed) return;

        if (m_OnlyHeadTrigger && other.GetComponent<HatTrigger>() != null)
        {
            m_CurrentChar = other.GetComponentInParent<CharacterBase>();
            StartCoroutine(DelayedEmotion());
        }
        else if (m_OnlyHeadTrigger && LayerManager.GetLayer(other.gameObject) == LayerManager.Layers.MinoCharacterTrigger)
        {
            m_CurrentChar = other.GetComponent<CharacterBase>();
            StartCoroutine(DelayedEmotion());
        }
        else if (!m_OnlyHeadTrigger && other.GetComponent<CharacterBase>() != null)
        {
            m_CurrentChar = other.GetComponent<CharacterBase>();
            StartCoroutine(DelayedEmotion());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!m_Pressed) return;
        if (m_CurrentChar == null) return;

        // Exit counts only when the leaving collider belongs to the tracked character, so other
        // characters passing out do not cancel it.
        if (m_OnlyHeadTrigger && other.GetComponent<HatTrigger>() != null && m_CurrentChar == other.GetComponentInParent<CharacterBase>())
        {
            // Cancels any pending DelayedEmotion for this character.
            StopAllCoroutines();
            if (m_EmotionType == ExpressionType.Open)
                m_CurrentChar.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);

            m_CurrentChar = null;
        }

        if (m_OnlyHeadTrigger && LayerManager.GetLayer(other.gameObject) == LayerManager.Layers.MinoCharacterTrigger && m_CurrentChar == other.GetComponent<CharacterBase>())
        {
            StopAllCoroutines();
            if (m_EmotionType == ExpressionType.Open)
                m_CurrentChar.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);

            m_CurrentChar = null;
        }

        // In this mode, exit also requires the "Character" tag, while entry only checks for the
        // component.
        if (!m_OnlyHeadTrigger && other.CompareTag("Character") && m_CurrentChar == other.GetComponent<CharacterBase>())
        {
            StopAllCoroutines();
            if (m_EmotionType == ExpressionType.Open)
                m_CurrentChar.m_Emotions.PlayFacialExpressionFast(ExpressionType.Neutral);

            m_CurrentChar = null;
        }
    }

    private IEnumerator DelayedEmotion()
    {
        yield return new WaitForSeconds(0.3f);

        // Checks again after the delay, because an exit or a release may have happened in the
        // meantime.
        if (m_CurrentChar != null && m_Pressed)
            m_CurrentChar.m_Emotions.PlayFacialExpressionFast(m_EmotionType);
    }
}
